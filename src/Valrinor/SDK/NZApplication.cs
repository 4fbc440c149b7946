using System;
using System.Collections.Generic;
using Valrinor.Common;
using Valrinor.Internal;

namespace Valrinor.SDK
{
    /// <summary>
    /// The app's entry points into the SDK: the game server session and the device permissions.
    /// </summary>
    public sealed class NZApplication
    {
        /// <summary>
        /// The SDK's settings (app id, version, server addresses).
        /// </summary>
        public static NZConfiguration configuration
        {
            get { return NZCore.instance.configuration; }
        }

        /// <summary>
        /// Opens the session to the game server and logs in there with the given player id and
        /// token.
        /// </summary>
        public static void ConnectGameServer(string playerId, string valrinorAccessToken, Action<NZResult> callback)
        {
            NZCore.instance.ConnectGameServer(playerId, valrinorAccessToken, callback);
        }

        /// <summary>
        /// Closes the session while the app is in the background; ConnectGameServer opens it again.
        /// </summary>
        public static void PauseGameServer()
        {
            NZCore.instance.CloseSession();
        }

        /// <summary>
        /// This platform has no run-time permission model: every permission is held, so each one
        /// is reported granted.
        /// </summary>
        public static void CheckPermissions(List<string> permissions, Action<NZResult<bool>> callback)
        {
            ReportPermission(permissions != null, callback);
        }

        public static void RequestPermission(string permission, Action<NZResult<bool>> callback)
        {
            ReportPermission(!string.IsNullOrEmpty(permission), callback);
        }

        public static void RequestPermissions(List<string> permissions, Action<NZResult<bool>> callback)
        {
            ReportPermission(permissions != null, callback);
        }

        private static void ReportPermission(bool validParameter, Action<NZResult<bool>> callback)
        {
            NZResult<bool> result = new NZResult<bool>();
            if (validParameter)
            {
                result.code = (int)NZResultCode.Success;
                result.description = "Succeed";
                result.content = true;
            }
            else
            {
                result.code = (int)NZResultCode.InvalidParameter;
                result.description = "permission is invalid";
                result.content = false;
            }

            NZCore.instance.RunOnMainThread(() =>
            {
                if (callback != null)
                {
                    callback(result);
                }
            });
        }
    }
}
