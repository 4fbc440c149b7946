/*
 * Tutorial step that either shows a pointing arrow or indicator, or removes them. When ShowArrow
 * is set, it branches on the target type. Field coordinates and placed objects get a world-space
 * arrow from the tutorial manager. Named buttons, shop items, crafting slots, farming slots and
 * icon buttons get a UI indicator instead. The UI branches enable the target button and disable
 * other buttons outside the UI_Common layer, recording those in the manager's disabledButtons
 * list. Targets are then published through static Constants fields, and the removal path clears
 * the arrows, the indicators and those fields.
 */
using System;
using ZenteDex;
using UnityEngine;
using System.Collections;
using ZenteDex.GameData;
using System.Collections.Generic;

[Serializable]
[RsTaskTitleAttribute("화살표 표시,해제")]
public class RsTask_TutorialStep_Arrow : RsTask_TutorialStep
{
	public bool ShowArrow = true;
	public bool RemoveAll = false;

	public TArrowType ArrowType = TArrowType.TAP;
	public TArrowTargetType ArrowTargetType = TArrowTargetType.FIELD_COORD;
	public TArrowDirection Arrowdirection = TArrowDirection.LEFT;
	public float ArrowAngle = 0;

	public int ArrowOffset_X = 0;
	public int ArrowOffset_Y = 0;
	public RsUITweenAnimPlayer.eTweenSelfState AniState = RsUITweenAnimPlayer.eTweenSelfState.Loop;

	public int ArrowTargetTile_X = 0;
	public int ArrowTargetTile_Y = 0;

	public int ArrowTargetObj = 0;

	public string ArrowTargetUI = string.Empty;
	public int ArrowTargetId = 0;

	/// <summary>
	/// Set by SpawnArrow in the field branches and reset to null only by the removal path.
	/// </summary>
	private RsTutorialArrowCtrl ArrowObject;

	public string ArrowName = string.Empty;
	public string RemoveTargetName = string.Empty;

	public bool ShowFlatTile = false;
	public int FlatTileSize_X = 0;
	public int FlatTileSize_Y = 0;

	public int SelectIndex = 0;

	public Ref_CraftType CraftType = Ref_CraftType.Max;
	public Type_FarmType FarmType = Type_FarmType.Max;

	/// <summary>
	/// Passed to the shop, crafting and farming focus calls.
	/// </summary>
	eRsIndicatorOption despawnOption = eRsIndicatorOption.IgnorePanelClipping;
	/// <summary>
	/// Seconds to wait before a UI indicator is shown or before the targets are published.
	/// </summary>
	float arrowActiveDelay = 0.5f;

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		// While the tutorial skips ahead to the next save point, this step does nothing except
		// wait two frame ends.
		if ( RsTutorialManager.GET.ignoreUntilNextSavePoint )
		{
			yield return new UnityEngine.WaitForEndOfFrame();
			yield return new UnityEngine.WaitForEndOfFrame();
			yield break;
		}

		switch(ArrowType)
		{
		// HOLD arrows unlock long touch. The removal path locks it again.
		case TArrowType.HOLD:
			Constants.TUTO_LOCK_LONGTOUCH = false;
			break;
		}

		// Shared by the UI indicator branches. The field branches apply the same values directly
		// to the arrow object.
		var IndiOption = new TIndicatorOption()
		{
			ArrowType		= this.ArrowType,
			Arrowdirection	= this.Arrowdirection,
			ArrowOffset		= new Vector2(this.ArrowOffset_X, this.ArrowOffset_Y),
			ArrowAngle		= this.ArrowAngle,
			AniState		= this.AniState
		};

		if ( this.ShowArrow == true )
		{
			if (ArrowTargetType == TArrowTargetType.FIELD_COORD)
			{
				var coord = new TileCoord(ArrowTargetTile_X, ArrowTargetTile_Y);
				// SpawnArrow adds a new RsTutorialArrowCtrl to the object the manager returns for
				// ArrowName.
				SpawnArrow(coord, out ArrowObject);
				
				if (ArrowObject != null)
				{
					ArrowObject.myCoord = coord;
					ArrowObject.SetAttatchField(true);
					ArrowObject.SetDirection(Arrowdirection);
					ArrowObject.SetArrowAngle(ArrowAngle);
					ArrowObject.SetActive(true);
					ArrowObject.SetOffset(IndiOption.ArrowOffset);
				}

				if ( ShowFlatTile == true )
				{
					RsTutorialManager.GET.SetFlatTile(coord, FlatTileSize_X, FlatTileSize_Y);
				}
			}
			else if ( ArrowTargetType == TArrowTargetType.FIELD_OBJECT )
			{
				TileCoord coord;
				// Uses the first placed object with this item id. If none is placed, no arrow is
				// spawned and no targets are set.
				if (FindItemCoord(ArrowTargetObj, out coord))
				{
					SpawnArrow(coord, out ArrowObject);
					
					if (ArrowObject != null)
					{
						ArrowObject.myCoord = coord;
						ArrowObject.SetAttatchField(true);
						ArrowObject.SetDirection(Arrowdirection);			
						ArrowObject.SetArrowAngle(ArrowAngle);
						ArrowObject.SetActive(true);	
						ArrowObject.SetOffset(IndiOption.ArrowOffset);	
					}

					yield return new WaitForSeconds(arrowActiveDelay);

					// Only one of the two target ids is nonzero. For example, ArrowTargetObj 5
					// with HOLD sets the long-touch target to 5 and the tap target to 0.
					if (ArrowType == TArrowType.HOLD)
					{
						Constants.TUTO_TargetItemId = 0;
						Constants.TUTO_LongTouch_TargetItemId = ArrowTargetObj;
					}
					else
					{
						Constants.TUTO_TargetItemId = ArrowTargetObj;
						Constants.TUTO_LongTouch_TargetItemId = 0;
					}
				}
			}
			else if (ArrowTargetType == TArrowTargetType.UI_BUTTON_NAME)
			{
				// Returns the widget of the last matching button, which may be null.
				UIWidget targetWidget = SetButtonStatus(ArrowTargetUI);
				
				RsUIIndicator indicator = RsUIPanelIndicatorMgr.Get.SpawnIndicator(targetWidget, eRsIndicatorOption.IgnorePanelClipping, IndiOption);
				// Spawned hidden and shown only after the delay.
				if (indicator != null)
					indicator.gameObject.SetActive(false);
				
				yield return new WaitForSeconds(arrowActiveDelay);
				
				if (indicator != null)
					indicator.gameObject.SetActive(true);
				
				Constants.TUTO_Target_ButtonName = ArrowTargetUI;
			}						
			else if ( ArrowTargetType == TArrowTargetType.UI_ITEM)
			{
				// The shop slot is found from the item id, so the item must be sold in the shop
				// for the focus to land.
				var shopId = RsUIMode.WindowShop.GetShopIdByItemId(ArrowTargetId);

				// 아이템 상점 아이디 표시
				RsUIMode.WindowShop.FocusSlotByShopGoodsId(shopId, despawnOption);
				RsUIMode.WindowShop.UpdateLayout(IndiOption);

				yield return new WaitForSeconds(arrowActiveDelay);

				Constants.TUTO_TargetItemId = ArrowTargetId;
				// ArrowTargetUI is overwritten with the layout clone name, and buttons named after
				// any of the three shop layout kinds stay enabled.
				ArrowTargetUI = "Shop_Craft_LayoutItem(Clone)";
				SetButtonStatus("Shop_Craft_LayoutItem(Clone)", "Shop_Set_LayoutItem(Clone)", "Shop_LayoutItem(Clone)");
			}
			else if ( ArrowTargetType == TArrowTargetType.UI_CRAFTING)
			{
				RsUIMode.WindowCraftingDetail.FocusIndicatorSlotByCraftId(ArrowTargetId, despawnOption);
				RsUIMode.WindowCraftingDetail.CheckFocusIndicator(IndiOption);

				yield return new WaitForSeconds(arrowActiveDelay);

				Constants.TUTO_TargetItemId = ArrowTargetId;
				// As in the shop branch, the target name is replaced by the crafting layout clone
				// name.
				ArrowTargetUI = "Craft_Select_LayoutItem(Clone)";
				SetButtonStatus(ArrowTargetUI);
			}
			else if ( ArrowTargetType == TArrowTargetType.UI_FARMING)
			{
				RsUIMode.WindowFarmingBottomList.FocusIndicatorByFarmID(ArrowTargetId, despawnOption);
				RsUIMode.WindowFarmingBottomList.ClearIndicator(IndiOption);
				yield return new WaitForSeconds(arrowActiveDelay);

				Constants.TUTO_TargetItemId = ArrowTargetId;
				ArrowTargetUI = "Farming_Layoutitem(Clone)";
				SetButtonStatus(ArrowTargetUI);
			}
			else if ( ArrowTargetType == TArrowTargetType.UI_ICON)
			{
				// An unknown item ends the step at once, without the final frame wait.
				var itemData = DBC_ItemData.GetData(ArrowTargetId);
				if (itemData == null)
					yield break;

				string icon_id = itemData.IconId;

				UIWidget targetWidget = null;

				bool isFind = false;

				// 찾을때까지 무한 루프
				while (isFind == false)
				{
					// Each pass rescans the active buttons, because the wanted button may only
					// appear in later frames.
					var buttons = NGUITools.FindActive<RsUIButton>();

					for (int i = 0; i < buttons.Length; i++)
					{
						var meshFilter = new List<UISprite>(buttons[i].gameObject.GetComponentsInChildren<UISprite>());

						bool spriteFind = false;
						for (int c = 0; c < meshFilter.Count; c++)
						{
							// A button matches when any sprite under it uses the item's icon name.
							if (meshFilter[c].spriteName == icon_id)
								spriteFind = true;
						}

						// If several buttons match, the widget of the last one is used.
						if (spriteFind == true)
						{
							buttons[i].isEnabled = true;
							targetWidget = buttons[i].gameObject.GetComponent<UIWidget>();
						}
						else
						{
                            if (buttons[i].gameObject.layer != LayerMask.NameToLayer("UI_Common"))
							{
								buttons[i].isEnabled = false;

								// The Contains check keeps the list free of duplicates across
								// repeated passes.
								if (RsTutorialManager.GET.disabledButtons.Contains(buttons[i]) == false)
								{
									RsTutorialManager.GET.disabledButtons.Add(buttons[i]);
								}
							}
						}
					}

					if (targetWidget != null)
					{
						isFind = true;
					}

					// This wait also runs on the pass that finds the target, so the indicator
					// appears one fixed update later.
					yield return new WaitForFixedUpdate();
				}

				RsUIIndicator indicator = RsUIPanelIndicatorMgr.Get.SpawnIndicator(targetWidget, eRsIndicatorOption.IgnorePanelClipping, IndiOption);
				if (indicator != null)
					indicator.gameObject.SetActive(true);
			}
		}
		else
		{
			// RemoveAll also hides the flat tile. Otherwise only the arrow named RemoveTargetName
			// is cleared.
			if (RemoveAll == true)
			{
				RsTutorialManager.GET.ClearAllArrows();
				RsTutorialManager.GET.HideFlatTile();
			}
			else
			{
				RsTutorialManager.GET.ClearArrow(RemoveTargetName, ArrowTargetType);
			}

			// UI indicators are always despawned, whichever removal mode is chosen.
			RsUIPanelIndicatorMgr.Get.DespawnAll();

			Constants.TUTO_LOCK_LONGTOUCH = true;
			Constants.TUTO_TargetItemId = 0;
			Constants.TUTO_Target_ButtonName = string.Empty;

			ArrowObject = null;
		}

		yield return new UnityEngine.WaitForEndOfFrame();

	}

	private void SpawnArrow(TileCoord coord, out RsTutorialArrowCtrl result)
	{
		// The depth is zeroed so the arrow sits at z 0, whatever the tile's world depth.
		var pos = RsFieldTileMgr.Get.GetWorldPosByTileCoord(coord, eRsFieldZValue.Zero);
		pos.z = 0;
		SpawnArrow(pos, ArrowName, out result);
	}

	private void SpawnArrow(Vector3 pos, string name, out RsTutorialArrowCtrl result)
	{
		result = RsTutorialManager.GET.ShowArrow(pos, name, ArrowType).AddComponent<RsTutorialArrowCtrl>();
	}

	/// <summary>
	/// An item id of 0 or an item with no placement returns false with the coordinate (0,0).
	/// </summary>
	public bool FindItemCoord(int itemId, out TileCoord Coord) 
	{
	    if(itemId != 0)
	    {
	        List<RsPlacementObject> poList = ObjectManager.instance.GetFurnituresByItemId(itemId);
	        
	        if (poList.Count > 0)
	        {
	            Coord = poList[0].MyCoord;
	            return true;
	        }
	    }

		Coord = new TileCoord (0,0);
		return false;
	}

	/// <summary>
	/// Empty optional names match nothing. Matching buttons are enabled, and their widget is taken
	/// from the button object or else from a child. Other buttons outside UI_Common are disabled
	/// and recorded for the manager.
	/// </summary>
	private UIWidget SetButtonStatus(string targetName, string targetName2 = "", string targetName3 = "")
	{
		var buttons = NGUITools.FindActive<RsUIButton>();

		UIWidget targetWidget = null;

		for (int i = 0; i < buttons.Length; i++)
		{
			var name = buttons[i].gameObject.name;

			if (name == targetName || ( targetName2 != string.Empty && name == targetName2) || (targetName3 != string.Empty && name == targetName3))
			{
				buttons[i].isEnabled = true;
				targetWidget = buttons[i].gameObject.GetComponent<UIWidget>();

				if (targetWidget == null)
					targetWidget = buttons[i].gameObject.GetComponentInChildren<UIWidget>();
			}
			else
			{
                if (buttons[i].gameObject.layer != LayerMask.NameToLayer("UI_Common"))
                {
                    buttons[i].isEnabled = false;

					if (RsTutorialManager.GET.disabledButtons.Contains(buttons[i]) == false)
					{
						RsTutorialManager.GET.disabledButtons.Add(buttons[i]);
					}
                }
            }
		}

		return targetWidget;
	}

	public string GuiTitle()
	{
		// Matches the text in the class attribute.
		return "화살표 표시,해제";
	}

	public override string GuiDesc()
	{
		// The description is always a single space.
		return string.Format("{0}", " ");
	}
}
