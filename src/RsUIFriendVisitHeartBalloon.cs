/*
 * Field balloon type that adds no behaviour beyond its base class.
 */
using UnityEngine;
using ZenteDex.GameData;

public class RsUIFriendVisitHeartBalloon : RsUIFieldBalloon
{	
	public RsUIFriendVisitHeartBalloon()
	{
	}
}
