// Stand-in for the Welvevio platform SDK's Unity side (sign-in, customer service, billing log): the
// interface and base class that src/Welvevio's platform classes implement, the callback delegate,
// and the factory that puts those components on one kept object. Callbacks registered before a
// native answer are called once with the answer's text.
using System.Collections.Generic;
using UnityEngine;

namespace Welvevio
{
    public delegate void WelvevioDelegate(string response);

    public interface IWelvevio
    {
        bool IsInitialized { get; }
        void InitSDK();
        void Login(WelvevioDelegate callback, WelvevioDelegate fbLoginCallback, WelvevioDelegate googleLoginCallback);
        void Logout();
        void AccountSettings(WelvevioDelegate callback, WelvevioDelegate fbLoginCallback, WelvevioDelegate googleLoginCallback);
        void CustomerService(string serverName);
        void WelvevioBilling();
        void AddBillingLog(string itemID, string itemName, string price, string orderID, string createTime, string message, string testing, string serverId);
        void FacebookUserInfo(string fbUserId, string fbAccessToken);
        void GoogleUserInfo(string googleUserId);
        void GetUserInfo(WelvevioDelegate callback);
        void OpenWebView(string URL);
    }

    public abstract class AbstractWelvevio : MonoBehaviour
    {
        protected bool isInitialized;

        private readonly List<WelvevioDelegate> authDelegates = new List<WelvevioDelegate>();
        private readonly List<WelvevioDelegate> facebookLoginDelegates = new List<WelvevioDelegate>();
        private readonly List<WelvevioDelegate> googleLoginDelegates = new List<WelvevioDelegate>();

        public bool IsInitialized { get { return isInitialized; } }

        private void Awake()
        {
            OnAwake();
        }

        protected abstract void OnAwake();

        public abstract void InitSDK();
        public abstract void Login(WelvevioDelegate callback, WelvevioDelegate fbLoginCallback, WelvevioDelegate googleLoginCallback);
        public abstract void Logout();
        public abstract void AccountSettings(WelvevioDelegate callback, WelvevioDelegate fbLoginCallback, WelvevioDelegate googleLoginCallback);
        public abstract void CustomerService(string serverName);
        public abstract void WelvevioBilling();
        public abstract void AddBillingLog(string itemID, string itemName, string price, string orderID, string createTime, string message, string testing, string serverId);
        public abstract void FacebookUserInfo(string fbUserId, string fbAccessToken);
        public abstract void GoogleUserInfo(string googleUserId);
        public abstract void GetUserInfo(WelvevioDelegate callback);
        public abstract void OpenWebView(string URL);

        protected void AddAuthDelegate(WelvevioDelegate callback) { Add(authDelegates, callback); }
        protected void AddFacebookLoginDelegate(WelvevioDelegate callback) { Add(facebookLoginDelegates, callback); }
        protected void AddGoogleLoginDelegate(WelvevioDelegate callback) { Add(googleLoginDelegates, callback); }

        protected void OnAuthResponse(string message) { Fire(authDelegates, message); }
        protected void OnFacebookLogin(string message) { Fire(facebookLoginDelegates, message); }
        protected void OnGoogleLogin(string message) { Fire(googleLoginDelegates, message); }

        private static void Add(List<WelvevioDelegate> list, WelvevioDelegate callback)
        {
            if (callback != null) list.Add(callback);
        }

        private static void Fire(List<WelvevioDelegate> list, string message)
        {
            WelvevioDelegate[] pending = list.ToArray();
            list.Clear();
            foreach (WelvevioDelegate callback in pending) callback(message);
        }
    }

    public static class WelvevioComponentFactory
    {
        private const string gameObjectName = "WelvevioSDK";
        private static GameObject sdkObject;

        /// Returns the SDK object's component of type T, adding it when createIfMissing is set.
        public static T GetComponent<T>(bool createIfMissing) where T : MonoBehaviour
        {
            if (sdkObject == null)
            {
                sdkObject = GameObject.Find(gameObjectName);
                if (sdkObject == null)
                {
                    sdkObject = new GameObject(gameObjectName);
                    Object.DontDestroyOnLoad(sdkObject);
                }
            }
            T component = sdkObject.GetComponent<T>();
            if (component == null && createIfMissing)
            {
                component = sdkObject.AddComponent<T>();
            }
            return component;
        }
    }
}
