/*
 * Stands in for the SDK in the Unity editor. InitSDK marks the instance initialized at once, and
 * every other operation only writes the same console message through Log, with no call to outside
 * code.
 */
using UnityEngine;

namespace Welvevio {
    internal class EditorWelvevio : AbstractWelvevio, IWelvevio {

        public EditorWelvevio() { }

        protected override void OnAwake() {
            
        }

        public override void InitSDK() {
            
            // Set immediately, since nothing else in this class sets it.
            isInitialized = true;
        }

        public override void Login(WelvevioDelegate callback, WelvevioDelegate fbLoginCallback, WelvevioDelegate googleLoginCallback) {
            
            // The callbacks are not stored, so nothing here ever invokes them.
            this.Log();
        }

        public override void Logout() {
            
            this.Log();
        }

        public override void AccountSettings(WelvevioDelegate callback, WelvevioDelegate fbLoginCallback, WelvevioDelegate googleLoginCallback) {
            
            this.Log();
        }

        public override void CustomerService(string serverName) {
            
            this.Log();
        }

        public override void WelvevioBilling(){
            
            this.Log();
        }

        public override void AddBillingLog(string itemID, string itemName, string price, string orderID, string createTime, string message, string testing, string serverId){
            
            this.Log();
        }

        public override void FacebookUserInfo(string fbUserId, string fbAccessToken){
            
            this.Log();
        }

        public override void GoogleUserInfo(string googleUserId){
            
            this.Log();
        }

        public override void GetUserInfo(WelvevioDelegate callback) {
            
            this.Log();
        }
        
        public override void OpenWebView(string URL){
            
            this.Log();
        }
        
        private void Log() {
            
            Debug.Log("only works on iOS / Android mode.");
        }
    }
}
