/*
 * Routes SDK calls on iOS to one private method per operation, passing arguments as separate
 * parameters rather than as a JSON string. Settings values such as app id, secret, login mask and
 * game number are read here and added to the call. Calls that expect a reply register delegates
 * with the base class first. The private On... handlers hand reply text back to the base class,
 * and OnInitComplete is where initialization is marked done.
 */
using UnityEngine;

namespace Welvevio {
    internal class IOSWelvevio : AbstractWelvevio, IWelvevio {

        #region Platform Functions
		private void iosWelvevioSDKInit(string strAppId, string strAppSecret, int enableLoginType) { }

		private void iosWelvevioSDKLogin() { }

		private void iosWelvevioSDKLogout() { }

		private void iosWelvevioSDKAccountSettings() { }

		private void iosWelvevioSDKCustomerService(string strGameNo, string strServerName) { }

		private void iosWelvevioSDKAddBillingLog(string strItemID, string strItemName, string strPrice, string strOrderID, string strCreateTime, string strMessage, string strTesting, string strServerID) { }

		private void iosWelvevioSDKFacebookUserInfo(string strFbUserId, string strFbAccessToken) { }

		private void iosWelvevioSDKGoogleUserInfo(string strGoogleUserId) { }

		private void iosWelvevioSDKGetUserInfo() { }
        
        private void iosWelvevioSDKOpenWebView(string URL) { }

        #endregion

        public IOSWelvevio() { }

        protected override void OnAwake() {
            
        }

        //=================================== Implementation ================================

        public override void InitSDK() {
            
            // EnableLoginType goes through as an int mask, for example 15 for all four LoginType
            // flags, where Android sends it as text.
            iosWelvevioSDKInit(WelvevioSettings.AppId, WelvevioSettings.AppSecret, WelvevioSettings.EnableLoginType);
        }

        public override void Login(WelvevioDelegate callback, WelvevioDelegate fbLoginCallback, WelvevioDelegate googleLoginCallback) {

            // Delegates are added before iosWelvevioSDKLogin so that a reply through
            // OnLoginComplete, OnFbLogin or OnGgLogin finds them.
            this.AddAuthDelegate(callback);
            this.AddFacebookLoginDelegate(fbLoginCallback);
            this.AddGoogleLoginDelegate(googleLoginCallback);
            iosWelvevioSDKLogin();
        }

        public override void Logout() {
            iosWelvevioSDKLogout();
        }

        public override void AccountSettings(WelvevioDelegate callback, WelvevioDelegate fbLoginCallback, WelvevioDelegate googleLoginCallback) {

            this.AddAuthDelegate(callback);
            this.AddFacebookLoginDelegate(fbLoginCallback);
            this.AddGoogleLoginDelegate(googleLoginCallback);
            iosWelvevioSDKAccountSettings();
        }

        public override void CustomerService(string serverName) {

            // GameNo comes from settings; only the server name varies per call.
            iosWelvevioSDKCustomerService(WelvevioSettings.GameNo, serverName);
        }
        
        public override void WelvevioBilling(){ }

        public override void AddBillingLog(string itemID, string itemName, string price, string orderID, string createTime, string message, string testing, string serverId){
            
            iosWelvevioSDKAddBillingLog(itemID, itemName, price, orderID, createTime, message, testing, serverId);
        }

        public override void FacebookUserInfo(string fbUserId, string fbAccessToken){
            
            iosWelvevioSDKFacebookUserInfo(fbUserId, fbAccessToken);
        }

        public override void GoogleUserInfo(string googleUserId){
            
            iosWelvevioSDKGoogleUserInfo(googleUserId);
        }

        public override void GetUserInfo(WelvevioDelegate callback){

            // Uses the auth delegate list, so the user-info reply returns through OnLoginComplete
            // like a login.
            this.AddAuthDelegate(callback);

            iosWelvevioSDKGetUserInfo();
        }

        public override void OpenWebView(string URL){
            
            iosWelvevioSDKOpenWebView(URL);
        }

        private void OnInitComplete(string msg) {

            // Only place in this class that sets isInitialized; InitSDK itself does not set it.
            isInitialized = true;
        }

        private void OnLoginComplete(string msg) {

            // Reply text passes unchanged to the base class handler.
            this.OnAuthResponse(msg);
        }

        private void OnFbLogin(string msg) {

            this.OnFacebookLogin(msg);
        }

        private void OnGgLogin(string msg) {

            this.OnGoogleLogin(msg);
        }
    }
}
