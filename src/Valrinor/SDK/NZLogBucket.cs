/*
 * Sends log records to the server through static methods that keep no state. Each method checks
 * authorization and its required arguments, builds a request through NZSessionRequest and sends it
 * via NZCore. It then logs the outcome and passes the result to an optional callback. SendLog
 * carries a code, two tags and a body map; SendEventLog carries an event id and its data.
 */
using System;
using System.Collections.Generic;
using Valrinor.Common;
using Valrinor.Internal;


namespace Valrinor.SDK
{
    public sealed class NZLogBucket
    {
    
        /// <summary>
        /// Public constructor, though no member of the class uses instance state.
        /// </summary>
        public NZLogBucket()
        {
        }
        
        public static void SendLog(string code, string tag1, string tag2, Dictionary<string, object> body, Action<NZResult> callback)
        {
            if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult(NZResultCode.NotAuthenticated), callback))
            {
                return;
            }
            
            // The checks run in order, so NotAuthenticated is reported before any parameter error.
            if (NZCore.instance.AssertCallback(!string.IsNullOrEmpty(code), new NZResult(NZResultCode.InvalidParameter, "code is invalid"), callback))
            {
                return;
            }
            
            // tag1 and tag2 are not checked and go into the request as given.
            if (NZCore.instance.AssertCallback(body != null,  new NZResult(NZResultCode.InvalidParameter, "body is invalid"), callback))
            {
                return;
            }
            
            var request = NZSessionRequest.LogRequest(code, tag1, tag2, body);
            
            NZCore.instance.SendRequest(request, (result, content) =>
            {
                try
                {
                    if (result.isSuccess)
                    {
                        NZDebug.Debug("NZLogBucket::SendLog result : " + result.ToString());                        
                    }
                    else
                    {
                        NZDebug.Error("NZLogBucket::SendLog result : " + result.ToString());
                    }
                }
                catch (Exception e)
                {
                    // An exception thrown while logging becomes an Exception result, so the
                    // caller's callback still receives an outcome.
                    NZDebug.Exception(e);
                    result = new NZResult(NZResultCode.Exception, (e).ToString());
                }
                
                if(callback != null)
                {
                    callback(result);
                }
            });
        }

        public static void SendEventLog(string eventId, Dictionary<string, object> eventData, Action<NZResult> callback)
        {
            if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult(NZResultCode.NotAuthenticated), callback))
            {
                return;
            }
            
            // Only eventId is checked; eventData may be null and is passed on unchanged.
            if (NZCore.instance.AssertCallback(!string.IsNullOrEmpty(eventId), new NZResult(NZResultCode.InvalidParameter, "eventId is invalid"), callback))
            {
                return;
            }
            
            var request = NZSessionRequest.EventLogRequest(eventId, eventData);
            
            NZCore.instance.SendRequest(request, (result, content) =>
            {
                try
                {
                    if (result.isSuccess)
                    {
                        NZDebug.Debug("NZLogBucket::SendEventLog result : " + result.ToString());                        
                    }
                    else
                    {
                        NZDebug.Error("NZLogBucket::SendEventLog result : " + result.ToString());
                    }
                }
                catch (Exception e)
                {
                    NZDebug.Exception(e);
                    // Replacing result here means the callback below sees the Exception code
                    // instead of the server's code.
                    result = new NZResult(NZResultCode.Exception, (e).ToString());
                }
                
                if(callback != null)
                {
                    callback(result);
                }
            });
        }

    }
}
