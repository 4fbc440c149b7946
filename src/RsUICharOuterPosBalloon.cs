/*
 * Drives a balloon pinned to a screen edge that points toward an off-screen character, NPC or
 * square user. SetRotation places it on the chosen edge and turns it toward the target. The icon
 * group turns the opposite way, so its content stays level. SetProfileIcon and SetProfileIcon_NPC
 * store their input and set the background colour and icon. SetActive re-applies the stored input
 * each time the balloon is shown. Clicking focuses the camera on the target unless the tutorial
 * has started.
 */
using UnityEngine;
using ZenteDex.GameData;

public class RsUICharOuterPosBalloon : MonoBehaviour
{
	OuterSide outerSide;
	
	public RsObjectHandler targetHandler;
	
	public GameObject IconGroup;
	public UISprite IconNguiSprite;
	public UI2DSprite IconProfileSprite;
	public RsUIUrlImageLoader PhotoImageLoader;
	public UISprite Sprite_BG;
	
	public Color Color_Character;
	public Color Color_NPC;
	public Color Color_SquareUser;
	
	private int currentNpcId;
	private string currentUrl = string.Empty;

	void Awake()
    {

    }
	
	public void OnClickItem()
	{
		if (Constants.IsStartTutorial == false)
		{
			CameraCtrl.instance.FocusTarget(targetHandler.gameObject);
		}
	}

	/// <summary>
	/// The photo is only applied for the Valrinor network kind; on other kinds, the colour and icons
	/// keep their previous state.
	/// </summary>
	public void SetProfileIcon(string url, RsObjectHandler.eDisplay DisplayType)
	{
		// An early return here also leaves currentUrl unchanged, so SetActive later reapplies the
		// older URL.
		if (RsNetwork.Kind != eRsNetworkKind.Valrinor) return;

		currentUrl = url;

		if (DisplayType == RsObjectHandler.eDisplay.SquareChar)
		{
			Sprite_BG.color = Color_SquareUser;
		}
		else
		{
			Sprite_BG.color = Color_Character;
		}

		IconNguiSprite.gameObject.SetActive(false);
		IconProfileSprite.gameObject.SetActive(false);

		if (string.IsNullOrEmpty(url) == false)
		{
			PhotoImageLoader.gameObject.SetActive(true);

			// URLs starting with "http" use the longer SetProfileImage overload; other non-empty
			// values use the short one.
			if (url.StartsWith("http"))
			{
				RsUtil.SetProfileImage(url, PhotoImageLoader, null, true, false);
			}
			else
			{
				RsUtil.SetProfileImage(url, PhotoImageLoader);
			}
		}
		else
		{
			PhotoImageLoader.gameObject.SetActive(false);
		}
	}
	
	public void SetProfileIcon_NPC(int npcId)
	{
		currentNpcId = npcId;
		
		Sprite_BG.color = Color_NPC;
		
		IconNguiSprite.gameObject.SetActive(true);
		IconProfileSprite.gameObject.SetActive(false);
		PhotoImageLoader.gameObject.SetActive(false);

		DBC_NpcData npcData = DBC_NpcData.GetData(npcId);
		if (npcData != null && string.IsNullOrEmpty(npcData.NpcIcon) == false)
		{
			RsUtil.SetActive(IconNguiSprite, true);
			RsUIAtlasManager.Get.SetSpriteInfo(IconNguiSprite, npcData.AtlasType, npcData.NpcIcon.ToString());
		}
	}
	
	public void SetRotation(Vector3 target, OuterSide side)
	{
		outerSide = side;
		
		Vector3 myPos = transform.position;
		
		Vector3 targetVPos = Camera.main.WorldToViewportPoint(target);
		
		float ZRotate = 0;
		
		switch (side)
		{
		case OuterSide.TOP:
			ZRotate = 0;
			// The target's viewport x is kept and the balloon sits at viewport height 0.93 near
			// the top edge. CalcWorldToNgui converts the world point into UI space.
			transform.position = RsUtil.CalcWorldToNgui(Camera.main.ViewportToWorldPoint(new Vector3(targetVPos.x, 0.93f, myPos.z)));
			break;
		case OuterSide.BOTTOM:
			ZRotate = 180;
			transform.position = RsUtil.CalcWorldToNgui(Camera.main.ViewportToWorldPoint(new Vector3(targetVPos.x, 0f, myPos.z)));
			break;
		case OuterSide.LEFT:
			ZRotate = -90;
			
			float posY_LEFT = targetVPos.y;
			// A target far above or below the screen, beyond 1.1 or -0.1 in viewport y, is clamped
			// to a corner with a diagonal angle. For example, a target at y 1.3 on the left gives
			// y 0.93 and a turn of -45.
			if (targetVPos.y > 1.1f)
			{
				posY_LEFT = 0.93f;
				ZRotate = -45;
			}
			else if (targetVPos.y < -0.1f)
			{
				posY_LEFT = 0f;
				ZRotate = -135;
			}
			
			transform.position = RsUtil.CalcWorldToNgui(Camera.main.ViewportToWorldPoint(new Vector3(0f, posY_LEFT, myPos.z)));
			break;
		case OuterSide.RIGHT:
			ZRotate = 90;
			
			float posY_RIGHT = targetVPos.y;
			if (targetVPos.y > 1.1f)
			{
				posY_RIGHT = 0.93f;
				ZRotate = 45;
			}
			else if (targetVPos.y < -0.1f)
			{
				posY_RIGHT = 0f;
				ZRotate = 135;
			}

            transform.position = RsUtil.CalcWorldToNgui(Camera.main.ViewportToWorldPoint(new Vector3(1, posY_RIGHT, myPos.z)));
			break;
		}
		
		// The root takes -ZRotate and the icon group takes +ZRotate locally, so the two cancel and
		// the icon stays upright while the frame points outward.
		transform.localRotation = Quaternion.Euler(0, 0, -ZRotate);
		IconGroup.transform.localRotation = Quaternion.Euler(0, 0, ZRotate);
	}
	
	public void SetActive(bool flag)
	{
		if (gameObject.activeSelf != flag)
		{
			gameObject.SetActive(flag);
		}

		if (flag)
		{
			// NPCs reuse currentNpcId; every other display type reuses currentUrl with the
			// handler's current display type.
			if (targetHandler.DisplayType == RsObjectHandler.eDisplay.Npc)
			{
				SetProfileIcon_NPC(currentNpcId);
			}
			else
			{
				SetProfileIcon(currentUrl, targetHandler.DisplayType);
			}
		}
	}
	
	public float ContAngle(Vector3 fwd, Vector3 targetDir)
	{
		// Vector3.Angle gives 0 to 180 degrees. When AngleDir is -1, this becomes 360 minus the
		// angle, giving a 0 to 360 range. For example, forward (0,0,1) and target (-1,0,0) give
		// 90, then 270.
		float angle = Vector3.Angle(fwd, targetDir);
		
		if(AngleDir(fwd, targetDir, Vector3.up) == -1)
		{
			angle = 360.0f - angle;
			// A near-zero angle on the negative side would give almost 360; this wraps it back
			// near 0.
			if(angle > 359.9999f)
			{
				angle -= 360.0f;
			}
			
			return angle;
		}
		
		return angle;
	}
	
	public int AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
	{
		// The cross product's component along up tells which side targetDir lies on. Positive
		// gives 1, negative gives -1, and parallel gives 0.
		Vector3 perp = Vector3.Cross(fwd, targetDir);
		float dir = Vector3.Dot(perp, up);
		
		if (dir > 0.0)
		{
			return 1;
		}
		else if (dir < 0.0)
		{
			return -1;
		}
		else
		{
			return 0;
		}
	}
	
	public float AngleBetween(Vector2 vector1, Vector2 vector2)
	{
		// The 2D cross product and dot product fed to Atan2 give a signed angle in degrees. For
		// example, (1,0) to (0,1) gives 90.
		float sin = vector1.x * vector2.y - vector2.x * vector1.y;
		float cos = vector1.x * vector2.x + vector1.y * vector2.y;
		return Mathf.Atan2(sin, cos) * (180 / Mathf.PI);
	}
}
