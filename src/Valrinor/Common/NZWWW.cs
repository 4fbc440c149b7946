/*
 * Starts HTTP GET or POST requests with Unity's WWW class and reports the outcome through a
 * callback. Request picks the method. Each path creates the WWW, then runs a coroutine on the
 * given MonoBehaviour that waits for completion and calls back with true and the response text, or
 * with false and the error text. GET ignores headers and body, while POST sends bodyDic as UTF-8
 * JSON and headerDic as request headers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Valrinor.Common
{
    internal sealed class NZWWW
    {
        public enum NZHttpMethod
        {
            Get = 0,
            Post = 1,
        }
        
        public static void Request(MonoBehaviour monoBehaviour, string url, NZHttpMethod method, Dictionary<string, string> headerDic, Dictionary<string, object> bodyDic, Action<bool, string> callback)
        {
            // Without a MonoBehaviour there is nothing to run the coroutine on, so the error is
            // logged and the callback is never invoked.
            if (monoBehaviour == null)
            {
                NZDebug.Error("NZWWW::Request - monoBehaviour is null");
                return;
            }
            
            if (method == NZHttpMethod.Get)
            {
                RequestGetMethod(monoBehaviour, url, callback);
            }
            else if (method == NZHttpMethod.Post)
            {
                RequestPostMethod(monoBehaviour, url, headerDic, bodyDic, callback);
            }
        }
        
        private static WWW RequestGetMethod(MonoBehaviour monoBehaviour, string url, Action<bool, string> callback)
        {
            NZDebug.Debug("NZWWW::RequestGetMethod url : " + url);
            
            WWW www = new WWW(url);
            // The coroutine stops if the MonoBehaviour's GameObject is destroyed or deactivated,
            // and in that case the callback is not called.
            monoBehaviour.StartCoroutine(WaitForRequestGetMethod(www, callback));
            return www;
        }
        
        private static IEnumerator WaitForRequestGetMethod(WWW www, System.Action<bool, string> callback)
        {
            yield return www;
            
            // A null error means success; the callback is optional on both outcomes.
            if (www.error == null)
            {
                NZDebug.Debug("NZWWW::RequestGetMethod success : "+www.text);
                
                if (callback != null)
                    callback(true, www.text);
            }
            else
            {
                NZDebug.Error("NZWWW::RequestGetMethod failed : "+www.error);

                if (callback != null)
                    callback(false, www.error);
            }
        }
        
        private static WWW RequestPostMethod(MonoBehaviour monoBehaviour, string url, Dictionary<string, string> headerDic, Dictionary<string, object> bodyDic, Action<bool, string> callback)
        {
            NZDebug.Debug("NZWWW::RequestPostMethod url : "+url+", headerDic : "+NZJson.ObjectToJson(headerDic) + ", bodyDic : "+NZJson.ObjectToJson(bodyDic));
            
            // Supplying a body makes WWW send a POST; the bytes sent are the UTF-8 form of the
            // JSON text.
            string _jsonBody = NZJson.ObjectToJson(bodyDic);
            System.Text.UTF8Encoding encodeJsonBody = new System.Text.UTF8Encoding();
            
            WWW www = new WWW(url, encodeJsonBody.GetBytes(_jsonBody), headerDic);
            monoBehaviour.StartCoroutine(WaitForRequestPostMethod(www, callback));
            return www;
        }
        
        private static IEnumerator WaitForRequestPostMethod(WWW www, Action<bool, string> callback)
        {
            yield return www;
            
            if (www.error == null)
            {
                NZDebug.Debug("NZWWW::RequestPostMethod success : "+www.text);

                if (callback != null)
                    callback(true, www.text);
            }
            else
            {
                NZDebug.Error("NZWWW::RequestPostMethod failed : "+www.error);

                if (callback != null)
                    callback(false, www.error);
            }
        }
    }
}
