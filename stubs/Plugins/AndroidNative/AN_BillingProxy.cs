// Stand-in for the Android Native plugin's Google Play billing bridge (AN_BillingProxy and the
// purchase/product templates). There is no store here: every request answers, through the
// "AndroidInAppPurchaseManager" object's callback messages as the native side does, that billing
// is unavailable, so nothing is ever paid.
using UnityEngine;

public static class AN_BillingProxy
{
    private const string ListenerName = "AndroidInAppPurchaseManager";
    private const string Unavailable = "3|Billing service unavailable";

    private static void Answer(string method, string data)
    {
        GameObject listener = GameObject.Find(ListenerName);
        if (listener != null)
        {
            listener.SendMessage(method, data, SendMessageOptions.DontRequireReceiver);
        }
    }

    public static void Connect(string ids, string base64EncodedPublicKey)
    {
        Answer("OnBillingSetupFinishedCallback", Unavailable);
    }

    public static void RetrieveProducDetails()
    {
        Answer("OnQueryInventoryFinishedCallBack", Unavailable);
    }

    public static void Purchase(string sku, string developerPayload)
    {
        Answer("OnPurchaseFinishedCallback", Unavailable);
    }

    public static void Consume(string sku)
    {
        Answer("OnConsumeFinishedCallBack", "8|Item not owned");
    }
}

public class GooglePurchaseTemplate
{
    public string SKU = string.Empty;
    public string packageName = string.Empty;
    public string developerPayload = string.Empty;
    public string orderId = string.Empty;
    public string token = string.Empty;
    public string signature = string.Empty;
    public long time;
    public string originalJson = string.Empty;
    public GooglePurchaseState state;

    public void SetState(string code)
    {
        int value;
        if (int.TryParse(code, out value)) state = (GooglePurchaseState)value;
    }
}

public class GoogleProductTemplate
{
    public string SKU = string.Empty;
    public string LocalizedPrice = string.Empty;
    public string Title = string.Empty;
    public string Description = string.Empty;
    public long PriceAmountMicros;
    public string PriceCurrencyCode = string.Empty;
    public string OriginalJson = string.Empty;
}
