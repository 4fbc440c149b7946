/*
 * Holds the bindable view state for an item information popup in one shared instance and fills it
 * from item table records. ShowItemInfo is the entry point. It looks up the item record and keeps
 * it for later count refreshes. It then runs the Set helpers in a fixed order, each writing its
 * own group of visibility flags, texts, colors and slot lists. Afterwards it derives combined
 * flags from what those helpers left, applies the caller's button overrides and computes the
 * purchase price. UpdateItemSlotCount and UpdateBuffTimeLabel refresh single parts of that state
 * without a full rebuild.
 */
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenteDex.GameContext
{
	/// <summary>
	/// Derives from the EZData Context so its property objects can be bound by UI. Callers reach
	/// the shared instance through Get, and the helpers below write into that one object's fields.
	/// </summary>
	public class CDItemInfo : Context
	{
		/// <summary>
		/// Difference between BuffEndTime and the current UTC time. It is recomputed on every
		/// UpdateBuffTimeLabel call and only read there.
		/// </summary>
		TimeSpan GapTime;
		public bool IsUseBuff = false;
		/// <summary>
		/// End time read by UpdateBuffTimeLabel. It stays a default DateTime until a caller assigns
		/// it, since no method in this class writes it.
		/// </summary>
		public DateTime BuffEndTime = new DateTime();

		/// <summary>
		/// Price type record for the item's buy price type. It is replaced only when ShowItemInfo
		/// gets a nonzero goods id and the lookup succeeds; otherwise the previous item's record
		/// remains.
		/// </summary>
		public DBC_PriceType PriceTypeData;
		/// <summary>
		/// Goods id from the last ShowItemInfo call. Zero hides the buying widget and skips the
		/// price calculation.
		/// </summary>
		public int CurrentGoodsId;
		public Goods_BuyPlaceType CurrentBuyPlaceType;

		/// <summary>
		/// Color list with custom colors that SetColorInfo found for a color potion. It is null
		/// when the potion offers only preset colors, which go to ItemColorSlotList instead.
		/// </summary>
		public DBC_ColorListData DyeCustomColorListData;
		/// <summary>
		/// Color list with custom colors for a clothing item's A or B skin color slot, set by
		/// SetColorInfo. When both slots have custom colors, the B slot's list is kept because it
		/// is checked second.
		/// </summary>
		public DBC_ColorListData ClothCustomColorListData;

		public bool IsShopEditMode;

		private static CDItemInfo m_instance = null;
		/// <summary>
		/// Lazily creates the shared instance on first read and runs InitItemInfo once at that
		/// point. Every later read returns the same object, so state left by one ShowItemInfo call
		/// remains until the next call overwrites it.
		/// </summary>
		public static CDItemInfo Get
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new CDItemInfo();
					InitItemInfo();
				}
				return m_instance;
			}
		}

		//상위 위젯 Visible	    -  Buff, 제작법, 색상부분
		private readonly PropertyBool _privateIsShowParentWidgetProperty = new PropertyBool();
		/// <summary>
		/// Each UI flag or value below follows the same pattern: a readonly EZData property object,
		/// a getter that exposes that object for binding, and a plain accessor whose get and set go
		/// through GetValue and SetValue. This flag has no helper of its own. ShowItemInfo derives
		/// it last: it is true when any of the buff, crafting, color, food bonus or eating-user
		/// widgets is shown.
		/// </summary>
		public PropertyBool IsShowParentWidgetProperty
		{
			get
			{
				return this._privateIsShowParentWidgetProperty;
			}
		}
		public bool IsShowParentWidget
		{
			get
			{
				return this.IsShowParentWidgetProperty.GetValue();
			}
			set
			{
				this.IsShowParentWidgetProperty.SetValue(value);
			}
		}

		//버프 위젯	Visible
		private readonly PropertyBool _privateIsShowBuffWidgetProperty = new PropertyBool();
		/// <summary>
		/// Set by SetBuffInfo. It is false when the item has no buff descriptions or is an eatable
		/// field object.
		/// </summary>
		public PropertyBool IsShowBuffWidgetProperty
		{
			get
			{
				return this._privateIsShowBuffWidgetProperty;
			}
		}
		public bool IsShowBuffWidget
		{
			get
			{
				return this.IsShowBuffWidgetProperty.GetValue();
			}
			set
			{
				this.IsShowBuffWidgetProperty.SetValue(value);
			}
		}

		//제작법 위젯	Visible
		private readonly PropertyBool _privateIsShowCraftingWidgetProperty = new PropertyBool();
		/// <summary>
		/// Set by SetCraftGrid, depending on whether crafting data exists for the item.
		/// </summary>
		public PropertyBool IsShowCraftingWidgetProperty
		{
			get
			{
				return this._privateIsShowCraftingWidgetProperty;
			}
		}
		public bool IsShowCraftingWidget
		{
			get
			{
				return this.IsShowCraftingWidgetProperty.GetValue();
			}
			set
			{
				this.IsShowCraftingWidgetProperty.SetValue(value);
			}
		}

		//먹이량에 따른 보너스 보스터 위젯 Visible
		private readonly PropertyBool _privateIsShowFoodBonusWidgetProperty = new PropertyBool();
		/// <summary>
		/// Set by SetTimeFoodInfo for eatable items that are not production items.
		/// </summary>
		public PropertyBool IsShowFoodBonusWidgetProperty
		{
			get
			{
				return this._privateIsShowFoodBonusWidgetProperty;
			}
		}
		public bool IsShowFoodBonusWidget
		{
			get
			{
				return this.IsShowFoodBonusWidgetProperty.GetValue();
			}
			set
			{
				this.IsShowFoodBonusWidgetProperty.SetValue(value);
			}
		}

		//사용자목록 위젯 Visible
		private readonly PropertyBool _privateIsShowEatingUserWidgetProperty = new PropertyBool();
		/// <summary>
		/// Mirrors the haveEatingUser argument of ShowItemInfo.
		/// </summary>
		public PropertyBool IsShowEatingUserWidgetProperty
		{
			get
			{
				return this._privateIsShowEatingUserWidgetProperty;
			}
		}
		public bool IsShowEatingUserWidget
		{
			get
			{
				return this.IsShowEatingUserWidgetProperty.GetValue();
			}
			set
			{
				this.IsShowEatingUserWidgetProperty.SetValue(value);
			}
		}

		//버튼 위젯	Visible
		private readonly PropertyBool _privateIsShowButtonWidgetProperty = new PropertyBool();
		/// <summary>
		/// Hides the whole button row. ShowItemInfo shows it only for the player's own items and
		/// not for an owned eatable field object. It hides the row again when the caller disables
		/// both the use and the sell button.
		/// </summary>
		public PropertyBool IsShowButtonWidgetProperty
		{
			get
			{
				return this._privateIsShowButtonWidgetProperty;
			}
		}
		public bool IsShowButtonWidget
		{
			get
			{
				return this.IsShowButtonWidgetProperty.GetValue();
			}
			set
			{
				this.IsShowButtonWidgetProperty.SetValue(value);
			}
		}

		// 큰 판매 버튼    Visible
		private readonly PropertyBool _privateIsShowButtonCenterSellProperty = new PropertyBool();
		/// <summary>
		/// Sell button in the center position. It is used when no use button is shown, so the sell
		/// button moves to the center instead of the small spot beside it.
		/// </summary>
		public PropertyBool IsShowButtonCenterSellProperty
		{
			get
			{
				return this._privateIsShowButtonCenterSellProperty;
			}
		}
		public bool IsShowButtonCenterSell
		{
			get
			{
				return this.IsShowButtonCenterSellProperty.GetValue();
			}
			set
			{
				this.IsShowButtonCenterSellProperty.SetValue(value);
			}
		}

		// 작은 판매 버튼    Visible
		private readonly PropertyBool _privateIsShowButtonSmallSellProperty = new PropertyBool();
		/// <summary>
		/// Small sell button beside the use button. ShowItemInfo does not leave it shown while the
		/// use button is hidden.
		/// </summary>
		public PropertyBool IsShowButtonSmallSellProperty
		{
			get
			{
				return this._privateIsShowButtonSmallSellProperty;
			}
		}
		public bool IsShowButtonSmallSell
		{
			get
			{
				return this.IsShowButtonSmallSellProperty.GetValue();
			}
			set
			{
				this.IsShowButtonSmallSellProperty.SetValue(value);
			}
		}

		// 사용 버튼 Visible
		private readonly PropertyBool _privateIsShowButtonUsingProperty = new PropertyBool();
		public PropertyBool IsShowButtonUsingProperty
		{
			get
			{
				return this._privateIsShowButtonUsingProperty;
			}
		}
		public bool IsShowButtonUsing
		{
			get
			{
				return this.IsShowButtonUsingProperty.GetValue();
			}
			set
			{
				this.IsShowButtonUsingProperty.SetValue(value);
			}
		}

		// 사용 버튼 Active
		private readonly PropertyBool _privateIsEnableButtonUsingProperty = new PropertyBool();
		/// <summary>
		/// Reset to true on every SetButton call. Only clothing items can turn it off, when the
		/// item state lacks the IsWear flag.
		/// </summary>
		public PropertyBool IsEnableButtonUsingProperty
		{
			get
			{
				return this._privateIsEnableButtonUsingProperty;
			}
		}
		public bool IsEnableButtonUsing
		{
			get
			{
				return this.IsEnableButtonUsingProperty.GetValue();
			}
			set
			{
				this.IsEnableButtonUsingProperty.SetValue(value);
			}
		}

		// 판매 버튼 Active
		private readonly PropertyBool _privateIsEnableSellButtonProperty = new PropertyBool();
		/// <summary>
		/// Reset to true on every SetButton call. For place items and ticket-type use items it is
		/// then narrowed to the item's IsSell value.
		/// </summary>
		public PropertyBool IsEnableSellButtonProperty
		{
			get
			{
				return this._privateIsEnableSellButtonProperty;
			}
		}
		public bool IsEnableSellButton
		{
			get
			{
				return this.IsEnableSellButtonProperty.GetValue();
			}
			set
			{
				this.IsEnableSellButtonProperty.SetValue(value);
			}
		}

		//색상 위젯	Visible
		private readonly PropertyBool _privateIsShowColorWidgetProperty = new PropertyBool();
		/// <summary>
		/// Shown only for color potion items.
		/// </summary>
		public PropertyBool IsShowColorWidgetProperty
		{
			get
			{
				return this._privateIsShowColorWidgetProperty;
			}
		}
		public bool IsShowColorWidget
		{
			get
			{
				return this.IsShowColorWidgetProperty.GetValue();
			}
			set
			{
				this.IsShowColorWidgetProperty.SetValue(value);
			}
		}

		//피부 위젯	Visible
		private readonly PropertyBool _privateIsShowSkinColorWidgetProperty = new PropertyBool();
		/// <summary>
		/// Shown only for clothing items that are not color potions.
		/// </summary>
		public PropertyBool IsShowSkinColorWidgetProperty
		{
			get
			{
				return this._privateIsShowSkinColorWidgetProperty;
			}
		}
		public bool IsShowSkinColorWidget
		{
			get
			{
				return this.IsShowSkinColorWidgetProperty.GetValue();
			}
			set
			{
				this.IsShowSkinColorWidgetProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Set by SetColorInfo when the item's required body types include BOY01. It is reset to
		/// false before each scan.
		/// </summary>
		private readonly PropertyBool _privateIsUseBoyProperty = new PropertyBool();
		public PropertyBool IsUseBoyProperty
		{
			get
			{
				return this._privateIsUseBoyProperty;
			}
		}
		public bool IsUseBoy
		{
			get
			{
				return this.IsUseBoyProperty.GetValue();
			}
			set
			{
				this.IsUseBoyProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsUseGirlProperty = new PropertyBool();
		public PropertyBool IsUseGirlProperty
		{
			get
			{
				return this._privateIsUseGirlProperty;
			}
		}
		public bool IsUseGirl
		{
			get
			{
				return this.IsUseGirlProperty.GetValue();
			}
			set
			{
				this.IsUseGirlProperty.SetValue(value);
			}
		}

		//gender visible
		private readonly PropertyBool _privateIsShowGenderWidgetProperty = new PropertyBool();
		/// <summary>
		/// Shown only when exactly one of IsUseBoy and IsUseGirl is true, that is, when the item is
		/// limited to one body type.
		/// </summary>
		public PropertyBool IsShowGenderWidgetProperty
		{
			get
			{
				return this._privateIsShowGenderWidgetProperty;
			}
		}
		public bool IsShowGenderWidget
		{
			get
			{
				return this.IsShowGenderWidgetProperty.GetValue();
			}
			set
			{
				this.IsShowGenderWidgetProperty.SetValue(value);
			}
		}

		//피부 컬러 A 보여주기
		private readonly PropertyBool _privateIsShowSkinColorAProperty = new PropertyBool();
		public PropertyBool IsShowSkinColorAProperty
		{
			get
			{
				return this._privateIsShowSkinColorAProperty;
			}
		}
		public bool IsShowSkinColorA
		{
			get
			{
				return this.IsShowSkinColorAProperty.GetValue();
			}
			set
			{
				this.IsShowSkinColorAProperty.SetValue(value);
			}
		}

		//피부 컬러 B 보여주기
		private readonly PropertyBool _privateIsShowSkinColorBProperty = new PropertyBool();
		public PropertyBool IsShowSkinColorBProperty
		{
			get
			{
				return this._privateIsShowSkinColorBProperty;
			}
		}
		public bool IsShowSkinColorB
		{
			get
			{
				return this.IsShowSkinColorBProperty.GetValue();
			}
			set
			{
				this.IsShowSkinColorBProperty.SetValue(value);
			}
		}

		//SkinColorA
		private readonly EZData.Property<UnityEngine.Color> _privateSkinColorAProperty = new EZData.Property<UnityEngine.Color>();
		/// <summary>
		/// Swatch color for the A slot, resolved through RsUtil.GetColorById. SetColorInfo copies
		/// it into SkinColorB when the B slot has custom colors and the A swatch was shown.
		/// </summary>
		public EZData.Property<UnityEngine.Color> SkinColorAProperty
		{
			get
			{
				return this._privateSkinColorAProperty;
			}
		}
		public UnityEngine.Color SkinColorA
		{
			get
			{
				return this.SkinColorAProperty.GetValue();
			}
			set
			{
				this.SkinColorAProperty.SetValue(value);
			}
		}

		//SkinColorB
		private readonly EZData.Property<UnityEngine.Color> _privateSkinColorBProperty = new EZData.Property<UnityEngine.Color>();
		public EZData.Property<UnityEngine.Color> SkinColorBProperty
		{
			get
			{
				return this._privateSkinColorBProperty;
			}
		}
		public UnityEngine.Color SkinColorB
		{
			get
			{
				return this.SkinColorBProperty.GetValue();
			}
			set
			{
				this.SkinColorBProperty.SetValue(value);
			}
		}

		//커스텀 색상가능
		private readonly PropertyBool _privateIsCustomColorProperty = new PropertyBool();
		/// <summary>
		/// True when a color potion's list includes custom colors. In that case ItemColorSlotList
		/// is left empty.
		/// </summary>
		public PropertyBool IsCustomColorProperty
		{
			get
			{
				return this._privateIsCustomColorProperty;
			}
		}
		public bool IsCustomColor
		{
			get
			{
				return this.IsCustomColorProperty.GetValue();
			}
			set
			{
				this.IsCustomColorProperty.SetValue(value);
			}
		}

		// 착용 가능 여부
		private readonly PropertyBool _privateIsPossibleWearProperty = new PropertyBool();
		/// <summary>
		/// True when the player's character id appears among the item's required body types.
		/// </summary>
		public PropertyBool IsPossibleWearProperty
		{
			get
			{
				return this._privateIsPossibleWearProperty;
			}
		}
		public bool IsPossibleWear
		{
			get
			{
				return this.IsPossibleWearProperty.GetValue();
			}
			set
			{
				this.IsPossibleWearProperty.SetValue(value);
			}
		}

		// 염색 가능 여부
		private readonly PropertyBool _privateIsPossibleDyeProperty = new PropertyBool();
		/// <summary>
		/// True when the item data enables skin color A or skin color B.
		/// </summary>
		public PropertyBool IsPossibleDyeProperty
		{
			get
			{
				return this._privateIsPossibleDyeProperty;
			}
		}
		public bool IsPossibleDye
		{
			get
			{
				return this.IsPossibleDyeProperty.GetValue();
			}
			set
			{
				this.IsPossibleDyeProperty.SetValue(value);
			}
		}

		//머리염색 가능
		private readonly PropertyBool _privateIsDyeingHairProperty = new PropertyBool();
		public PropertyBool IsDyeingHairProperty
		{
			get
			{
				return this._privateIsDyeingHairProperty;
			}
		}
		public bool IsDyeingHair
		{
			get
			{
				return this.IsDyeingHairProperty.GetValue();
			}
			set
			{
				this.IsDyeingHairProperty.SetValue(value);
			}
		}

		//의상염색 가능
		private readonly PropertyBool _privateIsDyeingClothProperty = new PropertyBool();
		public PropertyBool IsDyeingClothProperty
		{
			get
			{
				return this._privateIsDyeingClothProperty;
			}
		}
		public bool IsDyeingCloth
		{
			get
			{
				return this.IsDyeingClothProperty.GetValue();
			}
			set
			{
				this.IsDyeingClothProperty.SetValue(value);
			}
		}

		//눈 염색 가능
		private readonly PropertyBool _privateIsDyeingEyeProperty = new PropertyBool();
		public PropertyBool IsDyeingEyeProperty
		{
			get
			{
				return this._privateIsDyeingEyeProperty;
			}
		}
		public bool IsDyeingEye
		{
			get
			{
				return this.IsDyeingEyeProperty.GetValue();
			}
			set
			{
				this.IsDyeingEyeProperty.SetValue(value);
			}
		}

		//하우스 점수 보여주기
		private readonly PropertyBool _privateIsShowDecoWidgetProperty = new PropertyBool();
		public PropertyBool IsShowDecoWidgetProperty
		{
			get
			{
				return this._privateIsShowDecoWidgetProperty;
			}
		}
		public bool IsShowDecoWidget
		{
			get
			{
				return this.IsShowDecoWidgetProperty.GetValue();
			}
			set
			{
				this.IsShowDecoWidgetProperty.SetValue(value);
			}
		}

		//하우스 점수
		private readonly PropertyString _privateItemDecoPointProperty = new PropertyString();
		/// <summary>
		/// Signed text form of the item's deco point: 5 becomes +5, -3 stays -3 and 0 stays 0.
		/// </summary>
		public PropertyString ItemDecoPointProperty
		{
			get
			{
				return this._privateItemDecoPointProperty;
			}
		}
		public string ItemDecoPoint
		{
			get
			{
				return this.ItemDecoPointProperty.GetValue();
			}
			set
			{
				this.ItemDecoPointProperty.SetValue(value);
			}
		}

		//하우스 점수 컬러
		private readonly EZData.Property<UnityEngine.Color> _privateItemDecoColorProperty = new EZData.Property<UnityEngine.Color>();
		/// <summary>
		/// Color of the deco point text. It keeps its previous value if the chosen html color
		/// string fails to parse.
		/// </summary>
		public EZData.Property<UnityEngine.Color> ItemDecoColorProperty
		{
			get
			{
				return this._privateItemDecoColorProperty;
			}
		}
		public UnityEngine.Color ItemDecoColor
		{
			get
			{
				return this.ItemDecoColorProperty.GetValue();
			}
			set
			{
				this.ItemDecoColorProperty.SetValue(value);
			}
		}

		//수량 보여주기
		private readonly PropertyBool _privateIsShowCountWidgetProperty = new PropertyBool();
		public PropertyBool IsShowCountWidgetProperty
		{
			get
			{
				return this._privateIsShowCountWidgetProperty;
			}
		}
		public bool IsShowCountWidget
		{
			get
			{
				return this.IsShowCountWidgetProperty.GetValue();
			}
			set
			{
				this.IsShowCountWidgetProperty.SetValue(value);
			}
		}

		//수량
		private readonly PropertyString _privateItemCountTextProperty = new PropertyString();
		/// <summary>
		/// Count text from the user data for limited items. It is refreshed only when the item has
		/// IsLimit set.
		/// </summary>
		public PropertyString ItemCountTextProperty
		{
			get
			{
				return this._privateItemCountTextProperty;
			}
		}
		public string ItemCountText
		{
			get
			{
				return this.ItemCountTextProperty.GetValue();
			}
			set
			{
				this.ItemCountTextProperty.SetValue(value);
			}
		}

		//상단 정보 보여주기
		private readonly PropertyBool _privateIsShowTopInfoWidgetProperty = new PropertyBool();
		/// <summary>
		/// Derived in ShowItemInfo after SetDecoInfo and SetCountInfo have run. It is true when the
		/// deco or count widget is shown or the top item slot reports size info.
		/// </summary>
		public PropertyBool IsShowTopInfoWidgetProperty
		{
			get
			{
				return this._privateIsShowTopInfoWidgetProperty;
			}
		}
		public bool IsShowTopInfoWidget
		{
			get
			{
				return this.IsShowTopInfoWidgetProperty.GetValue();
			}
			set
			{
				this.IsShowTopInfoWidgetProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Label of the use button, chosen by SetButton from the item type and state. It is left
		/// unchanged for posted items and for item types that SetButton does not handle.
		/// </summary>
		private readonly PropertyString _privateButtonUsingTextProperty = new PropertyString();
		public PropertyString ButtonUsingTextProperty
		{
			get
			{
				return this._privateButtonUsingTextProperty;
			}
		}
		public string ButtonUsingText
		{
			get
			{
				return this.ButtonUsingTextProperty.GetValue();
			}
			set
			{
				this.ButtonUsingTextProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Remaining buff time text written by UpdateBuffTimeLabel.
		/// </summary>
		private readonly PropertyString _privateBuffTimeTextProperty = new PropertyString();
		public PropertyString BuffTimeTextProperty
		{
			get
			{
				return this._privateBuffTimeTextProperty;
			}
		}
		public string BuffTimeText
		{
			get
			{
				return this.BuffTimeTextProperty.GetValue();
			}
			set
			{
				this.BuffTimeTextProperty.SetValue(value);
			}
		}

		//구매 정보 보여주기
		private readonly PropertyBool _privateIsShowBuyingWidgetProperty = new PropertyBool();
		/// <summary>
		/// True only when ShowItemInfo receives a nonzero goods id.
		/// </summary>
		public PropertyBool IsShowBuyingWidgetProperty
		{
			get
			{
				return this._privateIsShowBuyingWidgetProperty;
			}
		}
		public bool IsShowBuyingWidget
		{
			get
			{
				return this.IsShowBuyingWidgetProperty.GetValue();
			}
			set
			{
				this.IsShowBuyingWidgetProperty.SetValue(value);
			}
		}

		//획득 가능 장소 보여주기
		private readonly PropertyBool _privateIsShowGetItemProperty = new PropertyBool();
		/// <summary>
		/// Backing property for IsShowGetItemWidget. The property getter and the plain accessor
		/// carry different names.
		/// </summary>
		public PropertyBool IsShowGetItemProperty
		{
			get
			{
				return this._privateIsShowGetItemProperty;
			}
		}
		public bool IsShowGetItemWidget
		{
			get
			{
				return this.IsShowGetItemProperty.GetValue();
			}
			set
			{
				this.IsShowGetItemProperty.SetValue(value);
			}
		}

		//획득 가능 장소 - 상점
		private readonly PropertyBool _privateIsShowGetItemShopProperty = new PropertyBool();
		/// <summary>
		/// The per-source flags from here on are bit tests on the eQuickMove mask returned for the
		/// item. They are written only when the item state is exactly IsGetItem; for any other
		/// state they keep their earlier values.
		/// </summary>
		public PropertyBool IsShowGetItemShopProperty
		{
			get
			{
				return this._privateIsShowGetItemShopProperty;
			}
		}
		public bool IsShowGetItemShop
		{
			get
			{
				return this.IsShowGetItemShopProperty.GetValue();
			}
			set
			{
				this.IsShowGetItemShopProperty.SetValue(value);
			}
		}

		//획득 가능 장소 - 지평선 농장
		private readonly PropertyBool _privateIsShowGetItemFarmProperty = new PropertyBool();
		public PropertyBool IsShowGetItemFarmProperty
		{
			get
			{
				return this._privateIsShowGetItemFarmProperty;
			}
		}
		public bool IsShowGetItemFarm
		{
			get
			{
				return this.IsShowGetItemFarmProperty.GetValue();
			}
			set
			{
				this.IsShowGetItemFarmProperty.SetValue(value);
			}
		}

		//획득 가능 장소	-	마을가게
		private readonly PropertyBool _privateIsShowGetItemMarketProperty = new PropertyBool();
		public PropertyBool IsShowGetItemMarketProperty
		{
			get
			{
				return this._privateIsShowGetItemMarketProperty;
			}
		}
		public bool IsShowGetItemMarket
		{
			get
			{
				return this.IsShowGetItemMarketProperty.GetValue();
			}
			set
			{
				this.IsShowGetItemMarketProperty.SetValue(value);
			}
		}

		//획득 가능 장소 - 의뢰
		private readonly PropertyBool _privateIsShowGetItemRequestProperty = new PropertyBool();
		public PropertyBool IsShowGetItemRequestProperty
		{
			get
			{
				return this._privateIsShowGetItemRequestProperty;
			}
		}
		public bool IsShowGetItemRequest
		{
			get
			{
				return this.IsShowGetItemRequestProperty.GetValue();
			}
			set
			{
				this.IsShowGetItemRequestProperty.SetValue(value);
			}
		}

		//획득 가능 장소 - 제작
		private readonly PropertyBool _privateIsShowGetItemCraftingProperty = new PropertyBool();
		public PropertyBool IsShowGetItemCraftingProperty
		{
			get
			{
				return this._privateIsShowGetItemCraftingProperty;
			}
		}
		public bool IsShowGetItemCrafting
		{
			get
			{
				return this.IsShowGetItemCraftingProperty.GetValue();
			}
			set
			{
				this.IsShowGetItemCraftingProperty.SetValue(value);
			}
		}

		//획득 가능 장소 - 상점주인
		private readonly PropertyBool _privateIsShowGetItemShopNpcProperty = new PropertyBool();
		public PropertyBool IsShowGetItemShopNpcProperty
		{
			get
			{
				return this._privateIsShowGetItemShopNpcProperty;
			}
		}
		public bool IsShowGetItemShopNpc
		{
			get
			{
				return this.IsShowGetItemShopNpcProperty.GetValue();
			}
			set
			{
				this.IsShowGetItemShopNpcProperty.SetValue(value);
			}
		}

		//획득 가능 장소 - 지인방문
		private readonly PropertyBool _privateIsShowGetItemFriendVisitProperty = new PropertyBool();
		public PropertyBool IsShowGetItemFriendVisitProperty
		{
			get
			{
				return this._privateIsShowGetItemFriendVisitProperty;
			}
		}
		public bool IsShowGetItemFriendVisit
		{
			get
			{
				return this.IsShowGetItemFriendVisitProperty.GetValue();
			}
			set
			{
				this.IsShowGetItemFriendVisitProperty.SetValue(value);
			}
		}

		//획득 가능 장소 - 인벤토리
		private readonly PropertyBool _privateIsShowGetItemInvenProperty = new PropertyBool();
		public PropertyBool IsShowGetItemInvenProperty
		{
			get
			{
				return this._privateIsShowGetItemInvenProperty;
			}
		}
		public bool IsShowGetItemInven
		{
			get
			{
				return this.IsShowGetItemInvenProperty.GetValue();
			}
			set
			{
				this.IsShowGetItemInvenProperty.SetValue(value);
			}
		}

		//획득 가능 장소 - 럭키박스
		private readonly PropertyBool _privateIsShowGetItemLuckyBoxProperty = new PropertyBool();
		public PropertyBool IsShowGetItemLuckyBoxProperty
		{
			get
			{
				return this._privateIsShowGetItemLuckyBoxProperty;
			}
		}
		public bool IsShowGetItemLuckyBox
		{
			get
			{
				return this.IsShowGetItemLuckyBoxProperty.GetValue();
			}
			set
			{
				this.IsShowGetItemLuckyBoxProperty.SetValue(value);
			}
		}

		// 미리 보기 버튼 보여주기
		private readonly PropertyBool _privateIsShowPreviewButtonProperty = new PropertyBool();
		/// <summary>
		/// Shown for place items and clothing items.
		/// </summary>
		public PropertyBool IsShowPreviewButtonProperty
		{
			get
			{
				return this._privateIsShowPreviewButtonProperty;
			}
		}
		public bool IsShowPreviewButton
		{
			get
			{
				return this.IsShowPreviewButtonProperty.GetValue();
			}
			set
			{
				this.IsShowPreviewButtonProperty.SetValue(value);
			}
		}

		//생산 시간 보여주기
		private readonly PropertyBool _privateIsShowProductTimeProperty = new PropertyBool();
		/// <summary>
		/// Plain production time flag. SetTimeFoodInfo turns it off in favour of
		/// IsShowProductBuffTime when buffs shorten the growth time.
		/// </summary>
		public PropertyBool IsShowProductTimeProperty
		{
			get
			{
				return this._privateIsShowProductTimeProperty;
			}
		}
		public bool IsShowProductTime
		{
			get
			{
				return this.IsShowProductTimeProperty.GetValue();
			}
			set
			{
				this.IsShowProductTimeProperty.SetValue(value);
			}
		}

		//생산 버프 시간 보여주기
		private readonly PropertyBool _privateIsShowProductBuffTimeProperty = new PropertyBool();
		public PropertyBool IsShowProductBuffTimeProperty
		{
			get
			{
				return this._privateIsShowProductBuffTimeProperty;
			}
		}
		public bool IsShowProductBuffTime
		{
			get
			{
				return this.IsShowProductBuffTimeProperty.GetValue();
			}
			set
			{
				this.IsShowProductBuffTimeProperty.SetValue(value);
			}
		}

		//생산 시간
		private readonly PropertyString _privateProductTimeTextProperty = new PropertyString();
		/// <summary>
		/// Production time label. It holds either the buffed or the unbuffed growth time.
		/// </summary>
		public PropertyString ProductTimeTextProperty
		{
			get
			{
				return this._privateProductTimeTextProperty;
			}
		}
		public string ProductTimeText
		{
			get
			{
				return this.ProductTimeTextProperty.GetValue();
			}
			set
			{
				this.ProductTimeTextProperty.SetValue(value);
			}
		}

		//먹이기
		private readonly PropertyBool _privateIsShowEatProperty = new PropertyBool();
		/// <summary>
		/// Eat flag for eatable items shown as field objects. IsShowFood covers eatable items
		/// outside the field.
		/// </summary>
		public PropertyBool IsShowEatProperty
		{
			get
			{
				return this._privateIsShowEatProperty;
			}
		}
		public bool IsShowEat
		{
			get
			{
				return this.IsShowEatProperty.GetValue();
			}
			set
			{
				this.IsShowEatProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Remaining and maximum counts as "remain/max", for example 2/5.
		/// </summary>
		private readonly PropertyString _privateEatCountTextProperty = new PropertyString();
		public PropertyString EatCountTextProperty
		{
			get
			{
				return this._privateEatCountTextProperty;
			}
		}
		public string EatCountText
		{
			get
			{
				return this.EatCountTextProperty.GetValue();
			}
			set
			{
				this.EatCountTextProperty.SetValue(value);
			}
		}

		//먹이
		private readonly PropertyBool _privateIsShowFoodProperty = new PropertyBool();
		public PropertyBool IsShowFoodProperty
		{
			get
			{
				return this._privateIsShowFoodProperty;
			}
		}
		public bool IsShowFood
		{
			get
			{
				return this.IsShowFoodProperty.GetValue();
			}
			set
			{
				this.IsShowFoodProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Maximum eat count alone, as plain text.
		/// </summary>
		private readonly PropertyString _privateFoodCountTextProperty = new PropertyString();
		public PropertyString FoodCountTextProperty
		{
			get
			{
				return this._privateFoodCountTextProperty;
			}
		}
		public string FoodCountText
		{
			get
			{
				return this.FoodCountTextProperty.GetValue();
			}
			set
			{
				this.FoodCountTextProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Copied from the remainFoodCount argument of ShowItemInfo.
		/// </summary>
		private readonly PropertyInt _privateRemainFoodCountProperty = new PropertyInt();
		public PropertyInt RemainFoodCountProperty
		{
			get
			{
				return this._privateRemainFoodCountProperty;
			}
		}
		public int RemainFoodCount
		{
			get
			{
				return this.RemainFoodCountProperty.GetValue();
			}
			set
			{
				this.RemainFoodCountProperty.SetValue(value);
			}
		}

		/// <summary>
		/// The item data's EatableCnt.
		/// </summary>
		private readonly PropertyInt _privateMaxFoodCountProperty = new PropertyInt();
		public PropertyInt MaxFoodCountProperty
		{
			get
			{
				return this._privateMaxFoodCountProperty;
			}
		}
		public int MaxFoodCount
		{
			get
			{
				return this.MaxFoodCountProperty.GetValue();
			}
			set
			{
				this.MaxFoodCountProperty.SetValue(value);
			}
		}

		//먹이 버튼 보여주기
		private readonly PropertyBool _privateIsShowFoodButtonProperty = new PropertyBool();
		/// <summary>
		/// Shown only for the player's own eatable field objects, and only when the caller passes
		/// showFoodButton as true.
		/// </summary>
		public PropertyBool IsShowFoodButtonProperty
		{
			get
			{
				return this._privateIsShowFoodButtonProperty;
			}
		}
		public bool IsShowFoodButton
		{
			get
			{
				return this.IsShowFoodButtonProperty.GetValue();
			}
			set
			{
				this.IsShowFoodButtonProperty.SetValue(value);
			}
		}

		//사진공유 price type
		private readonly EZData.Property<ZenteDex.GameData.Ref_PriceType> _privateSharePriceTypeProperty = new EZData.Property<ZenteDex.GameData.Ref_PriceType>();
		/// <summary>
		/// Price type for photo sharing. It comes from one game feed record, or defaults to HEART
		/// with value 0 when that record is missing.
		/// </summary>
		public EZData.Property<ZenteDex.GameData.Ref_PriceType> SharePriceTypeProperty
		{
			get
			{
				return this._privateSharePriceTypeProperty;
			}
		}
		public ZenteDex.GameData.Ref_PriceType SharePriceType
		{
			get
			{
				return this.SharePriceTypeProperty.GetValue();
			}
			set
			{
				this.SharePriceTypeProperty.SetValue(value);
			}
		}

		//사진공유 PriceIconName
		private readonly PropertyString _privateSharePriceIconNameProperty = new PropertyString();
		/// <summary>
		/// Medium icon of SharePriceType's price type record, or empty when that record is missing.
		/// </summary>
		public PropertyString SharePriceIconNameProperty
		{
			get
			{
				return this._privateSharePriceIconNameProperty;
			}
		}
		public string SharePriceIconName
		{
			get
			{
				return this.SharePriceIconNameProperty.GetValue();
			}
			set
			{
				this.SharePriceIconNameProperty.SetValue(value);
			}
		}

		//사진공유 PriceValue
		private readonly PropertyInt _privateSharePriceValueProperty = new PropertyInt();
		public PropertyInt SharePriceValueProperty
		{
			get
			{
				return this._privateSharePriceValueProperty;
			}
		}
		public int SharePriceValue
		{
			get
			{
				return this.SharePriceValueProperty.GetValue();
			}
			set
			{
				this.SharePriceValueProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Bonus slots rebuilt by SetTimeFoodInfo. Item slots come first, marked with PriceType Max
		/// and price 0. Currency slots follow, with item id and count 0.
		/// </summary>
		public List<CDFoodEmptyBonusSlot> FoodEmptyBonusSlotList = new List<CDFoodEmptyBonusSlot>();

		/// <summary>
		/// Base farm experience with a plus sign when positive, for example +50.
		/// </summary>
		private readonly PropertyString _privateExpTextProperty = new PropertyString();
		public PropertyString ExpTextProperty
		{
			get
			{
				return this._privateExpTextProperty;
			}
		}
		public string ExpText
		{
			get
			{
				return this.ExpTextProperty.GetValue();
			}
			set
			{
				this.ExpTextProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsShowExpProperty = new PropertyBool();
		public PropertyBool IsShowExpProperty
		{
			get
			{
				return this._privateIsShowExpProperty;
			}
		}
		public bool IsShowExp
		{
			get
			{
				return this.IsShowExpProperty.GetValue();
			}
			set
			{
				this.IsShowExpProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Extra experience from the farm experience buff, in parentheses, for example (+10).
		/// </summary>
		private readonly PropertyString _privateBuffExpTextProperty = new PropertyString();
		public PropertyString BuffExpTextProperty
		{
			get
			{
				return this._privateBuffExpTextProperty;
			}
		}
		public string BuffExpText
		{
			get
			{
				return this.BuffExpTextProperty.GetValue();
			}
			set
			{
				this.BuffExpTextProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsShowBuffExpProperty = new PropertyBool();
		public PropertyBool IsShowBuffExpProperty
		{
			get
			{
				return this._privateIsShowBuffExpProperty;
			}
		}
		public bool IsShowBuffExp
		{
			get
			{
				return this.IsShowBuffExpProperty.GetValue();
			}
			set
			{
				this.IsShowBuffExpProperty.SetValue(value);
			}
		}

		//가격 타입아이콘 정보
		private readonly PropertyString _privateSmallIconNameProperty = new PropertyString();
		/// <summary>
		/// Small icon of the buy price type, set together with PriceValue.
		/// </summary>
		public PropertyString SmallIconNameProperty
		{
			get
			{
				return this._privateSmallIconNameProperty;
			}
		}
		public string SmallIconName
		{
			get
			{
				return this.SmallIconNameProperty.GetValue();
			}
			set
			{
				this.SmallIconNameProperty.SetValue(value);
			}
		}

		//신비한 별 구매 불가 여부
		private readonly PropertyBool _privateIsSoldOut_LuckyBoxProperty = new PropertyBool();
		/// <summary>
		/// Result of the IsSoldOut_LuckyBox bit test on the item state passed to ShowItemInfo.
		/// </summary>
		public PropertyBool IsSoldOut_LuckyBoxProperty
		{
			get
			{
				return this._privateIsSoldOut_LuckyBoxProperty;
			}
		}
		public bool IsSoldOut_LuckyBox
		{
			get
			{
				return this.IsSoldOut_LuckyBoxProperty.GetValue();
			}
			set
			{
				this.IsSoldOut_LuckyBoxProperty.SetValue(value);
			}
		}

		//가격 정보
		private readonly PropertySafeInt _privatePriceValueProperty = new PropertySafeInt();
		/// <summary>
		/// Purchase price after discount. The backing object is a PropertySafeInt, while the
		/// accessor exposes a plain int.
		/// </summary>
		public PropertySafeInt PriceValueProperty
		{
			get
			{
				return this._privatePriceValueProperty;
			}
		}
		public int PriceValue
		{
			get
			{
				return this.PriceValueProperty.GetValue();
			}
			set
			{
				this.PriceValueProperty.SetValue(value);
			}
		}

		//먹이가 잠긴 칸인지 아닌지
		private readonly PropertyBool _privateIsLockFoodProperty = new PropertyBool();
		public PropertyBool IsLockFoodProperty
		{
			get
			{
				return this._privateIsLockFoodProperty;
			}
		}
		public bool IsLockFood
		{
			get
			{
				return this.IsLockFoodProperty.GetValue();
			}
			set
			{
				this.IsLockFoodProperty.SetValue(value);
			}
		}

		//언락 조건
		private readonly PropertyBool _privateIsUnlockFoodProperty = new PropertyBool();
		public PropertyBool IsUnlockFoodProperty
		{
			get
			{
				return this._privateIsUnlockFoodProperty;
			}
		}
		public bool IsUnlockFood
		{
			get
			{
				return this.IsUnlockFoodProperty.GetValue();
			}
			set
			{
				this.IsUnlockFoodProperty.SetValue(value);
			}
		}

		/// <summary>
		/// True for color potion items.
		/// </summary>
		private readonly PropertyBool _privateIsAbleDyePreviewProperty = new PropertyBool();
		public PropertyBool IsAbleDyePreviewProperty
		{
			get
			{
				return this._privateIsAbleDyePreviewProperty;
			}
		}
		public bool IsAbleDyePreview
		{
			get
			{
				return this.IsAbleDyePreviewProperty.GetValue();
			}
			set
			{
				this.IsAbleDyePreviewProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Top slot that shows the item itself. SetBaseItemInfo initializes it, and
		/// UpdateItemSlotCount refreshes its count.
		/// </summary>
		public CDOutGameItemSlot TopItemInfo = new CDOutGameItemSlot();
		/// <summary>
		/// 재료 정보창에 넘겨주는 조합법 데이터 리스트 변수
		/// </summary>
		public List<CDCraftingDetailSlot> ItemCraftingSlotList = new List<CDCraftingDetailSlot>();
		/// <summary>
		/// Preset colors of a color potion, in the order the item data lists them. The list is
		/// cleared when any listed color list has custom colors.
		/// </summary>
		public List<DBC_ColorListData> ItemColorSlotList = new List<DBC_ColorListData>();

		private static void InitItemInfo()
		{
		}
		/// <summary>
		/// Item record from the last ShowItemInfo call that found one; null before the first such
		/// call.
		/// </summary>
		public DBC_ItemData CurrentItemData { get { return m_CurrentItemData; } }
		/// <summary>
		/// Rebuilds the whole popup state for one item. Optional arguments let callers mark
		/// ownership, field placement, goods id, food counts, skin colors and whether the use, sell
		/// and food buttons may appear.
		/// </summary>
		public void ShowItemInfo(RsUIItemBuffSlot[] BuffSlots, int Item_ID, eItemState Item_State, bool IsMine = false, int Item_Count = 1,
			DateTime Item_BuffEndTime = new DateTime(), int GoodsId = 0, bool IsFieldObject=false,int remainFoodCount = 0, bool haveEatingUser = false, int SkinColorAId = 0, int SkinColorBId = 0, bool showSellButton = true, bool showUseButton = true, bool showFoodButton = false)
		{
			// An id of 0, or an id with no item record, returns before any state is touched, so
			// the previous item's state remains.
			if (Item_ID == 0)
			{
				return;
			}
			DBC_ItemData dbcItemData = DBC_ItemData.GetData(Item_ID);
			if (dbcItemData == null)
			{
				return;
			}
            // Stored before the helpers run, so UpdateItemSlotCount can later refresh counts for
            // this item.
            m_CurrentItemData = dbcItemData;
            // Order matters: the combined flags computed below read the visibility flags these
            // helpers set.
            SetBaseItemInfo(dbcItemData, Item_Count, SkinColorAId, SkinColorBId);
			SetBuffInfo(BuffSlots, dbcItemData, IsFieldObject);
			SetBuffTime(dbcItemData, Item_State, Item_BuffEndTime);
			SetCraftGrid(dbcItemData, IsFieldObject);
			SetColorInfo(dbcItemData);
			SetDecoInfo(dbcItemData);
			SetCountInfo(dbcItemData);
			SetGetItem(dbcItemData, Item_State);
			SetPreviewInfo(dbcItemData);
            SetTimeFoodInfo(dbcItemData, IsMine, IsFieldObject, remainFoodCount, haveEatingUser);
			SetExpInfo(dbcItemData);

            // Needs SetBaseItemInfo, SetDecoInfo and SetCountInfo to have run first.
            IsShowTopInfoWidget = IsShowDecoWidget || IsShowCountWidget || (TopItemInfo != null && TopItemInfo.IsShowSizeInfo);

			// Owned eatable field objects swap the button row for the food button.
			if (IsFieldObject && IsMine && dbcItemData.Eatable)
			{
				IsShowFoodButton = showFoodButton;
				IsShowButtonWidget = false;
			}
			else
			{
				IsShowFoodButton = false;
                IsShowButtonWidget = IsMine ? true : false;
			}
			// When the row is hidden, SetButton is skipped, so the individual button flags are not
			// recomputed here.
			if (IsShowButtonWidget)
			{
				SetButton(dbcItemData, Item_State);
			}
			// Caller overrides come after SetButton, so they take precedence over its choices.
			if (!showUseButton && !showSellButton)
			{
				IsShowButtonWidget = false;
			}
			if (!showUseButton)
			{
				IsShowButtonUsing = false;
			}
			if (!showSellButton)
			{
				IsShowButtonSmallSell = false;
				IsShowButtonCenterSell = false;
			}
			// Example: a place item not in use gets small sell and use from SetButton. With
			// showUseButton false, the use button is cleared above and the sell button moves to
			// the center here.
			if (!IsShowButtonUsing && IsShowButtonSmallSell)
			{
				IsShowButtonSmallSell = false;
				IsShowButtonCenterSell = true;
			}

			CurrentGoodsId = GoodsId;
			// A nonzero goods id means the item is offered for purchase, so price data is loaded.
			IsShowBuyingWidget = CurrentGoodsId == 0 ? false : true;
			if (IsShowBuyingWidget)
			{
				// If this price type lookup fails, the method returns at once. The parent widget,
				// sold-out and dye preview values below are then not updated for this call.
				DBC_PriceType dbcPriceType = DBC_PriceType.GetData((int)dbcItemData.BuyPriceType);
				if (dbcPriceType == null)
				{
					return;
				}
				PriceTypeData = dbcPriceType;
				SmallIconName = dbcPriceType.SmallIcon;
				// Example: a buy price of 100 and a count of 3 give 300. RsUtil.GetPriceValue then
				// combines that total with the item's shop discount from CDShop.
				int PriceVal = dbcItemData.BuyPriceValue * Item_Count;
				int itemDiscount = CDShop.Get.GetDisCountByItemId(dbcItemData.ItemId);
                PriceValue = RsUtil.GetPriceValue(PriceVal, itemDiscount);
			}
            // Computed last because it reads flags set by SetBuffInfo, SetCraftGrid, SetColorInfo
            // and SetTimeFoodInfo.
            IsShowParentWidget = IsShowBuffWidget || IsShowCraftingWidget || IsShowColorWidget || IsShowFoodBonusWidget || IsShowEatingUserWidget ? true : false;
            // The state can carry several eItemState bits, so only the sold-out bit is tested.
            IsSoldOut_LuckyBox = (Item_State & eItemState.IsSoldOut_LuckyBox) == eItemState.IsSoldOut_LuckyBox;

			IsAbleDyePreview = dbcItemData.UseAloneType == Type_ItemUseAloneType.COLORPOTION;
		}

		/// <summary>
		/// Passes straight to TopItemInfo and does nothing when that slot is null.
		/// </summary>
		public void SetBaseItemInfo(DBC_ItemData dbcItemData, int Item_Count = 1, int SkinColorAId = 0, int SkinColorBId = 0)
		{
			if (TopItemInfo != null)
			{
				TopItemInfo.InitItemSlot(dbcItemData, Item_Count, SkinColorAId, SkinColorBId);
			}
		}

		/// <summary>
		/// Refreshes the top slot count and, for the item from the last ShowItemInfo call, the
		/// limited count text. Before any such call only the slot is updated.
		/// </summary>
		public void UpdateItemSlotCount(int Item_Count)
		{
			if (TopItemInfo != null)
			{
				TopItemInfo.UpdateItemSlotCount(Item_Count);
			}
			if (m_CurrentItemData != null)
			{
				SetCountInfo(m_CurrentItemData);
			}
		}

		/// <summary>
		/// Picks which of the use, small sell and center sell buttons appear, their enabled states
		/// and the use button label, from the item type and state bits.
		/// </summary>
		public void SetButton(DBC_ItemData itemData, eItemState Item_State)
		{
			// An item already in use shows only the center sell button in the place, use and
			// clothing cases below.
			bool IsUsingState = (Item_State & eItemState.IsUseItem) == eItemState.IsUseItem ? true : false;
			// Enabled states are reset first so a previous item's disabled button does not carry
			// over.
			IsEnableButtonUsing = true;
			IsEnableSellButton = true;

			// Posted items get only the center sell button. The type switch is skipped, so
			// ButtonUsingText keeps its old value.
			if ((Item_State & eItemState.IsPost) == eItemState.IsPost)
			{
				IsShowButtonSmallSell = false;
				IsShowButtonUsing = false;
				IsShowButtonCenterSell = true;
				return;
			}

			// Item types not listed here leave all three show flags as they were.
			switch (itemData.ItemType)
			{
				// Material items cannot be used, so only the center sell button appears.
				case Ref_ItemType.MATERIALITEM:
					IsShowButtonSmallSell = false;
					IsShowButtonUsing = false;
					IsShowButtonCenterSell = true;
					break;
				// Example: a place item not in use shows Place and small sell. Once in use, both
				// are hidden and center sell shows instead. Selling stays enabled only if the item
				// data's IsSell is true.
				case Ref_ItemType.PLACEITEM:
					ButtonUsingText = RsString.Get(Ref_UIString.Btn_Item_Place);
					IsShowButtonSmallSell = IsUsingState == true ? false : true;
					IsShowButtonUsing = IsUsingState == true ? false : true;
					IsShowButtonCenterSell = IsUsingState == true ? true : false;
					IsEnableSellButton = itemData.IsSell;
					break;
				case Ref_ItemType.USEITEM:
					// Color potions are labelled Dye; every other use type, NONE included, is
					// labelled Use.
					if (itemData.UseAloneType == Type_ItemUseAloneType.NONE)
						ButtonUsingText = RsString.Get(Ref_UIString.Btn_Item_Use);
					else if (itemData.UseAloneType == Type_ItemUseAloneType.COLORPOTION)
					{
						ButtonUsingText = RsString.Get(Ref_UIString.Btn_Item_Dye);
					}
					else
					{
						ButtonUsingText = RsString.Get(Ref_UIString.Btn_Item_Use);
					}
					IsShowButtonUsing = IsUsingState == true ? false : true;
					IsShowButtonSmallSell = IsUsingState == true ? false : true;
					IsShowButtonCenterSell = IsUsingState == true ? true : false;
					// Only ticket items tie the sell button to IsSell; other use items keep
					// selling enabled.
					if (itemData.UseAloneType == Type_ItemUseAloneType.TICKET)
					{
						IsEnableSellButton = itemData.IsSell;
					}
					break;
				case Ref_ItemType.CLOTHITEM:
					// The IsEquip bit picks Take off versus Equip as the label.
					bool isWearItem = (Item_State & eItemState.IsEquip) == eItemState.IsEquip ? true : false;
					if (isWearItem)
					{
						ButtonUsingText = RsString.Get(Ref_UIString.Btn_Item_Takeoff);
					}
					else
					{
						ButtonUsingText = RsString.Get(Ref_UIString.Btn_Item_Equip);
					}
					IsShowButtonSmallSell = IsUsingState == true ? false : true;
					IsShowButtonUsing = IsUsingState == true ? false : true;
					IsShowButtonCenterSell = IsUsingState == true ? true : false;
					// The use button stays enabled only when the IsWear bit is present.
					IsEnableButtonUsing = (Item_State & eItemState.IsWear) == eItemState.IsWear ? true : false;
					break;
			}
		}

		public void SetBuffTime(DBC_ItemData dbcItemData, eItemState Item_State, DateTime Item_BuffEndTime)
		{
		}

        private DBC_ItemData m_CurrentItemData;
		/// <summary>
		/// Turns the item's buff ids and values into description and value strings and pushes them
		/// into the given UI buff slots.
		/// </summary>
		public void SetBuffInfo(RsUIItemBuffSlot[] BuffSlots, DBC_ItemData dbcItemData, bool IsFieldObject)
		{
			// Both arrays are sized from BuffDescArray, and BuffDescValueArray is read at the same
			// index, so it must be at least as long.
			string[] BuffDescStrArray = new string[dbcItemData.BuffDescArray.Length];
			string[] BuffValueStrArray = new string[dbcItemData.BuffDescArray.Length];
			for (int ArrayCount = 0; ArrayCount < dbcItemData.BuffDescArray.Length; ArrayCount++)
			{
				Ref_BuffDesc BuffDescId = dbcItemData.BuffDescArray[ArrayCount];
				int itemBuffValue = dbcItemData.BuffDescValueArray[ArrayCount];

				DBC_BuffDesc dbcBuffDesc = DBC_BuffDesc.GetData((int)BuffDescId);
				DBC_ValueFormatType dbcValueFormatType = DBC_ValueFormatType.GetData((int)dbcBuffDesc.ValueFormat);

				// When the description embeds the value, the formatted value fills the {0}
				// placeholder and the separate value column is empty. Otherwise the two are shown
				// apart.
				if (dbcBuffDesc.ValueInDesc)
				{
					BuffDescStrArray[ArrayCount] = string.Format(dbcBuffDesc.Desc, RsUtil.GetBuffValueFormat(dbcValueFormatType, itemBuffValue));
					BuffValueStrArray[ArrayCount] = string.Empty;
				}
				else
				{
					BuffDescStrArray[ArrayCount] = dbcBuffDesc.Desc;
					BuffValueStrArray[ArrayCount] = RsUtil.GetBuffValueFormat(dbcValueFormatType, itemBuffValue);
				}
			}
			// With no buffs the widget is hidden and the slots are left untouched.
			if (BuffDescStrArray.Length <= 0)
			{
				IsShowBuffWidget = false;
			}
			else
			{
				// Eatable field objects hide the buff list even when buffs exist.
				IsShowBuffWidget = IsFieldObject && dbcItemData.Eatable ? false : true;
				// Example: two buffs and three slots fill slots 0 and 1 and clear slot 2 with
				// false and null. Buffs beyond the slot count are not shown.
				for (int SlotCount = 0; SlotCount < BuffSlots.Length; SlotCount++)
				{
					CDItemInfoBuffSlot context = BuffSlots[SlotCount].GetContext<CDItemInfoBuffSlot>();
					if (BuffDescStrArray.Length > SlotCount)
					{
						context.SetItemBuffInfo(true, BuffDescStrArray[SlotCount], BuffValueStrArray[SlotCount]);
					}
					else
					{
						context.SetItemBuffInfo(false, null, null);
					}
				}
			}
		}

		/// <summary>
		/// Recomputes the label from the current time on each call, so the label only changes when
		/// this is called again. Example: a gap of 1 day, 2 hours, 3 minutes and 4 seconds is
		/// passed as 1, 2, 3, 4.
		/// </summary>
		public void UpdateBuffTimeLabel()
		{
			GapTime = BuffEndTime - RsTimeSystem.UtcNow;
			BuffTimeText = RsUtil.GetLabelTime(GapTime.Days, GapTime.Hours, GapTime.Minutes, GapTime.Seconds, false);
		}

		/// <summary>
		/// Rebuilds the crafting detail list from the crafting ids that RsNetGameData links to this
		/// item.
		/// </summary>
		public void SetCraftGrid(DBC_ItemData dbcItemData, bool IsFieldObject)
		{
			// Cleared first so slots from a previous item never remain.
			ItemCraftingSlotList.Clear();
			var CraftItemDict = RsNetGameData.Get.GetCraftItemIDList(dbcItemData.ItemId);
			// A null dictionary means no crafting data, so the widget is hidden.
			if (CraftItemDict == null)
			{
				IsShowCraftingWidget = false;
				return;
			}
			// Eatable field objects hide the crafting widget, although the list is still filled.
			IsShowCraftingWidget = IsFieldObject && dbcItemData.Eatable ? false : true;
			foreach (var ItemInfo in CraftItemDict)
			{
				DBC_CraftingData dbcCraftingData = DBC_CraftingData.GetData(ItemInfo.Value);
				// The first id without a crafting record stops the loop, leaving only the slots
				// added before it.
				if (dbcCraftingData == null)
				{
					return;
				}
				ItemCraftingSlotList.Add(new CDCraftingDetailSlot(dbcCraftingData));
			}
		}

		/// <summary>
		/// Sets color potion choices, gender and wear flags, dye abilities and, for clothing, the A
		/// and B skin color swatches.
		/// </summary>
		public void SetColorInfo(DBC_ItemData dbcItemData)
		{
			if (dbcItemData == null)
			{
				return;
			}
			switch (dbcItemData.UseAloneType)
			{
				case Type_ItemUseAloneType.COLORPOTION:
					IsShowColorWidget = true;
					break;
				default:
					IsShowColorWidget = false;
					break;
			}

			if (IsShowColorWidget)
			{
				// Both lists are reset before the scan so only this potion's colors remain.
				ItemColorSlotList.Clear();
				DyeCustomColorListData = null;
				IsCustomColor = false;

				for (int i = 0; i < dbcItemData.DyeColorIdListArray.Length; ++i)
				{
					int discId = dbcItemData.DyeColorIdListArray[i];
					DBC_ColorListData itemColorData = DBC_ColorListData.GetData(discId);
					// The first color list with custom colors switches to custom mode and discards
					// presets collected so far. Example: ids X, Y, Z where Y has custom colors
					// leave the list empty and store Y.
					if(itemColorData != null && itemColorData.CustomColorsCnt > 0)
					{
						ItemColorSlotList.Clear();
						DyeCustomColorListData = itemColorData;
						IsCustomColor = true;
						break;
					}
					ItemColorSlotList.Add(itemColorData);
				}
			}

			// Reset before the scan so flags from a previous item do not leak.
			IsUseBoy = false;
			IsUseGirl = false;
			IsPossibleWear = false;
			// The player's character id, compared directly with each required body type.
			Ref_CharData myCharDataKey = (Ref_CharData)RsGlobalUserMgr.Get.MyData.Char.Char_ID;
			foreach (Ref_CharData charDataKey in dbcItemData.ReqBodyTypeArray)
			{
				if (charDataKey == Ref_CharData.BOY01)
				{
					IsUseBoy = true;
				}
				else if (charDataKey == Ref_CharData.GIRL01)
				{
					IsUseGirl = true;
				}
				if (myCharDataKey == charDataKey)
				{
					IsPossibleWear = true;
				}
			}

			// Example: BOY01 only shows the widget. Both, or neither, hide it.
			IsShowGenderWidget = (IsUseBoy && IsUseGirl) || (!IsUseBoy && !IsUseGirl) ? false : true;

			IsPossibleDye = dbcItemData.IsSkinColorA || dbcItemData.IsSkinColorB;

			IsDyeingHair = dbcItemData.IsDyeingHair;
			IsDyeingCloth = dbcItemData.IsDyeingCloth;
			IsDyeingEye = dbcItemData.IsDyeingEye;

			// For clothing, a nonzero color id on the window's current unique item takes
			// precedence over the item data's default id.
			if (dbcItemData.ItemType == Ref_ItemType.CLOTHITEM)
			{
				ClothCustomColorListData = null;
				int skinColorAId = (RsUIMode.WindowItemInfo.CurrentUniqItem != null && RsUIMode.WindowItemInfo.CurrentUniqItem.SkinColorIdA != 0) ? RsUIMode.WindowItemInfo.CurrentUniqItem.SkinColorIdA : dbcItemData.SkinColorAId;
				if (skinColorAId != 0)
				{
					DBC_ColorListData dbcColorListData = DBC_ColorListData.GetData(skinColorAId);
					// A color list with custom colors has no single swatch, so it is stored and
					// swatch A is hidden.
					if(dbcColorListData != null && dbcColorListData.CustomColorsCnt > 0)
					{
						ClothCustomColorListData = dbcColorListData;
						IsShowSkinColorA = false;
					}
					else
					{
						IsShowSkinColorA = skinColorAId != 0 ? true : false;
						if (IsShowSkinColorA)
						{
							SkinColorA = RsUtil.GetColorById(skinColorAId);
						}
					}
				}
				else
				{
					IsShowSkinColorA = false;
				}

				int skinColorBId = (RsUIMode.WindowItemInfo.CurrentUniqItem != null && RsUIMode.WindowItemInfo.CurrentUniqItem.SkinColorIdB != 0) ? RsUIMode.WindowItemInfo.CurrentUniqItem.SkinColorIdB : dbcItemData.SkinColorBId;
				if (skinColorBId != 0)
				{
					DBC_ColorListData dbcColorListData = DBC_ColorListData.GetData(skinColorBId);
					// When B has custom colors and swatch A was shown, A's color moves into the B
					// swatch and swatch A is hidden. Otherwise swatch B is hidden.
					if (dbcColorListData != null && dbcColorListData.CustomColorsCnt > 0)
					{
						ClothCustomColorListData = dbcColorListData;
						if(IsShowSkinColorA)
						{
							IsShowSkinColorA = false;
							SkinColorB = SkinColorA;
							IsShowSkinColorB = true;
						}
						else
						{
							IsShowSkinColorB = false;
						}
					}
					else
					{
						IsShowSkinColorB = skinColorBId != 0 ? true : false;
						if (IsShowSkinColorB)
						{
							SkinColorB = RsUtil.GetColorById(skinColorBId);
						}
					}
				}
				else
				{
					IsShowSkinColorB = false;
				}
				// Color potions hide the skin color widget even for clothing.
				IsShowSkinColorWidget = dbcItemData.UseAloneType == Type_ItemUseAloneType.COLORPOTION ? false : true;
			}
			else
			{
				IsShowSkinColorWidget = false;
			}
		}

		/// <summary>
		/// Sets the deco point widget, its signed text and a text color chosen from the point's
		/// sign and the player's deco state.
		/// </summary>
		public void SetDecoInfo(DBC_ItemData dbcItemData)
		{
			if (dbcItemData == null)
			{
				return;
			}
			// A zero deco point hides the widget, but text and color are still computed.
			IsShowDecoWidget = dbcItemData.DecoPoint == 0 ? false : true;
			ItemDecoPoint = dbcItemData.DecoPoint > 0 ? string.Format("+{0}", dbcItemData.DecoPoint) : dbcItemData.DecoPoint.ToString();
			bool IsParseColor;
			UnityEngine.Color outColor;
			string htmlStringColor = string.Empty;
			// Points of 0 or more always take the first color. A negative point's color depends on
			// the player's calculated deco point for this item.
			if (dbcItemData.DecoPoint >= 0)
			{
				htmlStringColor = "#E66767FF";
			}
			else
			{
				int HomeDecoPoint = RsGlobalUserMgr.Get.MyData.GetCalculateDecoPoint(dbcItemData.ItemId);
				if (HomeDecoPoint >= 0)
				{
					htmlStringColor = "#3580acFF";
				}
				else
				{
					htmlStringColor = "#B2A6A5FF";
				}
			}
			// A deco penalty overrides every earlier choice with the same color used for a
			// negative home total.
			if (RsGlobalUserMgr.Get.MyData.IsCheckDecoPenalty(dbcItemData.ItemId))
			{
				htmlStringColor = "#B2A6A5FF";
			}
			IsParseColor = ColorUtility.TryParseHtmlString(htmlStringColor, out outColor);
			if (IsParseColor)
			{
				ItemDecoColor = outColor;
			}
		}

		/// <summary>
		/// Shows where the item can be obtained, using the quick-move flags RsGetItemMgr returns.
		/// </summary>
		public void SetGetItem(DBC_ItemData dbcItemData, eItemState Item_State)
		{
			// Compared with equality, not a bit test, so a state that combines IsGetItem with
			// other bits hides the widget.
			IsShowGetItemWidget = Item_State == eItemState.IsGetItem ? true : false;
			if (Item_State == eItemState.IsGetItem)
			{
				eQuickMove QuickMove = RsGetItemMgr.GetItemQuickMove(dbcItemData.ItemId, Item_State);
				// No sources at all hide the widget; the per-source flags are then all false.
				if (QuickMove == eQuickMove.None)
				{
					IsShowGetItemWidget = false;
				}
				IsShowGetItemShop = (QuickMove & eQuickMove.Shop) == eQuickMove.Shop ? true : false;
				IsShowGetItemFarm = (QuickMove & eQuickMove.Farm) == eQuickMove.Farm ? true : false;
				IsShowGetItemMarket = (QuickMove & eQuickMove.Market) == eQuickMove.Market ? true : false;
				IsShowGetItemRequest = (QuickMove & eQuickMove.Request) == eQuickMove.Request ? true : false;
				IsShowGetItemCrafting = (QuickMove & eQuickMove.Crafting) == eQuickMove.Crafting ? true : false;
				IsShowGetItemShopNpc = (QuickMove & eQuickMove.ShopNpc) == eQuickMove.ShopNpc ? true : false;
				IsShowGetItemFriendVisit = (QuickMove & eQuickMove.FriendVisit) == eQuickMove.FriendVisit ? true : false;
				IsShowGetItemInven = (QuickMove & eQuickMove.Inven) == eQuickMove.Inven ? true : false;
				IsShowGetItemLuckyBox = (QuickMove & eQuickMove.LuckyBox) == eQuickMove.LuckyBox ? true : false;
			}
		}

		/// <summary>
		/// Preview applies only to place and clothing items; a null record hides the button.
		/// </summary>
		public void SetPreviewInfo(DBC_ItemData dbcItemData)
		{
            IsShowPreviewButton = (dbcItemData != null && (dbcItemData.ItemType == Ref_ItemType.PLACEITEM || dbcItemData.ItemType == Ref_ItemType.CLOTHITEM)) ? true : false;
		}

        /// <summary>
        /// Sets production time, eat and food flags and counts, food bonus slots, and the photo
        /// share price.
        /// </summary>
        public void SetTimeFoodInfo(DBC_ItemData dbcItemData, bool IsMine, bool IsFieldObject, int remainFoodCount, bool haveEatingUser)
		{
			// Only producing place items with a farm id can show a production time.
			IsShowProductTime = dbcItemData.ItemType == Ref_ItemType.PLACEITEM && dbcItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE && dbcItemData.FarmId != 0;
			IsShowProductBuffTime = false;
			// Eat and food are mutually exclusive on IsFieldObject, and both are off for producing
			// items.
			IsShowEat = IsShowProductTime == false && IsFieldObject && dbcItemData.Eatable ? true : false;
            IsShowFood = IsShowProductTime == false && IsFieldObject == false && dbcItemData.Eatable ? true : false;
            IsShowFoodBonusWidget = IsShowProductTime == false && dbcItemData.Eatable;
            IsShowEatingUserWidget = haveEatingUser;

            RemainFoodCount = remainFoodCount;
            MaxFoodCount = dbcItemData.EatableCnt;

            DBC_FarmData dbcFarmData = DBC_FarmData.GetData(dbcItemData.FarmId,false);
			// A missing farm record hides the production time.
			if (dbcFarmData == null)
			{
				IsShowProductTime = false;
			}
			//생산시간 표시
			if (IsShowProductTime && dbcFarmData != null)
			{
				// A flat reduction is applied first, then a percentage. Example: growth 600, flat
				// buff 60 gives 540, and 10 percent gives 540*90/100 = 486, so the buffed label
				// shows 486. The two variable names differ only in the case of the first letter.
				var BuffValue = RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_FARMTIME);
				int CalculatedGrowthTime = Mathf.Max(0, dbcFarmData.GrowthTime - BuffValue);
				var BuffValue_Percentage = RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_FARMTIME_PERCENTAGE);
				var calculatedGrowthTime = Mathf.Max(0, CalculatedGrowthTime * (100 - BuffValue_Percentage) / 100);
				// Without buffs the result equals GrowthTime, so the plain label shows the
				// unbuffed time.
				if (dbcFarmData.GrowthTime > calculatedGrowthTime)
				{
					IsShowProductTime = false;
					IsShowProductBuffTime = true;
					ProductTimeText = RsUtil.GetLabelTime(calculatedGrowthTime);
				}
				else
				{
					ProductTimeText = RsUtil.GetLabelTime(dbcFarmData.GrowthTime);
				}
			}

			//먹기 횟수 표시
			EatCountText = string.Format("{0}/{1}", RemainFoodCount, MaxFoodCount);

			//먹이기 횟수 표시
			FoodCountText = MaxFoodCount.ToString();

			//먹이량에 따른 보너스
			FoodEmptyBonusSlotList.Clear();
			// Bonus slots appear only for eatable items with a positive eat count.
			if (dbcItemData.Eatable == true & dbcItemData.EatableCnt > 0)
			{
				//1. 아이템 잠겨있는 칸 표시
				for (int i = 0; i < dbcItemData.EFBonusItemIdArray.Length; i++)
				{
					// Item ids and counts are paired by index. Example: three ids and two counts
					// give two slots.
					if (i < dbcItemData.EFBounsCntArray.Length)
					{
						CDFoodEmptyBonusSlot slot = new CDFoodEmptyBonusSlot();
						slot.ItemID = dbcItemData.EFBonusItemIdArray[i];
						slot.ItemCount = dbcItemData.EFBounsCntArray[i];

						slot.PriceType = Ref_PriceType.Max;
						slot.PriceValue = 0;

						FoodEmptyBonusSlotList.Add(slot);
					}
				}
				//2. 재화 잠겨있는 칸 표시
				for (int j = 0; j < dbcItemData.EFBonusRewPriceTypeListArray.Length; j++)
				{
					// Currency slots pair price types with values the same way, so the shorter
					// array sets the count.
					if (j < dbcItemData.EFBonusRewPriceValueListArray.Length)
					{
						CDFoodEmptyBonusSlot slot = new CDFoodEmptyBonusSlot();
						slot.ItemID = 0;
						slot.ItemCount = 0;

						slot.PriceType = dbcItemData.EFBonusRewPriceTypeListArray[j];
						slot.PriceValue = dbcItemData.EFBonusRewPriceValueListArray[j];

						FoodEmptyBonusSlotList.Add(slot);
					}
				}
			}

			//핸드폰 아이콘 세팅
			DBC_GameFeed dbcGameFeed = DBC_GameFeed.GetData(11);
			if (dbcGameFeed != null)
			{
				SharePriceType = dbcGameFeed.SharePriceType;
				SharePriceValue = dbcGameFeed.SharePriceValue;
			}
			else
			{
				SharePriceType = Ref_PriceType.HEART;
				SharePriceValue = 0;
			}

			// The icon lookup uses whichever price type was chosen above.
			DBC_PriceType dbcPriceType = DBC_PriceType.GetData((int)SharePriceType);
			if (dbcPriceType != null)
			{
				SharePriceIconName = dbcPriceType.MediumIcon;
			}
			else
			{
				SharePriceIconName = string.Empty;
			}
		}


		/// <summary>
		/// Shows base and buffed farm experience for producing place items; every other item hides
		/// both.
		/// </summary>
		public void SetExpInfo(DBC_ItemData dbcItemData)
		{
			if (dbcItemData.ItemType == Ref_ItemType.PLACEITEM && dbcItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
			{
				DBC_FarmData dbcFarmData = DBC_FarmData.GetData(dbcItemData.FarmId,false);
				// A missing farm record hides both labels and returns.
				if (dbcFarmData == null)
				{
					IsShowExp = false;
					IsShowBuffExp = false;
					return;
				}
				IsShowExp = dbcFarmData.UserExp > 0 ? true : false;
				ExpText = dbcFarmData.UserExp > 0 ? string.Format("+{0}", dbcFarmData.UserExp) : dbcFarmData.UserExp.ToString();
				// A negative buff counts as 0. Example: 50 experience with a 20 percent buff gives
				// 50*20/100 = 10, shown as (+10). Integer division drops fractions, so 7
				// experience at 10 percent gives 0 and hides the label.
				int FarmExpValue = dbcFarmData.UserExp * Math.Max(0, RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_FARMEXP)) / 100;
				IsShowBuffExp = FarmExpValue > 0 ? true : false;
				BuffExpText = FarmExpValue > 0 ? string.Format("(+{0})", FarmExpValue) : FarmExpValue.ToString();
			}
			else
			{
				IsShowExp = false;
				IsShowBuffExp = false;
			}
		}

		/// <summary>
		/// Shows a count only for limited items, using text from the player's data; null records
		/// leave the state unchanged.
		/// </summary>
		public void SetCountInfo(DBC_ItemData dbcItemData)
		{
            if(dbcItemData == null)
            {
                return;
            }
            IsShowCountWidget = dbcItemData.IsLimit;
            if (dbcItemData.IsLimit)
			{
                ItemCountText = RsGlobalUserMgr.Get.MyData.GetItemCountText(dbcItemData);
			}
		}
	}
}
