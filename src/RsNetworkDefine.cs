/// <summary>
/// Where a Valrinor packet is sent. A packet's Url is already a full session uri
/// ("myhome_game://v1/shop/buy/goods2"); an older relative path ("shop/getsetgoods") is put under
/// the game service "myhome_game://v1/".
/// </summary>
public static class RsNetworkDefine
{
    public const string GameServiceUri = "myhome_game://v1/";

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
