/*
 * Keeps one scene-wide manager that spawns pooled indicator widgets over target UI widgets and
 * removes them again. A spawn puts the indicators' own panel just above the target widget's parent
 * panel, copies its clipping, and records the indicator in a dictionary keyed by the target's
 * instance ID, so a target has at most one indicator. Each frame Update moves this panel onto the
 * target panel and despawns entries whose indicator is gone, whose target is null, or whose target
 * went inactive when that option is set. Any UI press despawns entries flagged DespawnByTouch.
 * Removing the last entry forgets the target panel, so the next spawn sets the panel up again.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

/// <summary>
/// Awake reads MyPanel from this object; the attribute makes Unity add a UIPanel so that lookup
/// finds one.
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class RsUIPanelIndicatorMgr : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy only while it still points to this object, so a newer
	/// instance is not wiped.
	/// </summary>
	private static RsUIPanelIndicatorMgr	m_instance = null;
	public static RsUIPanelIndicatorMgr	Get { get{ return m_instance; } }

	private UIPanel MyPanel = null;
	private UIPanel TargetPanel = null;

	/// <summary>
	/// Indicators are reused from this pool rather than destroyed; active ones sit under
	/// Indicator_Use and released ones under Indicator_UnUse.
	/// </summary>
	private RsUIPool IndicatorPool = new RsUIPool();
	public RsUIIndicator IndicatorDefault = null;
	/// <summary>
	/// Used instead of IndicatorDefault when the target panel is named Panel_Shop or
	/// Panel_Shop_NPC.
	/// </summary>
	public RsUIIndicator IndicatorDefault_Shop = null;
	//튜토리얼 인디케이터
	public RsUIIndicator Indicator_Touch = null;		//안누르고 계속 있는 화살표
	public RsUIIndicator Indicator_Hold = null;
	public RsUIIndicator Indicator_Arrow = null;
	
	/// <summary>
	/// Keyed by the target widget's instance ID; holds an entry for every indicator currently
	/// shown, and TargetPanel is reset when it empties.
	/// </summary>
	private Dictionary<int, RsUIIndicatorInfo> CurrentIndicatorDic = new Dictionary<int, RsUIIndicatorInfo>();

	private Vector3		   panelPos = new Vector3(0f, 0f, 0f);
	/// <summary>
	/// Scratch list shared by DespawnByOption and Update to collect IDs first, because removing
	/// entries while enumerating the dictionary would invalidate the enumerator.
	/// </summary>
	private List<int>	   removeList = new List<int>();



	//==============================
	//Init
	void Awake()
	{
		m_instance = this;
		MyPanel = gameObject.GetComponent<UIPanel>();

		IndicatorPool.UseAttachNode = RsUtil.FindChildOrMake(transform, "Indicator_Use", true);
		IndicatorPool.UnUseAttachNode = RsUtil.FindChildOrMake(transform, "Indicator_UnUse", true);
		// Released indicators are parked at RsUIPool.UnUsedItemWorldPos through this node.
		IndicatorPool.UnUseAttachNode.transform.position = RsUIPool.UnUsedItemWorldPos;

		if (MyPanel == null)
		{
		}
	}

	/// <summary>
	/// Subscribed only while enabled, so a disabled manager does not react to UI presses.
	/// </summary>
	public void OnEnable() {
		UICamera.onClickEvent += UI_OnClick;
		UICamera.onPressEvent += UI_OnPress;
	}

	public void OnDisable() {
		UICamera.onClickEvent -= UI_OnClick;
		UICamera.onPressEvent -= UI_OnPress;
	}

	public void UI_OnClick(GameObject obj) {
	}

	public void UI_OnPress(GameObject obj, bool pressed) {
		if (pressed) {
			// Any press down anywhere in the UI removes the indicators spawned with
			// DespawnByTouch.
			DespawnByOption(eRsIndicatorOption.DespawnByTouch);
		}
	}


	//==============================
	//Destroy
	public void OnDestroy()
	{
		if (m_instance == this)
		{
			m_instance = null;
		}
	}



	//==============================
	//Logic
	private void SetTargetPanel(UIPanel target, eRsIndicatorOption option)
	{
		if (TargetPanel != null && TargetPanel != target)
		{
			DespawnAll();
		}

		//-- 처음 셋팅
		if (TargetPanel != target)
		{
			TargetPanel = target;

			if (TargetPanel.clipCount > 1)
			{
			}

			// Flag test: passes when option contains the IgnorePanelClipping bit, whatever other
			// bits are set.
			if ((option & eRsIndicatorOption.IgnorePanelClipping) == eRsIndicatorOption.IgnorePanelClipping)
			{
				MyPanel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
			}
			else
			{
				MyPanel.clipping = TargetPanel.clipping;
			}
			
			MyPanel.depth = TargetPanel.depth + 1;

			//패널의 Clipping이 켜져있어도 UI의 Scale에 따라서 회전시, WidgetTool의클릭 판정이 지속되는 문제.
			//UILocalWorldTransform.cs에서 ApplyReal()에서 문제가 있다고 판단되어, 애초에 Scale은 그대로 두고, Position만 움직이는 방식으로 변경.
			if (TargetPanel.hasClipping)
			{
				MyPanel.anchorOffset = TargetPanel.anchorOffset;
				MyPanel.softBorderPadding = TargetPanel.softBorderPadding;
				MyPanel.baseClipRegion = TargetPanel.baseClipRegion;
				MyPanel.clipSoftness = TargetPanel.clipSoftness;
				MyPanel.clipOffset = TargetPanel.clipOffset;
				MyPanel.clipTexture = TargetPanel.clipTexture;
				
				MyPanel.updateAnchors = UIRect.AnchorUpdate.OnUpdate; 
				// Zero offsets on all four sides make this panel's rect match the target panel's;
				// UpdateAnchors applies that at once instead of on the next update.
				MyPanel.SetAnchor(TargetPanel.gameObject, 0, 0, 0, 0); 
				MyPanel.UpdateAnchors();
			}
		}
	}

	/// <summary>
	/// Removes any indicator already on this widget, then, only when option is non-zero, takes a
	/// pooled copy of the default or shop prefab, registers it under the widget's instance ID,
	/// binds it to the widget and starts a looping tween. Returns null when the widget or default
	/// prefab is missing or option is zero.
	/// </summary>
	public RsUIIndicator SpawnIndicator(UIWidget targetWidget, eRsIndicatorOption option)
	{
		if (targetWidget == null || IndicatorDefault == null)
		{
			return null;
		}

		DeSpawnIndicator(targetWidget);

		if (option != 0)
		{
			// GetComponentInParent also checks the widget's own object, so the nearest UIPanel at
			// or above the widget becomes the target.
			SetTargetPanel(targetWidget.GetComponentInParent<UIPanel>(), option);
			
			GameObject prefab = null;
			if (TargetPanel != null )
			{
				if ( TargetPanel.name.Equals("Panel_Shop") || TargetPanel.name.Equals("Panel_Shop_NPC")  )
				{
					prefab = IndicatorDefault_Shop.gameObject;
				}
				else
				{
					prefab = IndicatorDefault.gameObject;
				}
			}
			else
			{
				prefab = IndicatorDefault.gameObject;
			}
			
			// Unlike the tutorial overload, no kind is passed here; release later uses
			// indicator.indicatorKind.
			RsUIIndicator indicator = IndicatorPool.UseItem<RsUIIndicator>(prefab, Vector3.zero);
			
			if (indicator != null)
			{
				// Add throws on a duplicate key; the DeSpawnIndicator call above has already
				// removed any entry for this widget.
				CurrentIndicatorDic.Add(targetWidget.GetInstanceID(), new RsUIIndicatorInfo(targetWidget.GetInstanceID(), indicator, option));
			}
			
			indicator.Init(targetWidget);
			
			indicator.SetTweenSelfAnimation(RsUITweenAnimPlayer.eTweenSelfState.Loop);

			return indicator;
		}

		return null;
	}

	/// <summary>
	/// Picks the tutorial indicator from ArrowType (TAP, HOLD, ARROW or UI_DEFAULT; any other type
	/// returns null) and clears every current indicator first, so only this one is shown. The copy
	/// is pooled per arrow type, mirrored for RIGHT, rotated by ArrowAngle and animated with the
	/// given AniState.
	/// </summary>
	public RsUIIndicator SpawnIndicator(UIWidget targetWidget, eRsIndicatorOption option, TIndicatorOption tutoOption)
	{
		if ( tutoOption == null)
		{
			return null;
		}

		RsUIIndicator	indi = null;
		switch ( tutoOption.ArrowType ) {
			case TArrowType.TAP:  indi = Indicator_Touch;	break;
			case TArrowType.HOLD: indi = Indicator_Hold;	break;
			case TArrowType.ARROW:indi = Indicator_Arrow;	break;

			case TArrowType.UI_DEFAULT:
								  indi = IndicatorDefault; break;
		}
		if (targetWidget == null || indi == null)
		{
			return null;
		}
		
		DespawnAll();

		if (option != 0)
		{
			SetTargetPanel(targetWidget.GetComponentInParent<UIPanel>(), option);
			
			Vector3			pos = Vector3.zero;
			if (tutoOption.ArrowOffset != Vector2.zero) 
			{
				pos.x += tutoOption.ArrowOffset.x;
				pos.y += tutoOption.ArrowOffset.y;
			}
			
			// The arrow type is passed as the pool kind and stored in indicatorKind, so
			// DeSpawnIndicator and DespawnAll release it under that same kind.
			RsUIIndicator	indicator = IndicatorPool.UseItem<RsUIIndicator>(indi.gameObject, Vector3.zero, (int)tutoOption.ArrowType);			
			indicator.indicatorKind = (int)tutoOption.ArrowType;

			Vector3 scale = indicator.transform.localScale;
			// RIGHT gives scale.x = -1, mirroring the arrow; any other direction gives 1, whatever
			// the prefab had. Y and z keep the current scale.
			scale.x = tutoOption.Arrowdirection == TArrowDirection.RIGHT ? scale.x =-1f : scale.x = 1f;
			indicator.transform.localScale = scale;

			indicator.SetRotation( Quaternion.Euler(0f, 0f, tutoOption.ArrowAngle)) ;
			
			if (indicator != null)
			{
				CurrentIndicatorDic.Add(targetWidget.GetInstanceID(), new RsUIIndicatorInfo(targetWidget.GetInstanceID(), indicator, option));
			}
			
			indicator.Init(targetWidget);
			indicator.SetTweenSelfAnimation( tutoOption.AniState );		

			return indicator;
		}
		
		return null;
	}
	
	/// <summary>
	/// Waits half a second of scaled game time before binding the indicator to its target.
	/// </summary>
	IEnumerator Init_Indicator(RsUIIndicator indi, UIWidget target)
	{
		yield return new WaitForSeconds(0.5f); 
		indi.Init(target); 	
	}

	/// <summary>
	/// Returns false for a null widget, and also whenever IndicatorDefault is unset, even if an
	/// entry exists.
	/// </summary>
	public bool DeSpawnIndicator(UIWidget targetWidget)
	{
		if (targetWidget == null || IndicatorDefault == null)
		{
			return false;
		}

		return DeSpawnIndicator(targetWidget.GetInstanceID());
	}

	/// <summary>
	/// Clears the indicator, returns it to the pool and drops the entry; false when the ID has no
	/// entry. Removing the last entry forgets TargetPanel so the next spawn reapplies panel
	/// settings.
	/// </summary>
	public bool DeSpawnIndicator(int id)
	{
		RsUIIndicatorInfo info;
		// TryGetValue leaves info null for a missing key, which the check below relies on.
		CurrentIndicatorDic.TryGetValue(id, out info);
		if (info != null)
		{
			if (info.mIndicator != null)
			{
				info.mIndicator.Clear();
				IndicatorPool.UnUseItem<RsUIIndicator>(info.mIndicator, info.mIndicator.indicatorKind);
			}

			CurrentIndicatorDic.Remove(id);

			if (CurrentIndicatorDic.Count <= 0)
			{
				TargetPanel = null;
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// Removes every entry whose option contains all bits of the given option, plus any entry whose
	/// indicator is already null. Example: an entry spawned with DespawnByTouch and
	/// IgnorePanelClipping matches DespawnByTouch; with option 0 every entry matches.
	/// </summary>
	public void DespawnByOption(eRsIndicatorOption option)
	{
		removeList.Clear();

		//이터레이터를 돌면서 지우는건 애매하다.
		//기존 ArrayList가 수정되었다는 애러가 난다.
		//removeList를 만들어서 삭제하는 방식으로 간다.
		IDictionaryEnumerator it = CurrentIndicatorDic.GetEnumerator();
		while (it.MoveNext())
		{
			RsUIIndicatorInfo info = (it.Value as RsUIIndicatorInfo);
			if (info != null)
			{
				if (info.mIndicator == null)
				{
					removeList.Add(info.mInstanceID);
				}
				else
				{
					if ((info.mOption & option) == option)
					{
						removeList.Add(info.mInstanceID);
					}
				}
			}
		}

		if (removeList.Count > 0)
		{
			for (int i = 0; i < removeList.Count; i++)
			{
				int id = removeList[i];
				DeSpawnIndicator(id);
			}
		}
	}

	/// <summary>
	/// Returns every indicator to the pool, then clears the dictionary in one step after the loop
	/// so the enumeration is not invalidated.
	/// </summary>
	public void DespawnAll()
	{
		//삭제
		IDictionaryEnumerator it = CurrentIndicatorDic.GetEnumerator();
		while (it.MoveNext())
		{
			RsUIIndicatorInfo info = (it.Value as RsUIIndicatorInfo);
			if (info != null && info.mIndicator != null)
			{
				info.mIndicator.Clear();
				IndicatorPool.UnUseItem<RsUIIndicator>(info.mIndicator, info.mIndicator.indicatorKind );

			}
		}
		
		CurrentIndicatorDic.Clear();

		TargetPanel = null;
	}

	/// <summary>
	/// First keeps this panel over the target panel, copying its world position; with clipping this
	/// happens only while the target is not anchored, and the clip offset and region are refreshed
	/// too. Then it despawns entries whose indicator is null, whose target became null, or whose
	/// target is inactive when DespawnByTargetInActive is set.
	/// </summary>
	public void Update()
	{
		//==================
		//Panel Update
		if (TargetPanel != null)
		{
			//Scale이 변경 될수도 있기 때문에 월드 위치만 맞게 조정한다.
			if (TargetPanel.hasClipping)
			{
				//애니메이션중엔 OnUpdate를 따라감
				if (TargetPanel.isAnchored == false)
				{
					panelPos = TargetPanel.transform.position;
					// Only x and y follow the target; z keeps this panel's own value.
					panelPos.z = MyPanel.transform.position.z;
					MyPanel.transform.position = panelPos;
				
					//이 두개는 패널의 정보를 다시 갱신해줘야 함.
					MyPanel.clipOffset = TargetPanel.clipOffset;
					MyPanel.baseClipRegion = TargetPanel.baseClipRegion;
				}
			}
			else
			{
				panelPos = TargetPanel.transform.position;
				panelPos.z = MyPanel.transform.position.z;
				MyPanel.transform.position = panelPos;
			}
		}

		//==================
		//Indicator Update
		removeList.Clear();

		//이터레이터를 돌면서 지우는건 애매하다.
		//기존 ArrayList가 수정되었다는 애러가 난다.
		//removeList를 만들어서 삭제하는 방식으로 간다.
		IDictionaryEnumerator it = CurrentIndicatorDic.GetEnumerator();
		while (it.MoveNext())
		{
			RsUIIndicatorInfo info = (it.Value as RsUIIndicatorInfo);
			if (info != null)
			{
				if (info.mIndicator == null)
				{
					removeList.Add(info.mInstanceID);
				}
				else
				{
					if ((info.mIndicator.IsTargetActive == false) && (info.mOption & eRsIndicatorOption.DespawnByTargetInActive) == eRsIndicatorOption.DespawnByTargetInActive)
					{
						removeList.Add(info.mInstanceID);
					}
					else if(info.mIndicator.IsTargetNull)
					{
						removeList.Add(info.mInstanceID);
					}
				}
			}
		}

		if (removeList.Count > 0)
		{
			for (int i = 0; i < removeList.Count; i++)
			{
				int id = removeList[i];
				DeSpawnIndicator(id);
			}
		}
	}
}
/// <summary>
/// Pairs a target widget's instance ID with its spawned indicator and spawn options; the ID is also
/// the dictionary key used for removal.
/// </summary>
public class RsUIIndicatorInfo
{
	public int					mInstanceID = -1;		//타겟 인스턴스 아이디
	public RsUIIndicator		mIndicator;				//인디케이터 컨트롤
	public eRsIndicatorOption	mOption;				//옵션

	public RsUIIndicatorInfo(int id, RsUIIndicator indicator, eRsIndicatorOption option)
	{
		mInstanceID = id;
		mIndicator = indicator;
		mOption = option;
	}
}
