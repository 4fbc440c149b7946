/*
 * Field balloon type that adds no behaviour beyond its base class.
 */
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using System.Security.Cryptography;

public class RsUIShortCutBalloon : RsUIFieldBalloon
{
	public RsUIShortCutBalloon()
	{
	}

}
