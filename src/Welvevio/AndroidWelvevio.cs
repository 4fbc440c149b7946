/*
 * Carries each SDK call on Android to a static method of one Java class. Most operations pack
 * their inputs into a JSON object string with MiniJSON. The rest pass an empty string or "{}".
 * CallWelvevio then calls the Java method by name. Calls that expect a reply first register the
 * caller's delegates with the base class. The private On... methods take reply text and pass it to
 * the base class handlers, and OnInitComplete is where initialization is marked done.
 */
using System.Collections.Generic;
using UnityEngine;
using Welvevio.MiniJSON;

namespace Welvevio {
    internal class AndroidWelvevio : AbstractWelvevio, IWelvevio {

        #region Android Constant

        /// <summary>
        /// Every CallWelvevio call looks up its method name as a static method on this class, with
        /// one string argument.
        /// </summary>
        private const string AndroidJavaWelvevioClass = "com.welvevio.unity.WelvevioUnityInterface";

        #endregion

        #region Fields

        private AndroidJavaClass welvevioJava;

        #endregion

        #region Android Objects

        public AndroidWelvevio() { }

        /// <summary>
        /// Creates the AndroidJavaClass on first use and reuses the cached object afterward, so the
        /// lookup happens once per instance.
        /// </summary>
        private AndroidJavaClass WelvevioJava {
            get {
                //Load Android Class of Welvevio
                if (null == welvevioJava) {
                    welvevioJava = new AndroidJavaClass(AndroidJavaWelvevioClass);
                    if (null == welvevioJava) {
                        throw new MissingReferenceException(string.Format("AndroidWelvevio failed to load {0} class", AndroidJavaWelvevioClass));
                    }
                }

                return welvevioJava;
            }
        }

        /// <summary>
        /// Each call passes exactly one string, so the Java side receives JSON text, an empty
        /// string or "{}", depending on the caller.
        /// </summary>
        private void CallWelvevio(string method, string args) {

            WelvevioJava.CallStatic(method, new object[] { args });
        }

        #endregion

        //=================================== Implementation ================================

        protected override void OnAwake() { }

        public override void InitSDK() {

            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("appId", WelvevioSettings.AppId);
            dict.Add("appSecret", WelvevioSettings.AppSecret);
            // EnableLoginType is a bit mask of LoginType flags and is sent as decimal text. The
            // default Welvevio|Facebook|Google|EasyRegister is 1+2+4+8 = 15, so the JSON carries
            // "15".
            dict.Add("enableLoginType", WelvevioSettings.EnableLoginType.ToString());

            string args = Json.Serialize(dict);

            // Does not set isInitialized; that waits for OnInitComplete.
            CallWelvevio("Init", args.ToString());
        }

        public override void Login(WelvevioDelegate callback, WelvevioDelegate fbLoginCallback, WelvevioDelegate googleLoginCallback) {

            // The delegates are registered before the Java call so that a reply arriving through
            // OnLoginComplete, OnFbLogin or OnGgLogin finds them in place.
            this.AddAuthDelegate(callback);
            this.AddFacebookLoginDelegate(fbLoginCallback);
            this.AddGoogleLoginDelegate(googleLoginCallback);

            CallWelvevio("Login", string.Empty);
        }

        public override void Logout() {

            CallWelvevio("Logout", string.Empty);
        }

        public override void AccountSettings(WelvevioDelegate callback, WelvevioDelegate fbLoginCallback, WelvevioDelegate googleLoginCallback) {

            this.AddAuthDelegate(callback);
            this.AddFacebookLoginDelegate(fbLoginCallback);
            this.AddGoogleLoginDelegate(googleLoginCallback);

            CallWelvevio("AccountSettings", string.Empty);
        }

        public override void CustomerService(string serverName) {

            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("gameNo", WelvevioSettings.GameNo);
            dict.Add("serverName", serverName);

            string args = Json.Serialize(dict);

            CallWelvevio("CustomerService", args.ToString());
        }

        public override void WelvevioBilling() {

            // Sends a literal empty JSON object, where Login and Logout send an empty string.
            CallWelvevio("WelvevioBilling", "{}");
        }

        /// <summary>
        /// Every field goes out as a string. When called through WelvevioBridge, testing is "1" or
        /// "0".
        /// </summary>
        public override void AddBillingLog(string itemId, string itemName, string price, string orderId, string createTime, string message, string testing, string serverId) {

            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("itemId", itemId);
            dict.Add("itemName", itemName);
            dict.Add("price", price);
            dict.Add("orderId", orderId);
            dict.Add("createTime", createTime);
            dict.Add("message", message);
            dict.Add("testing", testing);
            dict.Add("serverId", serverId);

            string args = Json.Serialize(dict);

            CallWelvevio("AddBillingLog", args.ToString());
        }

        public override void FacebookUserInfo(string fbUserId, string fbAccessToken) {

            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("fbUserId", fbUserId);
            dict.Add("fbAccessToken", fbAccessToken);

            string args = Json.Serialize(dict);

            CallWelvevio("FacebookUserInfo", args.ToString());
        }

        public override void GoogleUserInfo(string googleUserId) {

            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("googleUserId", googleUserId);

            string args = Json.Serialize(dict);

            CallWelvevio("GoogleUserInfo", args.ToString());
        }

        public override void GetUserInfo(WelvevioDelegate callback) {

            // Registers the callback as an auth delegate, so the user-info reply comes back
            // through OnLoginComplete, the same path as a login.
            this.AddAuthDelegate(callback);

            CallWelvevio("GetUserInfo", "{}");
        }

        public override void OpenWebView(string URL) {

            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("URL", URL);

            string args = Json.Serialize(dict);

            CallWelvevio("OpenWebView", args.ToString());
        }

        #region Android Interface

        /// <summary>
        /// Only place in this class that sets isInitialized; msg is ignored.
        /// </summary>
        private void OnInitComplete(string msg) {

            isInitialized = true;
        }

        /// <summary>
        /// Passes the reply text unchanged to OnAuthResponse in the base class. Login,
        /// AccountSettings and GetUserInfo all register their callbacks with AddAuthDelegate before
        /// this point.
        /// </summary>
        private void OnLoginComplete(string msg) {

            this.OnAuthResponse(msg);
        }

        /// <summary>
        /// Facebook and Google replies go to their own base handlers, matching the separate
        /// delegates added in Login and AccountSettings.
        /// </summary>
        private void OnFbLogin(string msg) {

            this.OnFacebookLogin(msg);
        }

        private void OnGgLogin(string msg) {

            this.OnGoogleLogin(msg);
        }

        #endregion
    }
}
