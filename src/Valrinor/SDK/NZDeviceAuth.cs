/*
 * Performs device login over HTTP, reporting the outcome through one callback. A POST to the
 * configured open API carries the app id and secret in headers and app, SDK, OS, market and device
 * identifiers in a JSON body. On success the callback gets true, the device id and the response's
 * access token; on a failed request or an unusable response it gets false and two nulls. The file
 * also declares the attribute the compiler uses for extension methods, and SKObjectExt, typed
 * lookups on an NZObject that fall back to a default when a key is absent or its value has another
 * type.
 */
using System;
using System.Collections.Generic;

using Valrinor.Common;
using Valrinor.SDK;
using Valrinor.Internal;


namespace Valrinor.SDK
{
    public sealed class NZDeviceAuth
    {
        /// <summary>
        /// Delegates entirely to the HTTP flow; a null callback is allowed, and the outcome is then
        /// only logged.
        /// </summary>
        public static void Login(Action<bool, string, string> callback)
        {
            DeviceLoginViaHTTP(callback);
        }
            
        private static void DeviceLoginViaHTTP(Action<bool, string, string> callback)
        {
            NZDebug.Verbose("DeviceLoginViaHTTP");

            string uri = NZCore.instance.configuration.openApiUrl + "/createValrinorDevice2Token";

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers["Content-Type"] = "application/json";
            headers["appId"] = NZCore.instance.configuration.appId;
            headers["appSecret"] = NZCore.instance.configuration.appSecret;

            Dictionary<string, object> body = new Dictionary<string, object>
            {
                { "appVer", NZCore.instance.configuration.appVersion },
                { "sdkVer", NZUnity.sdkVersion },
                { "os", NZSystemInternal.instance.os },
                { "market", NZCore.instance.configuration.market },
                { "deviceId", NZSystemInternal.instance.deviceId },
                { "serialNo", NZSystemInternal.instance.serialNo }
            };

            // The delegate receives the transport's success flag and the response text; on failure
            // the text is logged as the error.
            NZWWW.Request(NZUnity.instance.controller, uri, NZWWW.NZHttpMethod.Post, headers, body, delegate(bool res, string text)
                {
                    if (res) {
                        NZDebug.Debug("NZDeviceAuth::DeviceLoginViaHTTP Success.");
                        string accessToken = null;
                        try {
                            Dictionary<string, object> response = NZJson.JsonToObject<Dictionary<string, object>>(text);

                            // A response without "accessToken" throws here and is reported as a
                            // failure.
                            accessToken = (string)response["accessToken"];
                        } catch (Exception e) {
                            NZDebug.Error("NZDeviceAuth::DeviceLoginViaHTTP Fail. error : " + e.Message);
                            if (callback != null) {
                                callback(false, null, null);
                            }
                            return;
                        }
                        if (callback != null) {
                            // The device id is read again from NZSystemInternal at callback time,
                            // the same source as the body's deviceId.
                            callback(true, NZSystemInternal.instance.deviceId, accessToken);
                        }
                    } else {
                        NZDebug.Error("NZDeviceAuth::DeviceLoginViaHTTP Fail. error : " + text);
                        if (callback != null) {
                            callback(false, null, null);
                        }
                    }
                });
        }
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Supplies the attribute the C# compiler attaches to extension methods such as those in
    /// SKObjectExt, for targets whose base library does not define it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ExtensionAttribute : Attribute { }
}

namespace Valrinor.SDK
{
    internal static class SKObjectExt
    {
        public static TReturn GetValueOrDefault<TKey, TReturn>(this NZObject<TKey, Object> dictionary, TKey key, TReturn defaultValue)
        {
            // Enum targets are resolved by matching the stored string against member names rather
            // than by casting.
            if (typeof(TReturn).IsEnum)
            {
                return GetEnumValueOrDefault(dictionary, key, defaultValue);
            }

            Object val;
            if (dictionary.TryGetValue(key, out val))
            {
                try
                {
                    // The cast unboxes, so the stored type must match exactly: a boxed long 5 read
                    // with TReturn int throws InvalidCastException and returns defaultValue, and a
                    // null read as a value type throws NullReferenceException and also returns
                    // defaultValue.
                    return (TReturn)val;
                }
                catch (InvalidCastException)
                {
                    return defaultValue;
                }
                catch (NullReferenceException)
                {
                    return defaultValue;
                }
            }

            return defaultValue;
        }

        public static TReturn GetEnumValueOrDefault<TKey, TReturn>(this NZObject<TKey, Object> dictionary, TKey key, TReturn defaultValue)
        {
            // Reads the raw value as a string, which is not an enum, so this does not recurse; a
            // missing or non-string value matches no member name and ends in defaultValue.
            string val = GetValueOrDefault(dictionary, key, string.Empty);
            foreach (TReturn value in Enum.GetValues(typeof(TReturn)))
            {
                // Both sides are lowercased, so a stored "ios" matches a member named IOS; the
                // first match in Enum.GetValues order is returned.
                if (value.ToString().ToLower() == val.ToLower())
                {
                    return value;
                }
            }

            return defaultValue;
        }
    }
}
