/*
 * Holds the timeline write view's state in one shared object reached through Get: feed, text,
 * price, item, upgrade, request, dye, achievement, market, share, square and box reward values.
 * Every value lives in an EZData Property object. A plain accessor forwards to that object's
 * GetValue or SetValue, so readers of either form see the same value. Init resets Desc, ItemName,
 * ItemDesc and most section flags. It leaves numbers, titles, icons, colors and share texts as
 * they were, so callers set those after Init whenever a fresh entry needs them.
 */
using UnityEngine;
using EZData;

using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
	public class CDTimelineWrite : Context
	{
		/// <summary>
		/// Creates the instance on the first read and hands back that same object on every later
		/// read. The class declares no constructor, so new CDTimelineWrite() still compiles, but it
		/// gives a separate object with its own Property objects.
		/// </summary>
		public static CDTimelineWrite Get
		{
			get
			{
				if ( m_instance == null )
				{
					m_instance = new CDTimelineWrite();
				}
				return m_instance;
			}
		}

		/// <summary>
		/// GameFeed is an int, while IsGameFeed and IsGameFeedShare are separate flags. Setting
		/// GameFeed changes neither flag, and Init resets none of the three, so they keep whatever
		/// the previous caller stored.
		/// </summary>
		PropertyInt _privateGameFeedProperty = new PropertyInt();

		public PropertyInt GameFeedProperty { get { return _privateGameFeedProperty; } }
		public int GameFeed { get { return GameFeedProperty.GetValue(); } set { GameFeedProperty.SetValue(value); } }

		/// <summary>
		/// This is not linked to CDTimeline.IsWrite. Each class owns its own PropertyBool, so the
		/// two flags can differ.
		/// </summary>
		PropertyBool _privateIsWriteProperty = new PropertyBool();

		public PropertyBool IsWriteProperty { get { return _privateIsWriteProperty; } }
		public bool IsWrite { get { return IsWriteProperty.GetValue(); } set { IsWriteProperty.SetValue(value); } }

		PropertyBool _privateIsGameFeedProperty = new PropertyBool();

		public PropertyBool IsGameFeedProperty { get { return _privateIsGameFeedProperty; } }
		public bool IsGameFeed { get { return IsGameFeedProperty.GetValue(); } set { IsGameFeedProperty.SetValue(value); } }

		PropertyBool _privateIsGameFeedShareProperty = new PropertyBool();

		public PropertyBool IsGameFeedShareProperty { get { return _privateIsGameFeedShareProperty; } }
		public bool IsGameFeedShare { get { return IsGameFeedShareProperty.GetValue(); } set { IsGameFeedShareProperty.SetValue(value); } }

		/// <summary>
		/// Title is a plain string store and is not cleared by Init, so a title from an earlier
		/// entry stays until it is overwritten.
		/// </summary>
		PropertyString _privateTitleProperty = new PropertyString();

		public PropertyString TitleProperty { get { return _privateTitleProperty; } }
		public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }

		/// <summary>
		/// Price and RemainText are stored exactly as given. There is no range check, so negative
		/// or very large values pass through unchanged, and Init resets neither.
		/// </summary>
		PropertyInt _privatePriceProperty = new PropertyInt();

		public PropertyInt PriceProperty { get { return _privatePriceProperty; } }
		public int Price { get { return PriceProperty.GetValue(); } set { PriceProperty.SetValue(value); } }

		PropertyInt _privateRemainTextProperty = new PropertyInt();

		public PropertyInt RemainTextProperty { get { return _privateRemainTextProperty; } }
		public int RemainText { get { return RemainTextProperty.GetValue(); } set { RemainTextProperty.SetValue(value); } }

		/// <summary>
		/// UpGradeLv, Levelup and UpgradeItemLevel are three separate ints. Writing one leaves the
		/// others as they were, and Init resets none of them.
		/// </summary>
		PropertyInt _privateUpGradeLvProperty = new PropertyInt();

		public PropertyInt UpGradeLvProperty { get { return _privateUpGradeLvProperty; } }
		public int UpGradeLv { get { return UpGradeLvProperty.GetValue(); } set { UpGradeLvProperty.SetValue(value); } }

		/// <summary>
		/// Desc, ItemName and ItemDesc are the only strings Init resets, each to an empty string
		/// rather than null.
		/// </summary>
		PropertyString _privateDescProperty = new PropertyString();

		public PropertyString DescProperty { get { return _privateDescProperty; } }
		public string Desc { get { return DescProperty.GetValue(); } set { DescProperty.SetValue(value); } }

		PropertyString _privateItemNameProperty = new PropertyString();

		public PropertyString ItemNameProperty { get { return _privateItemNameProperty; } }
		public string ItemName { get { return ItemNameProperty.GetValue(); } set { ItemNameProperty.SetValue(value); } }

		PropertyString _privateItemDescProperty = new PropertyString();

		public PropertyString ItemDescProperty { get { return _privateItemDescProperty; } }
		public string ItemDesc { get { return ItemDescProperty.GetValue(); } set { ItemDescProperty.SetValue(value); } }

		/// <summary>
		/// The icon name and its atlas are two separate values, so a caller changing the icon sets
		/// both. Type_AtlasType comes from ZenteDex.GameData, and Init resets neither value.
		/// </summary>
		PropertyString _privateLuckBoxIconNameProperty = new PropertyString();

		public PropertyString LuckBoxIconNameProperty { get { return _privateLuckBoxIconNameProperty; } }
		public string LuckBoxIconName { get { return LuckBoxIconNameProperty.GetValue(); } set { LuckBoxIconNameProperty.SetValue(value); } }

		Property< Type_AtlasType >_privateLuckBoxIconAtlasProperty = new Property< Type_AtlasType >();

		public Property< Type_AtlasType > LuckBoxIconAtlasProperty { get { return _privateLuckBoxIconAtlasProperty; } }
		public Type_AtlasType LuckBoxIconAtlas { get { return LuckBoxIconAtlasProperty.GetValue(); } set { LuckBoxIconAtlasProperty.SetValue(value); } }

		/// <summary>
		/// IsLevelup, IsRequest, IsItemSlot, IsObjectLevel, IsDyeColor, IsAchieve, IsMarket,
		/// IsField and IsLuckbox are independent flags that Init sets to false. Nothing here
		/// prevents more than one of them being true at the same time.
		/// </summary>
		PropertyBool _privateIsLevelupProperty = new PropertyBool();

		public PropertyBool IsLevelupProperty { get { return _privateIsLevelupProperty; } }
		public bool IsLevelup { get { return IsLevelupProperty.GetValue(); } set { IsLevelupProperty.SetValue(value); } }

		PropertyBool _privateIsRequestProperty = new PropertyBool();

		public PropertyBool IsRequestProperty { get { return _privateIsRequestProperty; } }
		public bool IsRequest { get { return IsRequestProperty.GetValue(); } set { IsRequestProperty.SetValue(value); } }

		PropertyBool _privateIsItemSlotProperty = new PropertyBool();

		public PropertyBool IsItemSlotProperty { get { return _privateIsItemSlotProperty; } }
		public bool IsItemSlot { get { return IsItemSlotProperty.GetValue(); } set { IsItemSlotProperty.SetValue(value); } }

		/// <summary>
		/// Init sets IsOpenContent to false but does not touch IsOpenContentMore below. The second
		/// flag keeps its last value across Init calls.
		/// </summary>
		PropertyBool _privateIsOpenContentProperty = new PropertyBool();

		public PropertyBool IsOpenContentProperty { get { return _privateIsOpenContentProperty; } }
		public bool IsOpenContent { get { return IsOpenContentProperty.GetValue(); } set { IsOpenContentProperty.SetValue(value); } }

		PropertyBool _privateIsOpenContentMoreProperty = new PropertyBool();

		public PropertyBool IsOpenContentMoreProperty { get { return _privateIsOpenContentMoreProperty; } }
		public bool IsOpenContentMore { get { return IsOpenContentMoreProperty.GetValue(); } set { IsOpenContentMoreProperty.SetValue(value); } }

		PropertyBool _privateIsObjectLevelProperty = new PropertyBool();

		public PropertyBool IsObjectLevelProperty { get { return _privateIsObjectLevelProperty; } }
		public bool IsObjectLevel { get { return IsObjectLevelProperty.GetValue(); } set { IsObjectLevelProperty.SetValue(value); } }

		PropertyBool _privateIsDyeColorProperty = new PropertyBool();

		public PropertyBool IsDyeColorProperty { get { return _privateIsDyeColorProperty; } }
		public bool IsDyeColor { get { return IsDyeColorProperty.GetValue(); } set { IsDyeColorProperty.SetValue(value); } }

		PropertyBool _privateIsAchieveProperty = new PropertyBool();

		public PropertyBool IsAchieveProperty { get { return _privateIsAchieveProperty; } }
		public bool IsAchieve { get { return IsAchieveProperty.GetValue(); } set { IsAchieveProperty.SetValue(value); } }

		PropertyBool _privateIsMarketProperty = new PropertyBool();

		public PropertyBool IsMarketProperty { get { return _privateIsMarketProperty; } }
		public bool IsMarket { get { return IsMarketProperty.GetValue(); } set { IsMarketProperty.SetValue(value); } }

		PropertyBool _privateIsFieldProperty = new PropertyBool();

		public PropertyBool IsFieldProperty { get { return _privateIsFieldProperty; } }
		public bool IsField { get { return IsFieldProperty.GetValue(); } set { IsFieldProperty.SetValue(value); } }

		PropertyBool _privateIsLuckboxProperty = new PropertyBool();

		public PropertyBool IsLuckboxProperty { get { return _privateIsLuckboxProperty; } }
		public bool IsLuckbox { get { return IsLuckboxProperty.GetValue(); } set { IsLuckboxProperty.SetValue(value); } }

		/// <summary>
		/// Init sets IsNewItemTag to true. It is the only flag Init turns on.
		/// </summary>
		PropertyBool _privateIsNewItemTagProperty = new PropertyBool();

		public PropertyBool IsNewItemTagProperty { get { return _privateIsNewItemTagProperty; } }
		public bool IsNewItemTag { get { return IsNewItemTagProperty.GetValue(); } set { IsNewItemTagProperty.SetValue(value); } }

		/// <summary>
		/// The Request_ values are plain stores. Request_Status is kept as a raw int with no check
		/// against any set of values, and the three icon names are independent strings that Init
		/// does not clear.
		/// </summary>
		PropertyInt _privateRequest_RewardValueProperty = new PropertyInt();

		public PropertyInt Request_RewardValueProperty { get { return _privateRequest_RewardValueProperty; } }
		public int Request_RewardValue { get { return Request_RewardValueProperty.GetValue(); } set { Request_RewardValueProperty.SetValue(value); } }

		PropertyInt _privateRequest_StatusProperty = new PropertyInt();

		public PropertyInt Request_StatusProperty { get { return _privateRequest_StatusProperty; } }
		public int Request_Status { get { return Request_StatusProperty.GetValue(); } set { Request_StatusProperty.SetValue(value); } }

		PropertyString _privateRequest_IconnameProperty = new PropertyString();

		public PropertyString Request_IconnameProperty { get { return _privateRequest_IconnameProperty; } }
		public string Request_Iconname { get { return Request_IconnameProperty.GetValue(); } set { Request_IconnameProperty.SetValue(value); } }

		PropertyString _privateRequest_IconnameAProperty = new PropertyString();

		public PropertyString Request_IconnameAProperty { get { return _privateRequest_IconnameAProperty; } }
		public string Request_IconnameA { get { return Request_IconnameAProperty.GetValue(); } set { Request_IconnameAProperty.SetValue(value); } }

		PropertyString _privateRequest_IconnameBProperty = new PropertyString();

		public PropertyString Request_IconnameBProperty { get { return _privateRequest_IconnameBProperty; } }
		public string Request_IconnameB { get { return Request_IconnameBProperty.GetValue(); } set { Request_IconnameBProperty.SetValue(value); } }

		/// <summary>
		/// Levelup is an int, distinct from the IsLevelup flag. Init resets the flag to false but
		/// leaves this number as it was.
		/// </summary>
		PropertyInt _privateLevelupProperty = new PropertyInt();

		public PropertyInt LevelupProperty { get { return _privateLevelupProperty; } }
		public int Levelup { get { return LevelupProperty.GetValue(); } set { LevelupProperty.SetValue(value); } }

		/// <summary>
		/// ZoneID is stored as given with no lookup or validation, and Init keeps its previous
		/// value.
		/// </summary>
		PropertyInt _privateZoneIDProperty = new PropertyInt();

		public PropertyInt ZoneIDProperty { get { return _privateZoneIDProperty; } }
		public int ZoneID { get { return ZoneIDProperty.GetValue(); } set { ZoneIDProperty.SetValue(value); } }

		PropertyInt _privateUpgradeItemLevelProperty = new PropertyInt();

		public PropertyInt UpgradeItemLevelProperty { get { return _privateUpgradeItemLevelProperty; } }
		public int UpgradeItemLevel { get { return UpgradeItemLevelProperty.GetValue(); } set { UpgradeItemLevelProperty.SetValue(value); } }

		PropertyString _privateDyeColorNameProperty = new PropertyString();

		public PropertyString DyeColorNameProperty { get { return _privateDyeColorNameProperty; } }
		public string DyeColorName { get { return DyeColorNameProperty.GetValue(); } set { DyeColorNameProperty.SetValue(value); } }

		/// <summary>
		/// Three Property&lt;Color&gt; values hold UnityEngine.Color structs next to DyeColorName.
		/// Init resets none of them, so the previous colors remain until a caller writes new ones,
		/// even while IsDyeColor is false.
		/// </summary>
		Property< Color > _privateDyeSkinColorAProperty = new Property< Color >();

		public Property< Color > DyeSkinColorAProperty { get { return _privateDyeSkinColorAProperty; } }
		public Color DyeSkinColorA { get { return DyeSkinColorAProperty.GetValue(); } set { DyeSkinColorAProperty.SetValue(value); } }

		Property< Color > _privateDyeSkinColorBProperty = new Property< Color >();

		public Property< Color > DyeSkinColorBProperty { get { return _privateDyeSkinColorBProperty; } }
		public Color DyeSkinColorB { get { return DyeSkinColorBProperty.GetValue(); } set { DyeSkinColorBProperty.SetValue(value); } }

		Property< Color > _privateDyeIconColorProperty = new Property< Color >();

		public Property< Color > DyeIconColorProperty { get { return _privateDyeIconColorProperty; } }
		public Color DyeIconColor { get { return DyeIconColorProperty.GetValue(); } set { DyeIconColorProperty.SetValue(value); } }

		/// <summary>
		/// The achievement title, description, feed description and icon name sit alongside
		/// IsAchieve. Init clears only the flag, not these strings.
		/// </summary>
		PropertyString _privateAchieveTitleProperty = new PropertyString();

		public PropertyString AchieveTitleProperty { get { return _privateAchieveTitleProperty; } }
		public string AchieveTitle { get { return AchieveTitleProperty.GetValue(); } set { AchieveTitleProperty.SetValue(value); } }

		PropertyString _privateAchieveDescProperty = new PropertyString();

		public PropertyString AchieveDescProperty { get { return _privateAchieveDescProperty; } }
		public string AchieveDesc { get { return AchieveDescProperty.GetValue(); } set { AchieveDescProperty.SetValue(value); } }

		PropertyString _privateAchieveFeedDescProperty = new PropertyString();

		public PropertyString AchieveFeedDescProperty { get { return _privateAchieveFeedDescProperty; } }
		public string AchieveFeedDesc { get { return AchieveFeedDescProperty.GetValue(); } set { AchieveFeedDescProperty.SetValue(value); } }

		PropertyString _privateAchieveIconProperty = new PropertyString();

		public PropertyString AchieveIconProperty { get { return _privateAchieveIconProperty; } }
		public string AchieveIcon { get { return AchieveIconProperty.GetValue(); } set { AchieveIconProperty.SetValue(value); } }

		/// <summary>
		/// MarketItemCount and MarketItemPrice are separate ints. Nothing here multiplies them,
		/// totals them or checks them for zero.
		/// </summary>
		PropertyInt _privateMarketItemCountProperty = new PropertyInt();

		public PropertyInt MarketItemCountProperty { get { return _privateMarketItemCountProperty; } }
		public int MarketItemCount { get { return MarketItemCountProperty.GetValue(); } set { MarketItemCountProperty.SetValue(value); } }

		PropertyInt _privateMarketItemPriceProperty = new PropertyInt();

		public PropertyInt MarketItemPriceProperty { get { return _privateMarketItemPriceProperty; } }
		public int MarketItemPrice { get { return MarketItemPriceProperty.GetValue(); } set { MarketItemPriceProperty.SetValue(value); } }

		/// <summary>
		/// ShareLevel and ShareTime are strings, so any formatting of a level number or a time
		/// happens before storing. Nothing here parses them back.
		/// </summary>
		PropertyString _privateShareTextProperty = new PropertyString();

		public PropertyString ShareTextProperty { get { return _privateShareTextProperty; } }
		public string ShareText { get { return ShareTextProperty.GetValue(); } set { ShareTextProperty.SetValue(value); } }

		PropertyString _privateShareNickNameProperty = new PropertyString();

		public PropertyString ShareNickNameProperty { get { return _privateShareNickNameProperty; } }
		public string ShareNickName { get { return ShareNickNameProperty.GetValue(); } set { ShareNickNameProperty.SetValue(value); } }

		PropertyString _privateShareLevelProperty = new PropertyString();

		public PropertyString ShareLevelProperty { get { return _privateShareLevelProperty; } }
		public string ShareLevel { get { return ShareLevelProperty.GetValue(); } set { ShareLevelProperty.SetValue(value); } }

		PropertyString _privateShareTimeProperty = new PropertyString();

		public PropertyString ShareTimeProperty { get { return _privateShareTimeProperty; } }
		public string ShareTime { get { return ShareTimeProperty.GetValue(); } set { ShareTimeProperty.SetValue(value); } }

		/// <summary>
		/// Init resets IsSquare. Square_Desc and SquareChannelNum keep their previous contents.
		/// </summary>
		PropertyBool _privateIsSquareProperty = new PropertyBool();

		public PropertyBool IsSquareProperty { get { return _privateIsSquareProperty; } }
		public bool IsSquare { get { return IsSquareProperty.GetValue(); } set { IsSquareProperty.SetValue(value); } }

		PropertyString _privateSquare_DescProperty = new PropertyString();

		public PropertyString Square_DescProperty { get { return _privateSquare_DescProperty; } }
		public string Square_Desc { get { return Square_DescProperty.GetValue(); } set { Square_DescProperty.SetValue(value); } }

		PropertyInt _privateSquareChannelNumProperty = new PropertyInt();

		public PropertyInt SquareChannelNumProperty { get { return _privateSquareChannelNumProperty; } }
		public int SquareChannelNum { get { return SquareChannelNumProperty.GetValue(); } set { SquareChannelNumProperty.SetValue(value); } }

		/// <summary>
		/// IsFieldImage is a flag separate from IsField. Init sets both to false, so neither
		/// carries over from the previous entry.
		/// </summary>
		PropertyBool _privateIsFieldImageProperty = new PropertyBool();

		public PropertyBool IsFieldImageProperty { get { return _privateIsFieldImageProperty; } }
		public bool IsFieldImage { get { return IsFieldImageProperty.GetValue(); } set { IsFieldImageProperty.SetValue(value); } }

		/// <summary>
		/// Box rewards come in three numbered slots. Each slot has a flag, an int value and an NPC
		/// icon name that share the same digit. Init sets the three flags to false but keeps the
		/// values and icon names, so a slot whose flag is set back to true without new writes shows
		/// its old value and icon.
		/// </summary>
		PropertyBool _privateIsBoxRewardGF1Property = new PropertyBool();

		public PropertyBool IsBoxRewardGF1Property { get { return _privateIsBoxRewardGF1Property; } }
		public bool IsBoxRewardGF1 { get { return IsBoxRewardGF1Property.GetValue(); } set { IsBoxRewardGF1Property.SetValue(value); } }

		PropertyBool _privateIsBoxRewardGF2Property = new PropertyBool();

		public PropertyBool IsBoxRewardGF2Property { get { return _privateIsBoxRewardGF2Property; } }
		public bool IsBoxRewardGF2 { get { return IsBoxRewardGF2Property.GetValue(); } set { IsBoxRewardGF2Property.SetValue(value); } }

		PropertyBool _privateIsBoxRewardGF3Property = new PropertyBool();

		public PropertyBool IsBoxRewardGF3Property { get { return _privateIsBoxRewardGF3Property; } }
		public bool IsBoxRewardGF3 { get { return IsBoxRewardGF3Property.GetValue(); } set { IsBoxRewardGF3Property.SetValue(value); } }

		/// <summary>
		/// A reward value is stored as given with no range check. For example, BoxRewardGFValue2
		/// stays 50 after Init if 50 was written earlier, while IsBoxRewardGF2 becomes false.
		/// </summary>
		PropertyInt _privateBoxRewardGFValue1Property = new PropertyInt();

		public PropertyInt BoxRewardGFValue1Property { get { return _privateBoxRewardGFValue1Property; } }
		public int BoxRewardGFValue1 { get { return BoxRewardGFValue1Property.GetValue(); } set { BoxRewardGFValue1Property.SetValue(value); } }

		PropertyInt _privateBoxRewardGFValue2Property = new PropertyInt();

		public PropertyInt BoxRewardGFValue2Property { get { return _privateBoxRewardGFValue2Property; } }
		public int BoxRewardGFValue2 { get { return BoxRewardGFValue2Property.GetValue(); } set { BoxRewardGFValue2Property.SetValue(value); } }

		PropertyInt _privateBoxRewardGFValue3Property = new PropertyInt();

		public PropertyInt BoxRewardGFValue3Property { get { return _privateBoxRewardGFValue3Property; } }
		public int BoxRewardGFValue3 { get { return BoxRewardGFValue3Property.GetValue(); } set { BoxRewardGFValue3Property.SetValue(value); } }

		PropertyString _privateBoxRewardGFNPCIcon1Property = new PropertyString();

		public PropertyString BoxRewardGFNPCIcon1Property { get { return _privateBoxRewardGFNPCIcon1Property; } }
		public string BoxRewardGFNPCIcon1 { get { return BoxRewardGFNPCIcon1Property.GetValue(); } set { BoxRewardGFNPCIcon1Property.SetValue(value); } }

		PropertyString _privateBoxRewardGFNPCIcon2Property = new PropertyString();

		public PropertyString BoxRewardGFNPCIcon2Property { get { return _privateBoxRewardGFNPCIcon2Property; } }
		public string BoxRewardGFNPCIcon2 { get { return BoxRewardGFNPCIcon2Property.GetValue(); } set { BoxRewardGFNPCIcon2Property.SetValue(value); } }

		PropertyString _privateBoxRewardGFNPCIcon3Property = new PropertyString();

		public PropertyString BoxRewardGFNPCIcon3Property { get { return _privateBoxRewardGFNPCIcon3Property; } }
		public string BoxRewardGFNPCIcon3 { get { return BoxRewardGFNPCIcon3Property.GetValue(); } set { BoxRewardGFNPCIcon3Property.SetValue(value); } }

		/// <summary>
		/// Writes each listed value through its Property object, so anything holding those objects
		/// sees the reset. For example, after Init IsLevelup and IsMarket read false and
		/// IsNewItemTag reads true, while Title, Price and the colors still hold whatever was set
		/// before. Calling Init twice in a row gives the same result as calling it once.
		/// </summary>
		public void Init()
		{
			Desc			= string.Empty;
			ItemName		= string.Empty;
			ItemDesc		= string.Empty;
			IsLevelup		= false;
			IsRequest		= false;
			IsItemSlot		= false;
			IsObjectLevel	= false;
			IsDyeColor		= false;
			IsAchieve		= false;
			IsMarket		= false;
			IsField			= false;
			IsLuckbox		= false;
			IsSquare		= false;
			IsOpenContent	= false;
			IsNewItemTag	= true;
			IsFieldImage	= false;
			IsBoxRewardGF1	= false;
			IsBoxRewardGF2	= false;
			IsBoxRewardGF3	= false;
		}

		/// <summary>
		/// Static and null until Get is first read. After that it holds the one shared instance for
		/// all callers of Get.
		/// </summary>
		private static CDTimelineWrite m_instance = null;
	}
}
