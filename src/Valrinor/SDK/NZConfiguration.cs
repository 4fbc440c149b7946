using System;
using System.Collections.Generic;
using UnityEngine;
using Valrinor.Common;
using Valrinor.Config;

namespace Valrinor.SDK
{
    /// <summary>
    /// The SDK's settings. A new configuration reads the app's values from the settings asset
    /// (NZConfigSetting, "ValrinorConfiguration") and the server addresses from the text asset
    /// "ValrinorServer" (one "key=value" a line: sessionUrl, infodeskUrl, openApiUrl, serverZone).
    /// Any value can be replaced afterwards through the indexer.
    /// </summary>
    [Serializable]
    public sealed class NZConfiguration : NZObject<string, object>
    {
        public enum NZServerType
        {
            Live = 0,
            Beta = 1,
            Alpha = 2,
            Valrinor = 3,
        }

        /// <summary>
        /// Ordered from most to least talkative: a message is written when its level is at or
        /// above the configured one, and None writes nothing.
        /// </summary>
        public enum NZDebugLevel
        {
            Verbose = 0,
            Debug = 1,
            Error = 2,
            None = 3,
        }

        public static readonly string ServerSettingAsset = "ValrinorServer";

        private static readonly string keyAppId = "appId";
        private static readonly string keyAppSecret = "appSecret";
        private static readonly string keyAppVersion = "appVersion";
        private static readonly string keyMarket = "market";
        private static readonly string keyDebugLevel = "debugLevel";
        private static readonly string keyServerType = "serverType";
        private static readonly string keyServerZone = "serverZone";
        private static readonly string keySessionUrl = "sessionUrl";
        private static readonly string keyInfodeskUrl = "infodeskUrl";
        private static readonly string keyOpenApiUrl = "openApiUrl";

        public NZConfiguration()
        {
            NZConfigSetting setting = NZConfigSetting.instance;
            if (setting != null)
            {
                this[keyAppId] = setting.appId;
                this[keyAppSecret] = setting.appSecret;
                this[keyAppVersion] = setting.appVersion;
                this[keyMarket] = setting.market;
                this[keyDebugLevel] = setting.debugLevel;
                this[keyServerType] = setting.serverType;
            }

            TextAsset serverSetting = Resources.Load<TextAsset>(ServerSettingAsset);
            if (serverSetting != null && !string.IsNullOrEmpty(serverSetting.text))
            {
                foreach (string rawLine in serverSetting.text.Split('\n'))
                {
                    string line = rawLine.Trim();
                    if (line.Length == 0 || line.StartsWith("#"))
                    {
                        continue;
                    }
                    int separator = line.IndexOf('=');
                    if (separator <= 0)
                    {
                        continue;
                    }
                    this[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
                }
            }

            NZDebug.logLevel = debugLevel;
        }

        private string GetString(string key)
        {
            object value = this[key];
            return value == null ? string.Empty : value.ToString();
        }

        public string appId { get { return GetString(keyAppId); } set { this[keyAppId] = value; } }
        public string appSecret { get { return GetString(keyAppSecret); } set { this[keyAppSecret] = value; } }
        public string appVersion { get { return GetString(keyAppVersion); } set { this[keyAppVersion] = value; } }
        public string market { get { return GetString(keyMarket); } set { this[keyMarket] = value; } }
        public string serverZone { get { return GetString(keyServerZone); } set { this[keyServerZone] = value; } }
        public string sessionUrl { get { return GetString(keySessionUrl); } set { this[keySessionUrl] = value; } }
        public string infodeskUrl { get { return GetString(keyInfodeskUrl); } set { this[keyInfodeskUrl] = value; } }
        public string openApiUrl { get { return GetString(keyOpenApiUrl); } set { this[keyOpenApiUrl] = value; } }

        /// <summary>
        /// Read from the setting's name, ignoring case; an empty or unknown name is Live.
        /// </summary>
        public NZServerType serverType
        {
            get
            {
                NZServerType type;
                if (Enum.TryParse<NZServerType>(GetString(keyServerType), true, out type))
                {
                    return type;
                }
                return NZServerType.Live;
            }
            set { this[keyServerType] = value.ToString(); }
        }

        /// <summary>
        /// Read from the setting's name, ignoring case; an empty or unknown name is None.
        /// </summary>
        public NZDebugLevel debugLevel
        {
            get
            {
                NZDebugLevel level;
                if (Enum.TryParse<NZDebugLevel>(GetString(keyDebugLevel), true, out level))
                {
                    return level;
                }
                return NZDebugLevel.None;
            }
            set
            {
                this[keyDebugLevel] = value.ToString();
                NZDebug.logLevel = value;
            }
        }
    }
}
