// The game server's stand-in: promotions and the pictures they show. A promotion (a sale of the
// watering can) comes with the login; ad pictures come with loading/getImages when the server is
// started with --ad NAME; every picture below /images/ is served as a blank PNG.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using WebSocketSharp.Server;

namespace GameServerStandIn
{
    public sealed partial class GameServer
    {
        public const string ImagePath = "/images/";

        /// <summary>The ad pictures listed at loading (names below /images/); none unless given.</summary>
        public List<string> AdImages { get; } = new List<string>();

        public string ImageUrl(string name)
        {
            return "http://127.0.0.1:" + Port + ImagePath + name;
        }

        /// <summary>A 1x1 transparent PNG.</summary>
        static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        bool ServeImage(HttpRequestEventArgs e)
        {
            if (!e.Request.Url.AbsolutePath.StartsWith(ImagePath, StringComparison.Ordinal))
            {
                return false;
            }
            e.Response.StatusCode = Success;
            e.Response.ContentType = "image/png";
            e.Response.ContentLength64 = BlankPng.Length;
            e.Response.OutputStream.Write(BlankPng, 0, BlankPng.Length);
            e.Response.Close();
            return true;
        }
    }

    public sealed partial class GameRoutes
    {
        const int PromotionId = 21401;

        /// <summary>The loading screen's data: the ad pictures the server was given and where the banned words are served.</summary>
        [Route("loading/getImages")]
        JsonObject GetLoadingImages(PlayerRecord record, JsonObject body)
        {
            JsonArray ads = new JsonArray();
            for (int i = 0; i < _server.AdImages.Count; i++)
            {
                ads.Add(new JsonObject { ["id"] = 21901 + i, ["imageUrl"] = _server.ImageUrl(_server.AdImages[i]), ["orderNum"] = i + 1, ["isShow"] = true });
            }
            return new JsonObject
            {
                ["loadingImages"] = new JsonArray(), ["loadingArticles"] = new JsonArray(), ["inducingImages"] = ads,
                ["bannedWordUrl"] = _server.FilesUrl + GameServer.BannedWordFile, ["luckyBoxGuideUrl"] = string.Empty, ["isTestData"] = false,
            };
        }

        /// <summary>The promotions on offer: a sale of the watering can, bought for gold in the shop's way.</summary>
        JsonArray Promotions()
        {
            return new JsonArray(new JsonObject
            {
                ["id"] = PromotionId, ["imageUrl"] = _server.ImageUrl("promotion_21401.png"), ["bannerUrl"] = _server.ImageUrl("banner_21401.png"),
                ["linkUrl"] = string.Empty, ["viewPoint"] = 3, ["purchaseType"] = 1, ["productItemId"] = 21202, ["criteriaRate"] = 0,
                ["endTime"] = 0, ["orderNum"] = 1, ["buyCount"] = 0, ["maxBuyCount"] = 0,
            });
        }

        [LoginPart]
        void PromotionLogin(PlayerRecord record, JsonObject login, List<KeyValuePair<string, JsonObject>> pushes)
        {
            login["userPopupPromotions"] = Promotions();
        }
    }
}
