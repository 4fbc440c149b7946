/*
 * Runs a request/response protocol and server pushes over one WebSocketSharp socket. Send stores a
 * callback under the transaction's number, writes the request text and starts a timeout. OnMessage
 * parses each frame as a JSON array of uri, header and body, then either hands pushes to every
 * registered listener or matches a reply to its transaction by the header's txNo. Every callback
 * and listener runs through NZCore.instance.RunOnMainThread. The transactions dictionary is shared
 * by Send, replies, timeouts and ResetTransactions, and a pending callback is answered only by a
 * path that still finds its entry. Send or SendPing before Open fail on the null socket.
 */
using System;
using System.Collections.Generic;

using JsonSerializable = System.Collections.Generic.Dictionary<string, object>;
using ArrayObject = System.Collections.Generic.List<object>;
using WebSocketSharp;

using Valrinor.Common;
using Valrinor.SDK;
using Valrinor.Internal;

namespace Valrinor.Internal
{
    public sealed class NZSessionConnection
    {
        /// <summary>
        /// Push markers are matched as substrings anywhere in the incoming uri, so a longer uri
        /// that contains either one is also routed to the push listeners.
        /// </summary>
        private static readonly string keyOnlinePushMessageUri_v1 = "push://v1/online/onMessage";
        private static readonly string keyOnlinePushMessageUri_v2 = "push://v2/online/onMessage";

        /// <summary>
        /// Each entry receives the uri and body of every push, in registration order; duplicates
        /// and nulls are accepted, and nothing here removes entries.
        /// </summary>
        private List<Action<string, Dictionary<string, object>>> onlinePushListenerList;
        /// <summary>
        /// Holds pending requests that have a callback, keyed by transactionNo; an entry leaves on
        /// reply, timeout, failed send or reset.
        /// </summary>
        Dictionary<int, NZTransaction> transactions;
        WebSocket ws;

        internal NZSessionConnection()
        {
            transactions = new Dictionary<int, NZTransaction>();
            onlinePushListenerList = new List<Action<string, Dictionary<string, object>>>();
        }

        // 연결 상태
        public bool IsOpen()
        {
            // False before the first Open, after Close (which nulls ws), or once the socket
            // reports it is no longer alive.
            if (ws == null || !ws.IsAlive)
            {
                return false;
            }
            return true;
        }

        // 연결 시작
        public void Open(string serverAddress)
        {
            // Closing first fails every pending transaction with ErrorNetwork and drops the old
            // socket, so a reconnect leaves no callback waiting on the previous connection.
            Close();

            ws = new WebSocket(serverAddress);
            // Handlers are attached before Connect so the open event and any frame that arrives at
            // once reach this class.
            ws.OnOpen += OnOpen;
            ws.OnMessage += OnMessage;
            ws.OnError += OnError;
            ws.Connect();
        }

        // 연결 종료
        public void Close()
        {
            // Transactions are failed before the socket closes; ws is then nulled, so IsOpen turns
            // false and a later Send fails into the timeout path until Open runs again.
            ResetTransactions();

            if (ws != null)
            {
                ws.Close();
            }
            ws = null;
        }

        /**
         * 연결되어 있는 transaction 모두 리셋하고, 모든 transaction에 대해 에러 콜백 리턴
         */
        public void ResetTransactions()
        {
            // Swapping in a fresh dictionary first means new requests register in the new one, and
            // a timeout or reply handled later looks there, finds nothing and does not answer an
            // old request a second time.
            Dictionary<int, NZTransaction> oldTransactions = transactions;
            transactions = new Dictionary<int, NZTransaction>();

            foreach (KeyValuePair<int, NZTransaction> kv in oldTransactions)
            {
                NZTransaction transaction = kv.Value;
                // Timers are halted here, before the queued callbacks run on the main thread.
                transaction.StopTimeoutTimer();
            }

            NZCore.instance.RunOnMainThread(() =>
                {
                    foreach (KeyValuePair<int, NZTransaction> kv in oldTransactions)
                    {
                        NZTransaction transaction = kv.Value;

                        Action<NZResult, Dictionary<string, object>> callback = transaction.callback;
                        if (callback != null)
                        {
                            try
                            {
                                // Each old callback gets ErrorNetwork with null content; a
                                // callback that throws is logged and the loop goes on with the
                                // rest.
                                callback(new NZResult(NZResult.ResultCode.ErrorNetwork), null);
                            }
                            catch (System.Exception e)
                            {
                                NZDebug.Exception(e);
                            }
                        }
                        transaction.StopTimeoutTimer();
                    }
                });
        }

        /**
         * 서버와 연결된 시점에 호출
         */
        private void OnOpen(object sender, System.EventArgs eventArgs)
        {
            NZDebug.Debug("NZSessionConnection::OnOpen : " + eventArgs);
        }

        /**
         * 서버로부터 데이터를 받았을 때 호출
         * 응답값이거나 푸시(서버 OnMessage에서 전송한 경우)임
         */
        private void OnMessage(object sender, WebSocketSharp.MessageEventArgs messageEventArgs)
        {    
            NZDebug.Debug("NZSessionConnection::OnMessage : " + messageEventArgs.Data);
                
            string receivedData = messageEventArgs.Data;

            // A frame that is not a JSON array of at least three items, or whose second and third
            // items are not objects, fails in this block and is only logged; code inside the
            // queued lambdas runs later, outside this try.
            try
            {
                ArrayObject receiveMessage = NZJson.JsonToObject<ArrayObject>(receivedData);
                string uri = (string)receiveMessage[0];
                JsonSerializable header = (JsonSerializable)receiveMessage[1];
                // Routing below is by substring: a uri containing either push marker or any listed
                // fragment goes to the listeners, and every other uri is treated as a reply.
                JsonSerializable body = (JsonSerializable)receiveMessage[2];

                // uri에 따라서 push인지 응답인지 구분함
                if (uri.Contains(keyOnlinePushMessageUri_v1) || uri.Contains(keyOnlinePushMessageUri_v2)
                    || uri.Contains("login/UserTutorialsGsm") //유저정보(튜토리얼)
                    || uri.Contains("login/FoodInfosGsm") //식사정보 업데이트
                    || uri.Contains("login/UserAchievementInfoGsm") //업적정보 업데이트
                    || uri.Contains("login/UserRequestResultGsm") //요구도 업데이트
                    || uri.Contains("login/UserMarketSalesGsm") //시장+상점(매력도) 업데이트
                    || uri.Contains("login/TimelineInfoGsm") //타임라인 업데이트
                    || uri.Contains("login/GoodsDiscountRateInfoGsm") //할인율 업데이트
                    || uri.Contains("login/GuestBookInfoGsm") //방명록 업데이트
                    || uri.Contains("login/FriendInfosGsm") //친구목록 업데이트
                    || uri.Contains("login/BlockingIdsGsm") //차단목록(상대) 업데이트
                    || uri.Contains("login/BlockerIdsGsm") //차단목록(나) 업데이트
                    || uri.Contains("quest/AddedUserQuestGsm") //퀘스트 업데이트
                    || uri.Contains("kick/KickUserGsm") //킥 정보
                    || uri.Contains("ChatCsm") //게스트룸 채팅
                )
                {
                    // Each listener gets its own queued call with the same uri and body, so one
                    // that throws is logged without blocking the others; a null entry is skipped
                    // when its call runs.
                    foreach(Action<string, Dictionary<string, object>> listener in onlinePushListenerList) {
                        NZCore.instance.RunOnMainThread(() =>
                            {
                                if (listener != null)
                                {
                                    try
                                    {
                                        listener(uri, body);
                                    }
                                    catch (System.Exception e)
                                    {
                                        NZDebug.Exception(e);
                                    }
                                }
                            });
                    }
                }
                else
                {
                    NZDebug.Debug("======================== 2");
                    NZCore.instance.RunOnMainThread(() =>
                        {
                            // A reply without txNo, or whose number is no longer registered
                            // (already timed out, reset, or sent without a callback), is ignored.
                            if (header.ContainsKey("txNo"))
                            {

                                // The unboxing cast requires txNo to arrive boxed as a long; it is
                                // then narrowed to the int key.
                                int txNo = (int)(long)header["txNo"];

                                if (transactions.ContainsKey(txNo))
                                {
                                    NZTransaction transaction = transactions[txNo];

                                    if (transaction != null )
                                    {
                                        Action<NZResult, Dictionary<string, object>> callback = transaction.callback;

                                        // The entry is removed before the callback runs, so a
                                        // timeout queued afterwards finds nothing and cannot
                                        // answer this request again.
                                        transaction.StopTimeoutTimer();
                                        transactions.Remove(txNo);

                                        // When status or desc is missing, the entry has still been
                                        // removed but the callback is not called.
                                        if (callback != null && body.ContainsKey("status") && body.ContainsKey("desc"))
                                        {
                                            int status = (int)(long)body["status"];
                                            string desc = (string)body["desc"];
                                            Dictionary<string, object> content_body = null;
                                            // content is optional; without it the callback
                                            // receives null content alongside the status and desc.
                                            if (body.ContainsKey("content"))
                                            {
                                                content_body = (Dictionary<string, object>)body["content"];
                                            }

                                            try
                                            {
                                                callback(new NZResult(status, desc), content_body);
                                            }
                                            catch (Exception e)
                                            {
                                                NZDebug.Exception(e);
                                            }
                                        }
                                    }
                                }
                            }
                        });
                }
            }
            catch (System.Exception e)
            {
                NZDebug.Exception(e);
            }
        }

        /**
         * 서버에서 예기치 못한 오류가 발생했을 때 호출
         */
        private void OnError(object sender, ErrorEventArgs errorEventArgs)
        {
            NZDebug.Error("NZSessionConnection::OnError : " + errorEventArgs.Message);
        }

        public void SendPing()
        {
            try
            {
                NZDebug.Debug("NZSessionConnection::SendPing()");
                // Before Open or after Close ws is null, so this throws and the exception is only
                // logged.
                bool result = ws.Ping();
                NZDebug.Debug("NZSessionConnection::SendPing() result : " + (result ? "true" : "false"));
            }
            catch (System.Exception e)
            {
                NZDebug.Exception(e);
            }
        }

        /**
         * 서버에 요청/응답 송신 (응답을 받았을 경우 OnMessage에서 콜백이 처리됨)
         */
        public void Send(NZSessionRequest request, Action<NZResult, Dictionary<string, object>> callback)
        {
            NZTransaction transaction = null;
            try
            {
                transaction = new NZTransaction(request, callback);

                // A request without a callback is neither registered nor timed, so a reply to it
                // finds no entry and is ignored.
                if (callback != null)
                {
                    transactions[transaction.transactionNo] = transaction;
                    NZDebug.Verbose("transaction registered : " + transaction);
                }

                string requestString = transaction.request.RequestString();
                NZDebug.Debug("NZSessionConnection::Send(" + requestString + ")");
                // With ws null (no Open yet, or after Close) this throws and control goes to the
                // catch below.
                ws.Send(requestString);

                if (callback != null)
                {
                    // The timer starts after the send; if Send throws, the catch below answers the
                    // transaction as a timeout instead.
                    transaction.StartTimeoutTimer(OnTimeout);
                }
            }
            catch (System.Exception e)
            {
                // A failed send is answered like a timeout: ErrorNetwork and the entry removed.
                NZDebug.Exception(e);
                // transaction is null only when the constructor threw, so nothing was registered;
                // with a null callback OnTimeout finds no entry and calls nothing.
                if (transaction != null) OnTimeout(transaction);
            }
        }

        /**
         * transaction에 대한 응답이 타임아웃 됐을 때 콜백 리턴
         */
        private void OnTimeout(NZTransaction transaction)
        {
            try
            {
                NZDebug.Error("NZSessionConnection::OnTimeout(" + transaction+ ")");

                // Called by the transaction's timer and from Send's catch; the queued check on the
                // main thread decides whether the callback still needs an answer.
                NZCore.instance.RunOnMainThread(() =>
                    {
                        int txNo = transaction.transactionNo;

                        if (transactions.ContainsKey(txNo))
                        {
                            Action<NZResult, Dictionary<string, object>> callback = transaction.callback;
                            if (callback != null)
                            {
                                try
                                {
                                    callback(new NZResult(NZResult.ResultCode.ErrorNetwork), null);
                                }
                                catch (System.Exception e)
                                {
                                    NZDebug.Exception(e);
                                }
                            }
                        }

                        // Removal runs even when the key is absent, in which case
                        // Dictionary.Remove just returns false.
                        transactions.Remove(txNo);
                    });
            }
            catch (System.Exception e)
            {
                NZDebug.Exception(e);
            }
        }

        /**
         * Online Push Message Listener 등록
         */
        public void AddOnlinePushListener(Action<string, Dictionary<string, object>> listener)
        {
            try
            {
                // The same listener added twice is called twice per push.
                onlinePushListenerList.Add(listener);
            }
            catch (System.Exception e)
            {
                NZDebug.Exception(e);
            }
        }
    }
}
