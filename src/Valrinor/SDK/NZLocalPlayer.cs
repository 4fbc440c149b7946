/*
 * Represents the signed-in local player, a player record whose custom properties can be saved to
 * the server. SaveCustomProperty validates one key/value pair and forwards it as a one-entry map
 * to SaveCustomProperties. That method checks authorization, sends a save request with NZCore's
 * auth data and, on success, merges the saved entries into the player's local property map before
 * calling back. The current instance is taken from NZCore.
 */
using System;
using System.Collections.Generic;
using Valrinor.Common;
using Valrinor.Internal;

namespace Valrinor.SDK
{
    [Serializable()]
    public sealed class NZLocalPlayer : NZPlayer
    {
        internal NZLocalPlayer()
        {
        }
        
        internal NZLocalPlayer(Dictionary<string, object> dic) : base(dic)
        {
        }

        /// <summary>
        /// Nothing is cached; each read returns NZCore's current localPlayer.
        /// </summary>
        public static NZLocalPlayer currentPlayer
        {
            get { return NZCore.instance.localPlayer; }
        }

        public void SaveCustomProperty(string key, string value, Action<NZResult> callback)
        {
            // The checks run in order and each returns early, so an unauthorized call with an
            // empty key reports NotAuthenticated rather than InvalidParameter.
            if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult(NZResultCode.NotAuthenticated), callback))
            {
                return;
            }
            
            if (NZCore.instance.AssertCallback(!string.IsNullOrEmpty(key), new NZResult(NZResultCode.InvalidParameter, "key is invalid"), callback))
            {
                return;
            }
            
            // A null or empty value is rejected here, although SaveCustomProperties itself does
            // not inspect the values in its map.
            if (NZCore.instance.AssertCallback(!string.IsNullOrEmpty(value), new NZResult(NZResultCode.InvalidParameter, "value is invalid"), callback))
            {
                return;
            }

            var customProperties = new Dictionary<string, object>();
            customProperties.Add(key, value);
            
            // The authorization check is repeated inside SaveCustomProperties.
            SaveCustomProperties(customProperties, callback);
        }

        public void SaveCustomProperties(Dictionary<string, object> customProperties, Action<NZResult> callback)
        {
            if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult(NZResultCode.NotAuthenticated), callback))
            {
                return;
            }
            
            // Only a null map is rejected; an empty map is still sent.
            if (NZCore.instance.AssertCallback(customProperties != null, new NZResult(NZResultCode.InvalidParameter, "customProperties is invalid"), callback))
            {
                return;
            }
            
            var request = NZSessionRequest.SaveCustomPropertiesRequest(NZCore.instance.authData, customProperties);
            
            NZCore.instance.SendRequest(request, (result, content) =>
            {
                try
                {
                    if (result.isSuccess)
                    {
                        Dictionary<string, object> newCustomProperties = null;
                        if (customProperty != null)
                        {
                            newCustomProperties = new Dictionary<string, object>(customProperty);
                        }
                        else
                        {
                            newCustomProperties = new Dictionary<string, object>();
                        }

                        // Each saved key is removed and then added so that a new value replaces an
                        // existing one; Add alone would throw ArgumentException on a duplicate
                        // key. For example, existing {a:1} merged with saved {a:2, b:3} gives
                        // {a:2, b:3}.
                        foreach (KeyValuePair<string, object> customProperty in customProperties)
                        {
                            if (newCustomProperties.ContainsKey(customProperty.Key))
                            {
                                newCustomProperties.Remove(customProperty.Key);
                            }
                            newCustomProperties.Add(customProperty.Key, customProperty.Value);
                        }

                        customProperty = newCustomProperties;
                        NZDebug.Debug("NZLocalPlayer::SaveCustomProperties result : " + result.ToString());                        
                    }
                    else
                    {
                        NZDebug.Error("NZLocalPlayer::SaveCustomProperties result : " + result.ToString());
                    }
                }
                catch (Exception e)
                {
                    // Any exception inside the handler is logged and turned into an Exception
                    // result carrying its text, so the callback still runs.
                    NZDebug.Exception(e);
                    result = new NZResult(NZResultCode.Exception, (e).ToString());
                }
                
                // A null callback is allowed; the request is still sent and a successful save
                // still updates the local map.
                if(callback != null)
                {
                    callback(result);
                }
            });
        }
    }
}
