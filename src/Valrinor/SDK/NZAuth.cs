/*
 * Signs the player in with a device account. After the idp code is checked, NZDeviceAuth supplies
 * a user id and access token, which are wrapped in a device NZAccount and handed to NZCore to
 * connect, update the infodesk and log in, ending in one NZResult. Authorization state and the
 * account are read live from NZCore.
 */
using System;
using Valrinor.Common;
using Valrinor.Internal;

namespace Valrinor.SDK
{
    /// <summary>
    /// Player sign-in through the SDK. Device accounts log in through NZDeviceAuth and the session;
    /// no other identity provider is present on this platform, so those report InvalidParameter.
    /// </summary>
    public sealed class NZAuth
    {
        public static bool isAuthorized
        {
            get { return NZCore.instance.isAuthorized; }
        }

        public static NZAccount account
        {
            get { return NZCore.instance.account; }
        }

        public static void Login(string idpCode, Action<NZResult> callback)
        {
            // Each check ends the call when AssertCallback returns true; AssertCallback receives
            // the result and the callback, and Login itself does not call callback on this path.
            if (NZCore.instance.AssertCallback(!string.IsNullOrEmpty(idpCode), new NZResult(NZResultCode.InvalidParameter, "idpCode is invalid"), callback))
            {
                return;
            }

            if (NZCore.instance.AssertCallback(idpCode.Equals(NZAccount.NZIdpCode.Device), new NZResult(NZResultCode.InvalidParameter, "idpCode is not supported : " + idpCode), callback))
            {
                return;
            }

            NZDeviceAuth.Login(delegate(bool isLogin, string userId, string accessToken)
            {
                if (!isLogin)
                {
                    if (callback != null)
                    {
                        // A failed device login never reaches NZCore and reports ErrorNetwork
                        // (1001); with a null callback the failure goes unreported.
                        callback(new NZResult(NZResult.ResultCode.ErrorNetwork, "device login failed"));
                    }
                    return;
                }

                NZAccount deviceAccount = NZAccount.CreateDeviceAccount(userId, accessToken);
                NZCore.instance.ConnectAndUpdateInfodeskAndLogin(deviceAccount, null, delegate(NZResult infodeskResult, NZResult loginResult)
                {
                    if (callback != null)
                    {
                        // The login result is preferred; the infodesk result is passed on only
                        // when no login result came back.
                        callback(loginResult ?? infodeskResult);
                    }
                });
            });
        }

        public static void Logout(Action<NZResult> callback)
        {
            NZCore.instance.Logout(callback);
        }
    }
}
