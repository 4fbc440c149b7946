using ZenteDex.GameData;

namespace ZenteDex.Network
{
    /// <summary>
    /// The kinds of a game-feed post (GameFeed.type, RES_TIMELINE_WRITE_ARTICLE.GameFeedType). They
    /// share their numbers with Ref_GameFeed, the table of feed kinds; the two kinds that table
    /// does not list (tutorial, player background) follow its last value.
    /// </summary>
    public static class GFType
    {
        public const int GFT_LEVEL_UP = (int)Ref_GameFeed.LEVELUP;
        public const int GFT_STAGE_CLEAR = (int)Ref_GameFeed.ZONEOPEN;
        public const int GFT_ACTION_RPG_ITEM_FORGE = (int)Ref_GameFeed.UPGRADE;
        public const int GFT_ACTION_RPG_ITEM_CREATE = (int)Ref_GameFeed.CRAFT;
        public const int GFT_ACTION_RPG_ITEM_DYE = (int)Ref_GameFeed.DYE;
        public const int GFT_ACHIEVE = (int)Ref_GameFeed.ACHIEVEMENT;
        public const int GFT_MODE_10 = (int)Ref_GameFeed.FIELD;
        public const int GFT_SHARE_ARTICLE = (int)Ref_GameFeed.SHARE;
        public const int GFT_CHEST = (int)Ref_GameFeed.LUCKYBOX;
        public const int GFT_TUTORIAL = (int)Ref_GameFeed.Max + 1;
        public const int GFT_PLAYER_BACKGROUND = (int)Ref_GameFeed.Max + 2;
    }
}
