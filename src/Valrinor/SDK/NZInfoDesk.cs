/*
 * Wraps a server-supplied dictionary that describes the app's status: whether an update is needed,
 * whether the service is available, the latest version, a store link, a list of notices and an
 * app-option block. The scalar properties read string values from the base dictionary on every
 * access. They map those strings to enums through case-insensitive parsers that fall back to a
 * default on null or unknown text. The dictionary constructor runs BuildSubitems once, turning the
 * nested "appOption" map and each "notices" entry into typed wrappers held in properties. ToString
 * converts the enums back to their wire text, and the shared instance is read from NZCore.
 */
using System;
using System.Collections.Generic;
using Valrinor.Common;
using Valrinor.Internal;

namespace Valrinor.SDK
{
    [Serializable()]
    public sealed class NZInfodesk : NZObject<string, object>
    {
        /// <summary>
        /// Wire keys in the backing dictionary, and several differ from the property names:
        /// appLatestVersion reads "verRecent" and appServiceStatus reads "svcStatus".
        /// </summary>
        private static readonly string keyAppUpdateStatus = "appVerStatus";
        private static readonly string keyAppLatestVersion = "verRecent";
        private static readonly string keyAppServiceStatus = "svcStatus";
        private static readonly string keyMarketUrl = "marketUrl";
        private static readonly string keyNotices = "notices";
        private static readonly string keyAppOption = "appOption";

        /// <summary>
        /// The numbers are never parsed; the status arrives as text and is mapped by
        /// GetAppUpdateStatusFromString.
        /// </summary>
        public enum NZInfodeskAppUpdateStatus
        {
            Latest = 0,
            UpdateRecommended = 1,
            UpdateRequired = 2
        }
        
        /// <summary>
        /// Ready is the zero value, yet a missing or unrecognised status parses to Open, not Ready.
        /// </summary>
        public enum NZInfodeskAppServiceStatus
        {
            Ready = 0,
            Open = 1,
            Close = 2
        }

        /// <summary>
        /// Wraps one element of the outer "notices" list, and every property re-reads the
        /// dictionary passed to the constructor.
        /// </summary>
        [Serializable()]
        public sealed class NZInfodeskNotice : NZObject<string, object>
        {
            public enum NZActionOnClose
            {
                None = 0,
                Terminate = 1,
            }
                
            public enum NZDisplayRule
            {
                Once = 0,
                Daily = 1,
                Always = 2,
            }
            
            /// <summary>
            /// The notice text is stored under "msg", not "message".
            /// </summary>
            private static readonly string keyNoticeId = "noticeId";
            private static readonly string keyMessage = "msg";
            private static readonly string keyLink = "link";
            private static readonly string keyDisplayRule = "displayRule";
            private static readonly string keyActionOnClose = "actionOnClose";
                
            /// <summary>
            /// Only internal code can create a notice; the outer BuildSubitems supplies one
            /// dictionary per list element.
            /// </summary>
            internal NZInfodeskNotice(Dictionary<string, object> dic) : base(dic)
            {

            }

            public string noticeId
            {
                get
                {
                    return this.GetValueOrDefault<string, string>(keyNoticeId, null);
                }
            }

            public string message
            {
                get
                {
                    return this.GetValueOrDefault<string, string>(keyMessage, null);
                }
            }

            public string link
            {
                get
                {
                    return this.GetValueOrDefault<string, string>(keyLink, null);
                }
            }

            /// <summary>
            /// A missing, null or unrecognised value yields None through
            /// GetActionOnCloseFromString.
            /// </summary>
            public NZActionOnClose actionOnClose
            {
                get
                {
                    string actionOnCloseStr = this.GetValueOrDefault<string, string>(keyActionOnClose, null);
                    return GetActionOnCloseFromString(actionOnCloseStr);
                }
            }

            /// <summary>
            /// Read as a string and passed to the string parser below. A missing value gives
            /// Always.
            /// </summary>
            public NZDisplayRule displayRule
            {
                get
                {
                    string displayRuleStr = this.GetValueOrDefault<string, string>(keyDisplayRule, null);
                    // The null test has to stay here because GetDisplayRuleFromString calls Equals
                    // on its argument and would throw on null.
                    return displayRuleStr == null ? NZDisplayRule.Always : GetDisplayRuleFromString(displayRuleStr);
                }
            }

            /// <summary>
            /// Enum values are formatted by name, so actionOnClose prints as "Terminate" rather
            /// than the wire text "terminate", and a null string field such as a missing link
            /// formats as empty text.
            /// </summary>
            public override string ToString()
            {
                return "{" +
                        String.Format("\"noticeId\":\"{0}\",\"message\":\"{1}\",\"link\":\"{2}\",\"actionOnClose\":\"{3}\",\"displayRule\":\"{4}\"",
                                      noticeId,
                                      message,
                                      link,
                                      actionOnClose,
                                      displayRule
                                      ) +
                        "}";
            }
            
            private static string GetDisplayRuleString(NZDisplayRule displayRule)
            {
                switch (displayRule)
                {
                    case NZDisplayRule.Once:
                        return "once";
                    case NZDisplayRule.Daily:
                        return "daily";
                    case NZDisplayRule.Always:
                        return "always";
                    default:
                        return "always";
                }
            }

            /// <summary>
            /// Matching ignores letter case, so "DAILY" gives Daily; any other non-null text,
            /// including an empty string, gives Always. The caller must not pass null.
            /// </summary>
            private static NZDisplayRule GetDisplayRuleFromString(string displayRuleStr)
            {
                if (displayRuleStr.Equals("once", StringComparison.OrdinalIgnoreCase))
                {
                    return NZDisplayRule.Once;
                }
                else if (displayRuleStr.Equals("daily", StringComparison.OrdinalIgnoreCase))
                {
                    return NZDisplayRule.Daily;
                }
                else if (displayRuleStr.Equals("always", StringComparison.OrdinalIgnoreCase))
                {
                    return NZDisplayRule.Always;
                }
                else
                {
                    return NZDisplayRule.Always;
                }
            }

            private static string GetActionOnCloseString(NZActionOnClose actionOnClose)
            {
                switch (actionOnClose)
                {
                    case NZActionOnClose.None:
                        return "none";
                    case NZActionOnClose.Terminate:
                        return "terminate";
                    default:
                        return "none";
                }
            }
            
            /// <summary>
            /// Null, "none" and any unrecognised text all give None; only "terminate", in any
            /// letter case, gives Terminate.
            /// </summary>
            private static NZActionOnClose GetActionOnCloseFromString(string actionOnCloseStr)
            {
                if (actionOnCloseStr == null)
                {
                    return NZActionOnClose.None;
                }
                else if (actionOnCloseStr.Equals("none", StringComparison.OrdinalIgnoreCase))
                {
                    return NZActionOnClose.None;
                }
                else if (actionOnCloseStr.Equals("terminate", StringComparison.OrdinalIgnoreCase))
                {
                    return NZActionOnClose.Terminate;
                }
                else
                {
                    return NZActionOnClose.None;
                }
            }
        }
        
        /// <summary>
        /// Wraps the nested "appOption" map; both getters pass null as the default, so they return
        /// null when their key is absent.
        /// </summary>
        [Serializable()]
        public sealed class NZInfodeskAppOption : NZObject<string, object>
        {
            /// <summary>
            /// The agreement properties read the terms-of-service keys "termsOfServiceUrl" and
            /// "termsOfServiceVer".
            /// </summary>
            private static readonly string keyAgreementUrl = "termsOfServiceUrl";
            private static readonly string keyAgreementVersion = "termsOfServiceVer";
                
            internal NZInfodeskAppOption(Dictionary<string, object> dic) : base(dic)
            {
                
            }
                
            public string agreementUrl
            {
                get
                {
                    return this.GetValueOrDefault<string, string>(keyAgreementUrl, null);
                }
            }

            public string agreementVersion
            {
                get
                {
                    return this.GetValueOrDefault<string, string>(keyAgreementVersion, null);
                }
            }

            public override string ToString()
            {
                return "{" +
                       String.Format("\"agreementUrl\":\"{0}\",\"agreementVersion\":\"{1}\"",
                           agreementUrl,
                           agreementVersion
                       ) +
                       "}";
            }
        }
        
        /// <summary>
        /// Nothing is cached here; each read goes back to NZCore.instance and returns its current
        /// infodesk.
        /// </summary>
        public static NZInfodesk currentInfodesk
        {
            get
            {
                return NZCore.instance.infodesk;
            }
        }

        /// <summary>
        /// Re-parsed from the dictionary on every read, and missing or unknown text gives Latest.
        /// </summary>
        public NZInfodeskAppUpdateStatus appUpdateStatus
        {
            get
            {
                var appUpdateStatusStr = this.GetValueOrDefault<string, string>(keyAppUpdateStatus, null);
                return GetAppUpdateStatusFromString(appUpdateStatusStr);
            }
        }
        
        public NZInfodeskAppServiceStatus appServiceStatus
        {
            get
            {
                var appServiceStatusStr = this.GetValueOrDefault<string, string>(keyAppServiceStatus, null);
                return GetAppServiceStatusFromString(appServiceStatusStr);
            }
        }

        public string appLatestVersion
        {
            get
            {
                return this.GetValueOrDefault<string, string>(keyAppLatestVersion, null);
            }
        }

        public string marketUrl
        {
            get
            {
                return this.GetValueOrDefault<string, string>(keyMarketUrl, null);
            }
        }
        
        /// <summary>
        /// Both subitem properties are set only inside this assembly, by BuildSubitems; the
        /// parameterless constructor leaves them null.
        /// </summary>
        public List<NZInfodeskNotice> notices { get; internal set; }

        public NZInfodeskAppOption appOption { get; internal set; }
        
        /// <summary>
        /// Skips BuildSubitems, so notices and appOption stay null until internal code assigns
        /// them.
        /// </summary>
        internal NZInfodesk()
        {
        }

        internal NZInfodesk(Dictionary<string, object> dic) : base(dic)
        {
            // Runs after the base constructor has stored dic, because BuildSubitems reads through
            // GetValueOrDefault.
            BuildSubitems();
        }
        
        /// <summary>
        /// Enums go through the String helpers, so UpdateRecommended prints as "updateRecommended".
        /// notices and appOption are inserted without quotes so that they appear as nested values.
        /// </summary>
        public override string ToString()
        {
            return "{" +
                    String.Format("\"appLatestVersion\":\"{0}\",\"appUpdateStatus\":\"{1}\",\"appServiceStatus\":\"{2}\",\"marketUrl\":\"{3}\",\"notices\":{4},\"appOption\":{5}",
                                  appLatestVersion,
                                  GetAppUpdateStatusString(appUpdateStatus),
                                  GetAppServiceStatusString(appServiceStatus),
                                  marketUrl,
                                  NZString.GetStringFromList(notices),
                                  appOption
                                  ) +
                    "}";
        }

        private void BuildSubitems()
        {
            // A missing appOption key yields an empty map, so after this line appOption is not
            // null and its getters return null instead.
            appOption = new NZInfodeskAppOption(this.GetValueOrDefault<string, Dictionary<string, object>>(keyAppOption, new Dictionary<string, object>()));
            notices = new List<NZInfodeskNotice>();
            // A missing notices key gives an empty list and zero notices. Each element must be a
            // Dictionary<string, object>; any other type makes the cast throw
            // InvalidCastException, which escapes the constructor.
            List<object> noticesDic = this.GetValueOrDefault<string, List<object>>(keyNotices, new List<object>());
            foreach (object noticeDic in noticesDic)
            {
                notices.Add(new NZInfodeskNotice((Dictionary<string, object>)noticeDic));
            }
        }
        
        /// <summary>
        /// Inverse of GetAppUpdateStatusFromString: Latest maps to "noNeedToUpdate", the same text
        /// the parser reads back as Latest, and any unnamed numeric value also maps to
        /// "noNeedToUpdate".
        /// </summary>
        private static string GetAppUpdateStatusString(NZInfodeskAppUpdateStatus appUpdateStatus)
        {
            switch (appUpdateStatus)
            {
                case NZInfodeskAppUpdateStatus.Latest:
                    return "noNeedToUpdate";
                case NZInfodeskAppUpdateStatus.UpdateRecommended:
                    return "updateRecommended";
                case NZInfodeskAppUpdateStatus.UpdateRequired:
                    return "updateRequired";
                default:
                    return "noNeedToUpdate";
            }
        }
        
        /// <summary>
        /// Matching ignores letter case, so "UpdateRequired" and "updaterequired" both give
        /// UpdateRequired, while null, empty or misspelt text gives Latest.
        /// </summary>
        private static NZInfodeskAppUpdateStatus GetAppUpdateStatusFromString(string appUpdateStatusStr)
        {
            if (appUpdateStatusStr == null)
            {
                return NZInfodeskAppUpdateStatus.Latest;
            }
            else if (appUpdateStatusStr.Equals("noNeedToUpdate", StringComparison.OrdinalIgnoreCase))
            {
                return NZInfodeskAppUpdateStatus.Latest;
            }
            else if (appUpdateStatusStr.Equals("updateRecommended", StringComparison.OrdinalIgnoreCase))
            {
                return NZInfodeskAppUpdateStatus.UpdateRecommended;
            }
            else if (appUpdateStatusStr.Equals("updateRequired", StringComparison.OrdinalIgnoreCase))
            {
                return NZInfodeskAppUpdateStatus.UpdateRequired;
            }
            else
            {
                return NZInfodeskAppUpdateStatus.Latest;
            }
        }
        
        /// <summary>
        /// Any unnamed numeric value maps to "open", matching the parser's fallback.
        /// </summary>
        private static string GetAppServiceStatusString(NZInfodeskAppServiceStatus appServiceStatus)
        {
            switch (appServiceStatus)
            {
                case NZInfodeskAppServiceStatus.Ready:
                    return "ready";
                case NZInfodeskAppServiceStatus.Open:
                    return "open";
                case NZInfodeskAppServiceStatus.Close:
                    return "close";
                default:
                    return "open";
            }
        }
        
        /// <summary>
        /// Null and unknown text give Open; only "ready" and "close", in any letter case, select
        /// the other two values.
        /// </summary>
        private static NZInfodeskAppServiceStatus GetAppServiceStatusFromString(string appServiceStatusStr)
        {
            if (appServiceStatusStr == null)
            {
                return NZInfodeskAppServiceStatus.Open;
            }
            else if (appServiceStatusStr.Equals("ready", StringComparison.OrdinalIgnoreCase))
            {
                return NZInfodeskAppServiceStatus.Ready;
            }
            else if (appServiceStatusStr.Equals("open", StringComparison.OrdinalIgnoreCase))
            {
                return NZInfodeskAppServiceStatus.Open;
            }
            else if (appServiceStatusStr.Equals("close", StringComparison.OrdinalIgnoreCase))
            {
                return NZInfodeskAppServiceStatus.Close;
            }
            else
            {
                return NZInfodeskAppServiceStatus.Open;
            }
        }

        public static void RegisterWhitelist(string deviceNickname, Action<NZResult> callback)
        {

        }
    }
}
