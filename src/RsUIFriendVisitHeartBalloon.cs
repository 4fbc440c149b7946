using UnityEngine;
using ZenteDex.GameStruct;
using ZenteDex.GameData;

public class RsUIFriendVisitHeartBalloon : RsUIFieldBalloon
{	
	public RsUIFriendVisitHeartBalloon()
	{
	}
}
