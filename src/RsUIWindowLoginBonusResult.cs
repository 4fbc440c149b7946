/*
 * Shows the result of a single attendance reward. SetReward stores the result and an optional hide
 * callback, and it must run before the window shows, because OnShowBefore fills the widgets from
 * it. OnShowBefore first hides every reward widget, then turns on the ones for the reward type: an
 * item as a 3D object or as a sprite with two colour layers, an NPC icon for good feeling, or a
 * large icon for a currency. Amount text appears only above 1. On hide, the callback runs once and
 * any spawned 3D object is removed.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;


/// <summary>
/// 출석 보상 결과.
/// </summary>
public class RsUIWindowLoginBonusResult : RsUIWindow
{
	//---------------------------------------------------------------------------------------------
	public RsObjectHandler m_ObjectHandler;
	public GameObject m_ToolTipStringTrans;
	public GameObject m_NpcIconGameObject;

	public UISprite m_RewardIcon;
	public UISprite m_RewardIconColorA;
	public UISprite m_RewardIconColorB;

	public UISprite m_RewardNpcIcon;

	public UISprite m_RewardPriceIcon;
	public UILabel m_RewardPriceLabel;

	public UILabel m_RewardAmountLabel;
	public UILabel m_RewardDayLabel;

	public UILabel m_RewardMessageLabel;


	public UIButton m_CloseButton;
	//---------------------------------------------------------------------------------------------



	public delegate void _OnHideBeforeCallback();
	/// <summary>
	/// Cleared after it runs once, so a later hide calls it only if SetReward sets a new one.
	/// </summary>
	private _OnHideBeforeCallback m_onHideBeforeCallback;

	CDLoginBonusRewardResult m_info;


	public void SetReward( CDLoginBonusRewardResult info, _OnHideBeforeCallback _onHideCallback = null )
	{
		m_info = info;
		m_onHideBeforeCallback = _onHideCallback;
	}

	protected override void OnShowBefore()
	{
		base.OnShowBefore();

		if( null == m_info )
		{
			return;
		}

		if( null != m_ObjectHandler )
		{
			// Removes any object spawned by an earlier showing.
			m_ObjectHandler.DespawnObject();
		}

		RsUtil.SetActive( m_RewardAmountLabel, false );
		RsUtil.SetActive( m_RewardPriceLabel, false );
		RsUtil.SetActive( m_RewardPriceIcon, false );

		RsUtil.SetActive( m_RewardIcon, false );
		RsUtil.SetActive( m_RewardIconColorA, false );
		RsUtil.SetActive( m_RewardIconColorB, false );
		RsUtil.SetActive( m_NpcIconGameObject, false );
		// The day label is visible for rewardDay 0 or above, and is formatted with rewardDay + 1,
		// so day 0 is shown as 1.
		RsUtil.SetActive( m_RewardDayLabel, 0 <= m_info.rewardDay );
		RsUtil.SetLabelText( m_RewardDayLabel, RsString.GetWithFormat( this, RsString.Get( Ref_GameString.Title_DailyReward_Result ), ( m_info.rewardDay + 1 ) ) );
		RsUtil.SetLabelText( m_RewardMessageLabel, m_info.message );

		//---------------------------------------------------------------------------------------------
		int rewardAmount = 0;
		if( m_info.rewardType == Ref_RewardType.ITEM )
		{	// 아이템.
			DBC_ItemData itemdata = DBC_ItemData.GetData( m_info.itemID );
			rewardAmount = m_info.itemAmount;

			if( null == itemdata )
			{
				// For an unknown item, the method returns with every icon and amount label still
				// hidden.
				return;
			}

			if( itemdata.ItemType == Ref_ItemType.PLACEITEM &&
				( itemdata.PlaceType == Type_ItemPlaceType.OBJETTYPE || itemdata.PlaceType == Type_ItemPlaceType.PRODUCETYPE ))
			{	// 오브젝트 타입과 생산형 타입은 3D아이콘을 사용한다.
				// Place items of the object or produce types are spawned as a 3D model in the UI
				// instead of a sprite.
				m_ObjectHandler.SpawnFieldObjectInUI( itemdata.ItemId, 0 );
			}
			else
			{	// 대부분의 아이템은 아틀라스 사용.
				SetSprite( m_RewardIcon, itemdata.AtlasType, itemdata.IconId );
				SetSprite( m_RewardIconColorA, itemdata.AtlasType, itemdata.IconId_ColorA );
				SetSprite( m_RewardIconColorB, itemdata.AtlasType, itemdata.IconId_ColorB );
				// The two colour layers are tinted with the item's skin colours, looked up by id.
				RsUtil.SetWidgetColor( m_RewardIconColorA, RsUtil.GetColorById( itemdata.SkinColorAId ) );
				RsUtil.SetWidgetColor( m_RewardIconColorB, RsUtil.GetColorById( itemdata.SkinColorBId ) );
			}
		}
		else if( m_info.rewardType == Ref_RewardType.GOODFEELING )
		{
			rewardAmount = m_info.itemAmount;

			DBC_NpcData npcData = DBC_NpcData.GetData( m_info.npcID );
			if( null != npcData )
			{
				RsUtil.SetActive( m_NpcIconGameObject, true );
				RsUIAtlasManager.Get.SetSpriteInfo( m_RewardNpcIcon, npcData.AtlasType, npcData.NpcIcon );
			}
		}
		else
		{	// 재화.
			rewardAmount = m_info.itemAmount;
			// The reward type enum is cast to int and used as the reward table key.
			DBC_RewardType rewardData = DBC_RewardType.GetData( (int) m_info.rewardType );
			if( null != rewardData )
			{
				SetSprite( m_RewardIcon, rewardData.AtlasType, rewardData.LargeIcon );
			}
		}

		// Currency and good-feeling rewards show the small price icon and use the price label.
		// Other rewards use the amount label.
		if( m_info.rewardType == Ref_RewardType.HEART ||
			m_info.rewardType == Ref_RewardType.GOLD ||
			m_info.rewardType == Ref_RewardType.CASH ||
			m_info.rewardType == Ref_RewardType.GOODFEELING )
		{
			RsUtil.SetActive( m_RewardPriceIcon, true );
			DBC_RewardType price = DBC_RewardType.GetData( (int) m_info.rewardType );
			
			if( null != price ) { RsUIAtlasManager.Get.SetSpriteInfo( m_RewardPriceIcon, Type_AtlasType.UIATLAS, price.SmallIcon ); }
			// An amount of 1 shows the icon only. An amount of 1500 shows 1,500, because "n0" adds
			// the current culture's group separators and no decimals.
			if( 1 < rewardAmount )
			{
				RsUtil.SetActive( m_RewardPriceLabel, true );
				RsUtil.SetLabelText( m_RewardPriceLabel, rewardAmount.ToString( "n0" ) );
			}
		}
		else if( rewardAmount > 1 )
		{	// 1개 이상일 경우 텍스트 표시.
			RsUtil.SetActive( m_RewardAmountLabel, true );
			RsUtil.SetLabelText( m_RewardAmountLabel, rewardAmount.ToString( "n0" ) );
		}
	}

	protected override void OnHideActionStart()
	{
		base.OnHideActionStart();
	}

	protected override void OnHideBefore()
	{
		// The callback runs before the base hide handling.
		if( null != m_onHideBeforeCallback )
		{
			m_onHideBeforeCallback();
			m_onHideBeforeCallback = null;
		}
		base.OnHideBefore();
	}

	protected override void OnHideAfter()
	{
		if( null != m_ObjectHandler )
		{
			m_ObjectHandler.DespawnObject();
		}
		base.OnHideAfter();
	}

	private void SetSprite( UISprite sprite, Type_AtlasType atlastype, string spritename )
	{
		if( null == sprite ) { return; }

		// An empty sprite name hides that sprite, for example a colour layer the item does not
		// have.
		if( string.IsNullOrEmpty( spritename ) )
		{
			RsUtil.SetActive( sprite, false );
		}
		else
		{
			RsUtil.SetActive( sprite, true );
			RsUIAtlasManager.Get.SetSpriteInfo( sprite, atlastype, spritename );
		}
	}

	/// <summary>
	/// 아이템 이름 표시 툴팁
	/// </summary>
	public void OnButton_ShowItemNamePopup()
	{
		if( null == m_ToolTipStringTrans )
		{
			return;
		}

		if( null != m_info )
		{
			string itemName = m_info.desc;
			// The tooltip text is the reward's desc, anchored to m_ToolTipStringTrans with a zero
			// vector offset.
			RsUIMode.WindowTooltipString.ShowTooltip( itemName, default( Vector3 ), m_ToolTipStringTrans.transform );
		}
	}
}
