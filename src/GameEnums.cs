/// <summary>
/// Game-wide enums for achievements, atlases, buffs, build objects, missions, edit filters and
/// sorting, fields, game modes, guest book and guide book views, inventories, maps and money.
/// BuffType, GameMode, MapType, MoneyType and BuildObjectSubType are byte-backed, while
/// BuildObjectType is short-backed, with negative values for BuffArea, Lock and None and a jump to
/// 100 for MyHouse. In BuffType and MapType, COUNT equals the number of members before it.
/// BuildObjectSubType gives one number to several names (EmptyField, Shed, Road, Tree and
/// Background are all 0), so a stored number alone cannot recover the name. EditSelectType is a
/// flag set in which NONE takes bit value 1 instead of zero.
/// </summary>
public enum AchieveGrade { BRONZE = 0, SILVER = 1, GOLD = 2 }

public enum AnimationType { idle = 0, Construction = 1 }

public enum AtlasType { Normal = 0, Reference = 1, UnKnown = 2, GrayAtlas = 3, RootAtlas = 4, Tk2DReference = 5, ShineAtlas = 6 }

public enum BookDetailType { NPC = 0, COLLECTION = 1 }

public enum BuffType : byte { ProductExp = 0, Population = 1, Happiness = 2, COUNT = 3 }

public enum BuildObjectSubType : byte
{
	EmptyField = 0,
	Crop = 1,
	Shed = 0,
	Factory = 1,
	SpecialtyStore = 2,
	Road = 0,
	HappyObject = 1,
	Tree = 0,
	Background = 0,
	Tile = 1,
	Bottom = 2,
}

public enum BuildObjectType : short
{
	BuffArea = -3,
	Lock = -2,
	None = -1,
	Field = 0,
	Production = 1,
	HappyObject = 2,
	Tree = 3,
	Decoration = 4,
	House = 5,
	MyHouse = 100,
}

public enum DailyMissionState { PROGRESSING = 0, COMPLETED = 1, REWARDED = 2, EXPIRED = 3, COMPLETEDEFFECT = 4, LOCKED = 5, OPEN = 6 }

public enum EditSearchType { NONE = 0, TOTAL = 1, FURNITURE = 2, FOOD = 3, FARMCRAFT = 4 }

[System.Flags]
public enum EditSelectType { NONE = 1, INDOOR = 2, OUTDOOR = 4, WALL = 8, FLOOR = 16 }

public enum EditSortType { NONE = 0, FREE = 1, DECO = 2, SIZE = 3, INOUT = 4, FLOORWALL = 5, PRICE = 6, EATABLECNT = 7, TOTALCOUNT = 8, SORTINDEX = 9 }

public enum EditViewType { Tile = 0, Object = 1 }

public enum FieldType { None = 0, MyHome = 1, FriendHome = 2, Square = 3, Room = 4, Max = 5 }

public enum FriendSelect { Default = 0, Teltavik1 = 1, Teltavik2 = 2 }

public enum FurnitureType { FOR_FLOOR = 0, FOR_WALL = 1, CARPETS = 2 }

public enum GameMode : byte { Normal = 0, Crop = 1, Build = 2, ReBuild = 3, Edit = 4, Friend = 5 }

public enum GuestBookEditType { NONE = 0, WRITE = 1, COMMENT = 2, MODIFY = 3, MODIFY_COMMENT = 4 }

public enum GuestBookSettingType { Normal = 0, Normal_With_Comment = 1, Comment = 2, Notice = 3 }

public enum GuideBookCurrentTab { NPC = 0, COLLECTION = 1, SEARCH = 2 }

public enum GuideBookFilter { TOTAL = 0, CRAFT = 1, FARMCRAFT = 2, SET = 3, SPECIAL = 4 }

public enum GuideBookNPCGetType { QUEST = 0, ITEM = 1, CLOSED = 2 }

public enum InvenType { Main_Inven = 0, Edit_Inven = 1, Edit_Inven_Zone = 2, View_Only = 3 }

public enum MapType : byte { Normal = 0, AddOn = 1, NPC = 2, User = 3, Friend = 4, COUNT = 5 }

public enum MoneyType : byte { Gold = 0, Seed = 1 }
