/*
 * Holds data for players in a channel. ChannelPlayerInfo can be built from three server shapes.
 * Each constructor reads the properties entry keyed by the player's own playerId, converts it to a
 * string and deserializes it into Square_PlayerData. The other fields are filled from the server
 * data or left for callers to set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameContext;

public class Square_PlayerData
{
    public GameFeed_Avatar avatar;
    public int level;
    public string title;
	public string ProfileUrl;
    public List<int> PerfumeItems = new List<int>();
    public UserSimplePetInfo petInfo = new UserSimplePetInfo();
}


public class MovePathData
{
    public DateTime StartDateTime;
    public Vector2 targetPostion;
    /// <summary>
    /// Keyed by an int, each entry holding an int list; this is kept apart from the pet paths.
    /// </summary>
    public Dictionary<int, List<int>> MovePaths = new Dictionary<int, List<int>>();
    public Dictionary<int, List<int>> MovePetPaths = new Dictionary<int, List<int>>();
}

public class ChannelPlayerInfo
{
    public RsObjectHandler ObjectHandler;
    public bool bMyChar;
    public bool bFriend;
    public long lastmessageId;
    public PlayerInfo _PlayerInfo;
    public PlayerLocation _PlayerLocation;
    public Square_PlayerData SquarePlayerData;
    public Dictionary<int, List<int>> MovePaths = new Dictionary<int, List<int>>();
    public ChannelPlayerInfo(PlayerInfo pi, PlayerLocation pl)
    {
        ObjectHandler = null;
        _PlayerInfo = pi;
        _PlayerLocation = pl;
        object playerdata;
        // If the key is missing, TryGetValue leaves playerdata null, and Convert.ToString then
        // passes an empty string to ToObject.
        pi.properties.TryGetValue(pi.playerId, out playerdata);
        SquarePlayerData = RsNetFunction.ToObject<Square_PlayerData>(Convert.ToString(playerdata));
    }

    /// <summary>
    /// Copies fields one by one into new PlayerInfo and PlayerLocation objects. This constructor is
    /// the only one that sets bFriend; the others leave it false.
    /// </summary>
    public ChannelPlayerInfo(PlayerInfo2 pi, Location2 pl)
    {
        ObjectHandler = null;
        _PlayerInfo = new PlayerInfo();
        _PlayerLocation = new PlayerLocation();
        _PlayerInfo.nickname = pi.nickname;
        _PlayerInfo.properties = pi.properties;
        _PlayerInfo.joinTime = pi.joinTime;
        _PlayerInfo.playerId = pi.playerId;
        _PlayerInfo.channelId = pi.channelId;
        _PlayerLocation.locationX = pl.locationX;
        _PlayerLocation.locationY = pl.locationY;
        _PlayerLocation.path = pl.path;
        object playerdata;
        pi.properties.TryGetValue(pi.playerId, out playerdata);
        SquarePlayerData = RsNetFunction.ToObject<Square_PlayerData>(Convert.ToString(playerdata));
        bFriend = CDFriend.Get.IsValrinorFriend(_PlayerInfo.playerId);
    }
    /// <summary>
    /// The argument itself becomes _PlayerInfo, and only its coordinates are copied into a new
    /// location, so the path stays unset.
    /// </summary>
    public ChannelPlayerInfo(PlayerInfoWithLocation p)
    {
        bMyChar = false;
        ObjectHandler = null;
        _PlayerInfo = p;
        _PlayerLocation = new PlayerLocation();
        _PlayerLocation.locationX = p.locationX;
        _PlayerLocation.locationY = p.locationY;
        object playerdata;
        p.properties.TryGetValue(p.playerId, out playerdata);
        SquarePlayerData = RsNetFunction.ToObject<Square_PlayerData>(Convert.ToString(playerdata));
    }

    public void OnCharClick()
    {
        // Queues a profile request for this player through RsTask.
        RsTask.Get.Request(RsRequest._GetUserProfile(_PlayerInfo.playerId), false, null, 100);
    }

    public void OnBallonDialogClick()
    {
        // Acts only in the Square field with the chat list open, scrolling it to lastmessageId.
        if (ObjectManager.instance.CurFieldType == FieldType.Square)
            if (RsUIMode.WindowSquareChatlist.IsShowWindow)
                RsUIMode.WindowSquareChatlist.FocusLayoutRect(lastmessageId);
    }
}
