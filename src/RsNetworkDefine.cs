/// <summary>
/// Where a Valrinor packet is sent. A packet's Url is already a full session uri
/// ("myhome_game://v1/shop/buy/goods2"); an older relative path ("shop/getsetgoods") is put under
/// the game service "myhome_game://v1/".
/// </summary>
public static class RsNetworkDefine
{
    public const string GameServiceUri = "myhome_game://v1/";

    /// <summary>
    /// The name of the server the game talks to, for logs: the SDK's server zone, or the session
    /// server's host when no zone is set.
    /// </summary>
    public static string ServerName
    {
        get
        {
            Valrinor.SDK.NZConfiguration configuration = Valrinor.Internal.NZCore.instance.configuration;
            if (!string.IsNullOrEmpty(configuration.serverZone))
            {
                return configuration.serverZone;
            }
            System.Uri sessionUri;
            if (System.Uri.TryCreate(configuration.sessionUrl, System.UriKind.Absolute, out sessionUri))
            {
                return sessionUri.Host;
            }
            return string.Empty;
        }
    }

    public static string GetURI(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return url;
        }
        if (url.Contains("://"))
        {
            return url;
        }
        return GameServiceUri + url.TrimStart('/');
    }
}
