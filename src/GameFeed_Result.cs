/*
 * Plain data holders with public fields and no behavior, each describing one kind of feed payload.
 * The kinds are dye color ids, avatar settings with per-slot equipment, food, request and market
 * item entries, luck box goods ids, and box rewards. Nothing here validates or links the values.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex.Network;

public class GameFeed_DyeColor
{
    public int SkinColorAId;
    public int SkinColorBId;
    public int ColorId;
}

public class GameFeed_Avatar
{
    public int CI;
    public int EC;
    public int HS;
    public int HC;
    public int CS;
    public int BC;
    public int FS;
    /// <summary>
    /// Created empty so equipment can be added per slot without a null check; each eEquip key holds
    /// at most one entry.
    /// </summary>
    public Dictionary<RsDBChar.eEquip, GameFeed_Equip> Equips = new Dictionary<RsDBChar.eEquip, GameFeed_Equip>();
}

public class GameFeed_Equip
{
    public int ID;
    public int CA;
    public int CB;
}

public class GameFeed_Food
{
    public int ItemID;
}

public class GameFeed_Request
{
    public int ItemID;
    public int ItemPrictValue;
    public int ItemCount;
}

public class GameFeed_Market
{
    public int ItemID;
    public int ItemPrictValue;
    public int ItemCount;
    public int SkinColorAId;
    public int SkinColorBId;
}

public class GameFeed_LuckBox
{
    public List<int> LBGoodsIDs;
}

public class GameFeed_Box
{
    public List<Reward> GivenRewards;
}
