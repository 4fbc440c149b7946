/*
 * A persistent Unity component that forwards its enable and disable events to the async manager,
 * runs repeating heartbeat and ping sends, and routes incoming permission replies to callbacks
 * registered by transaction number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Valrinor.Common;
using Valrinor.SDK;

namespace Valrinor.Internal
{
    public class NZUnityController : NZSingletonMonobehaviour<NZUnityController>
    {
        
        /// <summary>
        /// Maps a transaction number, read from a reply's txNo header, to the callback for that
        /// permission request.
        /// </summary>
        public Dictionary<long, Action<NZResult<bool>>> permissionCallbackManager = new Dictionary<long, Action<NZResult<bool>>> ();
        
        private void Start()
        {
            if (permissionCallbackManager == null) {
                permissionCallbackManager = new Dictionary<long, Action<NZResult<bool>>>();
            }
        }
        public void OnEnable()
        {
            NZCore.instance.asyncManager.OnEnable(this);
        }

        public void OnDisable()
        {
            NZCore.instance.asyncManager.OnDisable(this);
        }
        
        public void StartHeartbeat(float interval)
        {
            // InvokeRepeating finds the method by its name string, so the string must match
            // OnHeartbeatTimer; the first send is immediate (delay 0) and later ones follow every
            // interval seconds.
            InvokeRepeating("OnHeartbeatTimer", 0.0f, interval);
        }

        public void StopHeartbeat()
        {
            CancelInvoke("OnHeartbeatTimer");
        }

        void OnHeartbeatTimer()
        {
            NZCore.instance.SendHeartbeat();
        }


        public void StartPing(float interval)
        {
            // Same scheme as the heartbeat: the string must match OnPingTimer, and the first call
            // comes at once.
            InvokeRepeating("OnPingTimer", 0.0f, interval);
        }

        public void StopPing()
        {
            CancelInvoke("OnPingTimer");
        }

        void OnPingTimer()
        {
            NZCore.instance.SendPing();
        }

        void OnDestroy()
        {
            NZDebug.Enter("NZUnityController::OnDestroy()");
            if (NZUnity.instance.controller == this)
            {
                NZUnity.instance.controller = null;
            }
            NZDebug.Leave("NZUnityController::OnDestroy()");
        }
        
        void OnApplicationQuit()
        {
            
        }

        void Update()
        {
            
        }
        
        
        void ProcessSessionMessage(string message)
        {
            Debug.Log("NZUnityController.ProcessSessionMessage : " + message);
        }
        
        public void onReceiveMessage(string message)
        {
            Debug.Log("onReceiveMessage : " + message);
            // The message must be a JSON array whose item 1 is a header object and item 2 a body
            // object; a shorter array or other types make the casts below throw.
            var messageList = NZJson.JsonToObject<List<object>>(message);
            if (messageList != null) {
                Dictionary<string, object> headerInfo = (Dictionary<string, object>)messageList[1];
                Dictionary<string, object> bodyInfo = (Dictionary<string, object>)messageList[2];

                // Unboxing needs txNo to be stored as a 64-bit integer and result as a bool.
                var txNo = (Int64)headerInfo["txNo"];
                var result = (bool)bodyInfo["result"];
                Debug.Log("txNo : " + txNo);
                Debug.Log("result : " + result);
                if (permissionCallbackManager.ContainsKey(txNo)) {
                    NZResult<bool> nzresult = new NZResult<bool>();
                    nzresult.code = 200;
                    nzresult.description = "Succeed";
                    nzresult.content = result;
                    // Every reply is reported with code 200 and the bool from the body; the entry
                    // stays in the map after the call.
                    permissionCallbackManager[txNo](nzresult);
                } else {
                    Debug.Log("permissionCallbackManager has no key :"+txNo);
                }
            } else {
                Debug.Log("messageList is null");
            }
        }
    }
}
