/*
 * Provides the client side of a message box. Static methods load a page of messages, count unread
 * ones, and mark as read or delete a list of messages through NZCore requests, each reporting to
 * an optional callback. A message wraps a server dictionary. Its constructor builds NZItem objects
 * from the "items" list, then copies the entries of the nested "message" map onto its own top
 * level so that properties such as title and body can read them. LoadMessages fills an
 * NZMessageResponse with paging data and the parsed messages; nextPageKey falls back to PageKeyEnd
 * when the server sends none.
 */
using System;
using System.Collections.Generic;
using Valrinor.Common;
using Valrinor.Internal;

using UnityEngine;

namespace Valrinor.SDK
{
    public sealed class NZMessage : NZObject<string, object>
    {
        public sealed class NZMessageResponse
        {
            /// <summary>
            /// With these defaults a failed load still gives callers a non-null list and an end
            /// page key, while maxCount and totalCount start at 0.
            /// </summary>
            internal NZMessageResponse()
            {
                nextPageKey = NZMessage.PageKeyEnd;
                messages = new List<NZMessage>();
            }

            public long nextPageKey
            {
                internal set; get;
            }

            /// <summary>
            /// The setter is private, so LoadMessages fills the list created in the constructor by
            /// calling Add.
            /// </summary>
            public List<NZMessage> messages
            {
                private set; get;
            }

            public int maxCount
            {
                internal set; get;
            }

            public int totalCount
            {
                internal set; get;
            }
        }

        /// <summary>
        /// The values are powers of two so states can be combined with |; for example, Unread |
        /// Read = 0x03 selects both in one filter.
        /// </summary>
        [Flags]
        public enum NZMessageState
        {
            Unread = 0x01,
            Read = 0x02,
            Expired = 0x04,
            Deleted = 0x08
        }

        public class NZMessageResultCode
        {
            public NZMessageResultCode()
            {

            }

            //461 messageBoxId Not Found
            public static readonly int MessageBoxIdNotFound = 461;
        }

        public enum _NZMessageResultCode
        {
            MessageBoxIdNotFound = 461
        }

        /// <summary>
        /// keyMessage names the nested map that BuildSubitems flattens. readTime reads
        /// "confirmedTime" and expiryTime reads "expiredTime".
        /// </summary>
        private static readonly string keyMessage = "message";
        private static readonly string keyMessageId = "messageId";
        private static readonly string keyMessageBoxId = "messageBoxId";
        private static readonly string keyMessageState = "state";
        private static readonly string keySenderId = "senderId";
        private static readonly string keyTitle = "title";
        private static readonly string keyBody = "body";
        private static readonly string keyItems = "items";
        private static readonly string keyConfirmedTime = "confirmedTime";
        private static readonly string keyExpiryTime = "expiredTime";
        private static readonly string keyResourceMap = "resourceMap";

        /// <summary>
        /// Sender id strings that callers can compare against senderId.
        /// </summary>
        public static readonly string SenderIdCoupon = "coupon";
        public static readonly string SenderIdPromotion = "promotion";
        public static readonly string SenderIdAdmin = "admin";
        public static readonly string SenderIdNotice = "notice";
        public static readonly string SenderIdAchievement = "achievement";
        public static readonly string SenderIdTournament = "tournament";

        /// <summary>
        /// PageKeyEnd (-1) is also the value a response reports when no nextPageKey arrives.
        /// </summary>
        public static readonly long PageKeyInit = long.MaxValue;
        public static readonly long PageKeyEnd = -1;
        
        internal NZMessage(Dictionary<string, object> dic) : base(dic)
        {
            // This has to run in the constructor because items has only a private setter, and the
            // other getters depend on the flattened keys.
            BuildSubitems();
        }

        public static void LoadMessages(string messageBoxId, NZMessageState states, long offset, int count, Action<NZResult<NZMessageResponse>> callback)
        {
            var request = NZSessionRequest.LoadMessagesRequest(NZCore.instance.authData, 
                                                               messageBoxId,
                                                               states, 
                                                               offset, 
                                                               count);
            
            // When a callback is given, it receives a typed result: the filled response on
            // success, an empty response on a server failure, and null content if parsing threw.
            NZCore.instance.SendRequest(request, (result, content) =>
            {
                NZMessageResponse messagesResponse = new NZMessageResponse();
                
                try
                {
                    if (result.isSuccess)
                    {
                        // key : nextPageKey
                        if (content.ContainsKey("nextPageKey")) {
                            // A boxed value can only be unboxed to its exact type, so a
                            // nextPageKey stored as anything but long throws here; the catch then
                            // reports Exception.
                            messagesResponse.nextPageKey = (long)content["nextPageKey"];
                        } else {
                            messagesResponse.nextPageKey = PageKeyEnd;
                        }
                        // key : maxCount
                        if (content.ContainsKey("maxCount")) {
                            // The value is first unboxed as long and then narrowed, because a
                            // direct (int) cast on a boxed long throws InvalidCastException. In
                            // the default unchecked context, values above int.MaxValue are
                            // truncated.
                            messagesResponse.maxCount = (int)(long)content["maxCount"];
                        } else {
                            messagesResponse.maxCount = 0;
                        }
                        // key : totalCount
                        if (content.ContainsKey("totalCount")) {
                            messagesResponse.totalCount = (int)(long)content["totalCount"];
                        } else {
                            messagesResponse.totalCount = 0;
                        }
						
						if (content.ContainsKey("messages"))
                        {
                            // Each element must be a Dictionary<string, object>. Any other type
                            // throws, the whole load reports Exception with null content, and
                            // messages already added are discarded.
                            List<object> messagesDic = (List<object>)content["messages"];
                            Debug.Log("Count : " + messagesDic.Count);
                            foreach (object messageDic in messagesDic)
                            {
	                            messagesResponse.messages.Add(new NZMessage((Dictionary<string, object>)messageDic));
	                        }
						}
                        
                        NZDebug.Debug("NZMessage::LoadMessages result : " + result.ToString());                        
                    }
                    else
                    {
                        NZDebug.Error("NZMessage::LoadMessages result : " + result.ToString());
                    }
                }
                catch (Exception e)
                {
                    NZDebug.Exception(e);
                    result = new NZResult(NZResultCode.Exception, (e).ToString());
					// Null is passed instead of a partly filled response, so callers must check
					// content before using it.
					messagesResponse = null;
                }
                
                if(callback != null)
                {
                    // Copies code and description from the untyped result into a typed one that
                    // carries the response.
                    NZResult<NZMessageResponse> nzResult = new NZResult<NZMessageResponse>();
                    nzResult.code = result.code;
                    nzResult.description = result.description;
                    nzResult.content = messagesResponse;
                    
                    callback(nzResult);
                }
            });
        }

        public static void LoadUnreadMessageCount(string messageBoxId, Action<NZResult<int>> callback)
        {
            var request = NZSessionRequest.LoadUnreadMessageCountRequest(NZCore.instance.authData, messageBoxId);
            
            NZCore.instance.SendRequest(request, (result, content) =>
            {
                // count stays 0 when the call fails or "count" is missing, so a 0 does not by
                // itself mean success.
                int count = 0;
                
                try
                {
                    if (result.isSuccess)
                    {
                        if (content.ContainsKey("count")) {
                            // Unboxed as long first and then narrowed, for the same reason as in
                            // LoadMessages.
                            count = (int)(long)content["count"];
                        }
                        
                        NZDebug.Debug("NZMessage::LoadUnreadMessageCount result : " + result.ToString());                        
                    }
                    else
                    {
                        NZDebug.Error("NZMessage::LoadUnreadMessageCount result : " + result.ToString());
                    }
                }
                catch (Exception e)
                {
                    NZDebug.Exception(e);
                    result = new NZResult(NZResultCode.Exception, (e).ToString());
					count = 0;
                }
                
                if(callback != null)
                {
                    NZResult<int> nzResult = new NZResult<int>();
                    nzResult.code = result.code;
                    nzResult.description = result.description;
                    nzResult.content = count;

                    callback(nzResult);
                }
            });
        }

        public static void MarkAsReadMessages(List<NZMessage> messages, Action<NZResult> callback)
        {
            if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult(NZResultCode.NotAuthenticated), callback))
            {
                return;
            }
            // Both null and empty lists are rejected before any request is built.
            if (NZCore.instance.AssertCallback((messages != null) && (messages.Count > 0), new NZResult(NZResultCode.InvalidParameter, "messages is invalid"), callback))
            {
                return;
            }

			var request = NZSessionRequest.MarkAsReadMessagesRequest(NZCore.instance.authData, messages);
			
			NZCore.instance.SendRequest(request, (result, content) =>
			{
                // Logged at debug level whatever the outcome. There is no try/catch around this
                // handler, and the server's result goes to the callback unchanged.
                NZDebug.Debug("NZMessage::MarkAsReadMessages result : " + result.ToString());                        
                
                if(callback != null)
				{
					callback(result);
				}
			});
        }

        public static void DeleteMessages(List<NZMessage> messages, Action<NZResult> callback)
        {
            if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult(NZResultCode.NotAuthenticated), callback))
            {
                return;
            }
            if (NZCore.instance.AssertCallback((messages != null) && (messages.Count > 0), new NZResult(NZResultCode.InvalidParameter, "messages is invalid"), callback))
            {
                return;
            }

			var request = NZSessionRequest.DeleteMessagesRequest(NZCore.instance.authData, messages);
			
			NZCore.instance.SendRequest(request, (result, content) =>
			{
                // As in MarkAsReadMessages, the result is logged at debug level and forwarded
                // unchanged.
                NZDebug.Debug("NZMessage::DeleteMessages result : " + result.ToString());                        
                
                if(callback != null)
				{
					callback(result);
				}
			});
        }

        public string messageId
        {
            get
            {
                return this.GetValueOrDefault<string, string>(keyMessageId, null);
            }
        }

		public string messageBoxId
        {
            get
            {
                return this.GetValueOrDefault<string, string>(keyMessageBoxId, null);
            }
        }

        public NZMessageState state {
            get
            {
                // Expired is the default passed here, not Unread.
                return this.GetValueOrDefault<string, NZMessageState>(keyMessageState, NZMessageState.Expired);
            }
        }

        public string senderId
        {
            get
            {
                return this.GetValueOrDefault<string, string>(keySenderId, null);
            }
        }

        public string title
        {
            get
            {
                return this.GetValueOrDefault<string, string>(keyTitle, null);
            }
        }

        public string body
        {
            get
            {
                return this.GetValueOrDefault<string, string>(keyBody, null);
            }
        }     
		
		/// <summary>
		/// Set once by BuildSubitems; it is empty, not null, when the dictionary has no items.
		/// </summary>
		public List<NZItem> items
        {
			private set; get;
        }        

        public long readTime
        {
            get {
                return this.GetValueOrDefault<string, long>(keyConfirmedTime, 0L);
            }
        }

        public long expiryTime {
            get
            {
                return this.GetValueOrDefault<string, long>(keyExpiryTime, 0L);
            }
        }

        public Dictionary<string, object> resourceMap
        {
            get {
                // null is passed as the default, so callers must expect null when the key is
                // absent.
                return this.GetValueOrDefault<string, Dictionary<string, object>>(keyResourceMap, null);
            }
        }

		private void BuildSubitems()
		{
			// Items are read from the outer dictionary before the flattening below, so an "items"
			// key inside the nested message map does not feed this list.
			items = new List<NZItem>();
			List<object> itemsDic = this.GetValueOrDefault<string, List<object>>(keyItems, new List<object>());
			foreach(object itemDic in itemsDic)
			{
				Dictionary<string, object> dic = (Dictionary<string, object>)itemDic;
				items.Add(new NZItem(dic));
			}

            // Every key of the nested "message" map is written onto this object through the
            // indexer, overwriting any top-level key with the same name. For example,
            // {messageId:"a", message:{title:"t"}} makes title return "t". A missing nested map
            // changes nothing.
            Dictionary<string, object> messageDic = this.GetValueOrDefault<string, Dictionary<string, object>>(keyMessage, new Dictionary<string, object>());
            foreach(KeyValuePair<string,object> kv in messageDic)
            {
                this[kv.Key] = kv.Value;
            }
		}
    }
}
