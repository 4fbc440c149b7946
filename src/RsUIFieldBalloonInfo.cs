/*
 * Holds one field balloon's placement data, icon kind, key and callbacks, and forwards sprite
 * depth and z-position calls to the attached RsUIFieldBalloon, doing nothing when none is
 * attached.
 */
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameContext;
using ZenteDex.GameData;

public class RsUIFieldBalloonInfo
{
	public int SrcLayer;
	public Vector3 SrcWorldPos = new Vector3(0f,0f,0f);
	public Ref_BalloonIconType Kind = Ref_BalloonIconType.Max;
	public Rect WorldRect = new Rect(0f,0f,0f,0f);
	public long UniqueKey;
	public RsUIFieldBalloon Balloon;
	public RsUIFieldBalloon._OnClick OnClick;
	public RsUIFieldBalloon._OnTweenEnableComplete OnTweenEnabled;
	public RsUIFieldBalloon._OnTweenDisableComplete OnTweenDisabled;
	public bool IsRemoveFlag = false;
	public bool IsEffectOn = false;

	/// <summary>
	/// depth is passed by ref so the balloon can update it and the caller sees the result; it stays
	/// unchanged when Balloon is null.
	/// </summary>
	public void SetSpriteDepth(string sortinglayerName, ref int depth) {
		if (Balloon != null) {
			Balloon.SetSpriteDepth(sortinglayerName, ref depth);
		}
	}

	public void SetSpriteZPos(string sortinglayerName, int depth, ref Vector3 zPos) {
		if (Balloon != null) {
			Balloon.SetSpriteZPos(sortinglayerName, depth, ref zPos);
		}
	}
}
