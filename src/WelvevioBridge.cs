using UnityEngine;
using Welvevio;

/// <summary>
/// A static facade: every public call goes to the implementation that a loader assigns.
/// </summary>
public sealed class WelvevioBridge : ScriptableObject {

    private static IWelvevio welvevio = null;
    private static bool isInitCalled = false;

    /// <summary>
    /// Throws until a loader's Start has assigned the implementation, including calls made in the
    /// same frame as Init.
    /// </summary>
    private static IWelvevio WelvevioImpl {
        get {
            if (null == welvevio) {
                throw new System.NullReferenceException("Welvevio object is not yet loaded. Did you call Welvevio.Init()?");
            }
            return welvevio;
        }
    }

    /// <summary>
    /// Unlike WelvevioImpl, this returns false instead of throwing when nothing is loaded yet.
    /// </summary>
    public static bool IsInitialized {
        get {
            return null != welvevio && welvevio.IsInitialized;
        }
    }

    public abstract class CompiledWelvevioLoader : MonoBehaviour {
            
        protected abstract IWelvevio wy { get; }

        private void Start() {

            // The field must be assigned before OnDllLoaded runs, because that reads it through
            // WelvevioImpl, which throws while the field is null.
            welvevio = wy;

            WelvevioBridge.OnDllLoaded();
            
            // Destroy(this) removes only this loader component after its single use. The
            // GameObject stays.
            Destroy(this);
        }
    }
    
    /// <summary>
    /// The first call only creates the loader, and InitSDK runs later in the loader's Start. A
    /// repeat call runs InitSDK again directly and throws if the loader has not started yet.
    /// </summary>
    public static void Init(){

        if (!isInitCalled) {
#if UNITY_EDITOR
            Debug.Log("----------- Editor");
            Welvevio.WelvevioComponentFactory.GetComponent<EditorWelvevioLoader>(true);
#elif UNITY_IPHONE
            Debug.Log("----------- iOS");
            Welvevio.WelvevioComponentFactory.GetComponent<IOSWelvevioLoader>(true);
#else
            Debug.Log("----------- Android");
            Welvevio.WelvevioComponentFactory.GetComponent<AndroidWelvevioLoader>(true);
#endif

            isInitCalled = true;

        }
        else {

            if(null != WelvevioImpl){
                OnDllLoaded();
            }
        }
    }
    
    private static void OnDllLoaded() {
        
        WelvevioImpl.InitSDK();
    }

    public static void Login(WelvevioDelegate callback, WelvevioDelegate fbLoginCallback, WelvevioDelegate googleLoginCallback){

        WelvevioImpl.Login(callback, fbLoginCallback, googleLoginCallback);
    }

    public static void Logout(){

        WelvevioImpl.Logout();
    }

    public static void AccountSettings(WelvevioDelegate callback, WelvevioDelegate fbLoginCallback, WelvevioDelegate googleLoginCallback){
      
        WelvevioImpl.AccountSettings(callback, fbLoginCallback, googleLoginCallback);
    }

    public static void CustomerService(string serverName){

        WelvevioImpl.CustomerService(serverName);
    }
    
    public static void WelvevioBilling(){

        WelvevioImpl.WelvevioBilling();
    }

    /// <summary>
    /// Callers do not pass testing. It is taken from settings: Testing true sends "1", false sends
    /// "0".
    /// </summary>
    public static void AddBillingLog(string itemID, string itemName, string price, string orderID, string createTime, string message, string serverId){
        
        WelvevioImpl.AddBillingLog(itemID, itemName, price, orderID, createTime, message, WelvevioSettings.Testing ? "1" : "0", serverId);
    }

    public static void FacebookUserInfo(string fbUserId, string fbAccessToken){

        WelvevioImpl.FacebookUserInfo(fbUserId, fbAccessToken);
    }

    public static void GoogleUserInfo(string googleUserId){

        WelvevioImpl.GoogleUserInfo(googleUserId);
    }

    public static void GetUserInfo(WelvevioDelegate callback){

        WelvevioImpl.GetUserInfo(callback);
    }
    
    public static void OpenWebView(string URL){

        WelvevioImpl.OpenWebView(URL);
    }
}
