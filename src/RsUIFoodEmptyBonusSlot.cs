using UnityEngine;

using UMath = UnityEngine.Mathf;

using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;

/// <summary>
/// Reward slot showing either an item with a count or a currency amount, with a tooltip while
/// pressed.
/// </summary>
public class RsUIFoodEmptyBonusSlot : MonoBehaviour
{
	public RsUISubState			SlotSubState;			// 슬롯 상태 전환
	public UISprite				m_ItemIconSprite;		// 아이템 이미지
	public UISprite				m_ItemIconSpriteLayerA;		// 아이템 이미지 skin색상A
	public UISprite				m_ItemIconSpriteLayerB;		// 아이템 이미지 skin색상B
	public UILabel				m_ItemCountText;		// 아이템 갯수
	public RsObjectHandler		m_ObjectHandler;		// 오브젝트 핸들러
	public UISprite				m_PriceTypeIconSprite;	// 가격 타입에 따른 아이콘
	public UILabel				m_PriceValueText;		// 가격 값

	protected string			ToolTipText				= string.Empty;

	/// <summary>
	/// 슬롯 비우기
	/// </summary>
	public void ClearSlot()
	{
		// Clearing also despawns any object and empties the tooltip, so pressing an empty slot
		// shows nothing.
		SlotSubState.SetState(eRsUISubState.Slot_Empty);

		// 오브젝트 핸들러가 있다면 오브젝트 제거하기
		if (null != m_ObjectHandler)
		{
			m_ObjectHandler.DespawnObject();
		}

		ToolTipText = string.Empty;
	}

	public void SettingSlot(CDFoodEmptyBonusSlot slotInfo)
	{
		// 아이템이 셋팅 되는 슬롯
		if (slotInfo.ItemID > 0)
		{
			DBC_ItemData itemData = DBC_ItemData.GetData(slotInfo.ItemID);
			if (null != itemData)
			{
				bool isOperator = false;
				RsUtil.SetTk2dSprite(m_ObjectHandler, itemData, m_ItemIconSprite, out isOperator);
				RsUtil.SetIconSkinColorBGLayer(itemData, m_ItemIconSpriteLayerA, m_ItemIconSpriteLayerB, itemData.SkinColorAId, itemData.SkinColorBId); // 아이템 리스트 정보에 있는 skin 컬러를 루팅한다.
				RsUtil.SetLabelText(m_ItemCountText, slotInfo.ItemCount.ToString());

				SlotSubState.SetState(eRsUISubState.Slot_Item);

				ToolTipText = itemData.Name;
			}
			else
			{
				// An unknown item id leaves the slot empty rather than showing stale data.
				ClearSlot();
			}
		}
		// 코인이 셋팅되는 슬롯
		else
		{
			// The spawned item object is removed first so it does not show over the currency icon.
			if (null != m_ObjectHandler)
			{
				m_ObjectHandler.DespawnObject();
			}			

			DBC_PriceType priceTypeData = DBC_PriceType.GetData((int)slotInfo.PriceType);
			if (null != priceTypeData)
			{
				// 큰 아이콘
				RsUtil.SetActive(m_ItemIconSprite, true);
				RsUIAtlasManager.Get.SetSpriteInfo(m_ItemIconSprite, priceTypeData.AtlasType, priceTypeData.LargeIcon);
				// Skin color layers belong to items only, so they are hidden for currency.
				RsUtil.SetActive(m_ItemIconSpriteLayerA, false);
				RsUtil.SetActive(m_ItemIconSpriteLayerB, false);
				// 작은아이콘
				RsUIAtlasManager.Get.SetSpriteInfo(m_PriceTypeIconSprite, priceTypeData.AtlasType, priceTypeData.SmallIcon);

				// 가격
				RsUtil.SetLabelText(m_PriceValueText, slotInfo.PriceValue.ToString());

				SlotSubState.SetState(eRsUISubState.Slot_Price);
				ToolTipText = priceTypeData.Name;
			}
			else
			{
				ClearSlot();
			}
		}
	}

	public void OnPress(bool isPressed)
	{
		// The tooltip opens on press only when the slot has text; on release it is closed only if
		// it is open.
		if (!string.IsNullOrEmpty(ToolTipText) && isPressed)
		{
			RsUIMode.WindowTooltipString.ShowTooltip(ToolTipText, transform.position, transform);
		}

		//툴팁이 보여줄 때는 없애고 아닐 때는 툴팁을 닫으려고 할 때만 툴팁을 닫음
		if (!isPressed && RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.ToolTip_String))
		{
			RsUIWindow.CloseWindow(RsUIMode.WindowTooltipString);
		}
	}
}
