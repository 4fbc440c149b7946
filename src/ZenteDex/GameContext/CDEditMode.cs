using System.Collections.Generic;
using EZData;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
	/// <summary>
	/// The edit mode: while the player arranges the room, shops in edit mode, changes clothes or
	/// picks farming targets, the screens work on copies of the profile, inventory, current field
	/// and character, so that nothing of the player's own data changes until the server answers.
	/// </summary>
	public class CDEditMode : Context
	{
		public enum eKind
		{
			None,
			FieldEdit,
			RoomEdit,
			ShopEdit,
			DressRoom,
			AmpouleSelect,
			FarmingSelect,
			CharCheatView,
		}

		private static CDEditMode m_instance = null;
		public static CDEditMode Get
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new CDEditMode();
				}
				return m_instance;
			}
		}

		public CDEditMode()
		{
			EditProfile = new CDEditModeProfile();
			EditInventory = new CDEditModeInventory();
			EditField = new CDEditModeField();
			EditCharactrEquip = new CDEditModeChar();
		}

		public CDEditModeProfile EditProfile { get; private set; }
		public CDEditModeInventory EditInventory { get; private set; }
		public CDEditModeField EditField { get; private set; }
		public CDEditModeChar EditCharactrEquip { get; private set; }

		/// <summary>The kind of edit going on; None outside edit mode.</summary>
		public eKind CurrentEditKind = eKind.None;

		/// <summary>The item kinds the edit works with (the inventory tabs it shows).</summary>
		public Ref_ItemType[] EditItemTypes = new Ref_ItemType[0];

		public bool IsEditMode
		{
			get { return CurrentEditKind != eKind.None; }
		}

		/// <summary>False while a placement is not finished, so the edit cannot be confirmed.</summary>
		public bool IsCanEditComplete = true;

		/// <summary>True once something was changed that a revert can undo.</summary>
		public bool IsCanRevert = false;

		/// <summary>The profile picture chosen as the main one.</summary>
		public string MainProfileUrl = string.Empty;

		/// <summary>
		/// Starts an edit of the given kind on copies of the user's data.
		/// </summary>
		public void Init(CDUser user, eKind kind, params Ref_ItemType[] itemTypes)
		{
			CurrentEditKind = kind;
			EditItemTypes = itemTypes ?? new Ref_ItemType[0];
			IsCanEditComplete = true;
			IsCanRevert = false;

			if (user == null)
				return;

			EditProfile.Init(user.Profile);
			EditInventory.Init(user.Inventory);
			EditCharactrEquip.Init(user.Char);
			if (user.Home.CurrentField != null)
				EditField.Init(user.Home.CurrentField);
			EditMode_CalculateDecoPoint();
		}

		/// <summary>
		/// Ends the edit of that kind and drops the copies; an edit of another kind goes on.
		/// </summary>
		public void End(eKind kind)
		{
			if (CurrentEditKind != kind)
				return;
			Reset();
		}

		/// <summary>Leaves edit mode whatever it was.</summary>
		public void Reset()
		{
			CurrentEditKind = eKind.None;
			EditItemTypes = new Ref_ItemType[0];
			IsCanEditComplete = true;
			IsCanRevert = false;
			EditField.ClearAll();
			EditInventory.ClearAll();
			EditCharactrEquip.Clear();
		}

		/// <summary>
		/// The edited field's deco figures go to the edit profile: positive points, the points
		/// used by negative objects, the wrong-position part and what is left.
		/// </summary>
		public void EditMode_CalculateDecoPoint()
		{
			int plus = 0, minus = 0, wrongPos = 0;
			EditField.CalculateDecoPoint(ref plus, ref minus, ref wrongPos, null);

			EditProfile.PlusDecoPoint = plus;
			EditProfile.MinusDecoPoint = -minus;
			EditProfile.DecoPoint = plus + minus;
			EditProfile.WrongPositionPenaltyPoint = wrongPos;
		}

		/// <summary>
		/// The edited field before the item is added: its free deco point (positive points less the
		/// wrong-position part, plus the negative points), how many objects it holds and how many
		/// stand in open zones; afterDecoPoint is what the item takes (its negative points).
		/// </summary>
		public void GetCalculateDecoPoint(int itemId, ref int beforeDecoPoint, ref int beforeFieldObject, ref int beforePlaceObject, ref int afterDecoPoint)
		{
			int plus = 0, minus = 0, wrongPos = 0;
			EditField.CalculateDecoPoint(ref plus, ref minus, ref wrongPos, null);
			beforeDecoPoint = plus - wrongPos + minus;

			List<CDFieldObject> objects = EditField.FieldObjectList;
			beforeFieldObject = objects.Count;
			beforePlaceObject = 0;
			for (int i = 0; i < objects.Count; ++i)
			{
				if (objects[i] != null && objects[i].LockedZone_ID <= 0)
					++beforePlaceObject;
			}

			DBC_ItemData itemData = (itemId > 0) ? DBC_ItemData.GetData(itemId, false) : null;
			afterDecoPoint = (itemData != null && itemData.DecoPoint < 0) ? -itemData.DecoPoint : 0;
		}

		/// <summary>
		/// How many of the item (at most maxCount) the edited square can still take before its
		/// tiles are full; currentDecoPenaltyRate receives the share of tiles in use now.
		/// </summary>
		public int GetCalculateDecoPenaltyPossibleCount(int itemId, ref float currentDecoPenaltyRate, int maxCount)
		{
			int currentTileCount = 0, totalTileCount = 0;
			EditField.CalculateDecoPenalty(ref currentTileCount, ref totalTileCount, null);
			currentDecoPenaltyRate = (totalTileCount > 0) ? currentTileCount / (float)totalTileCount : 0f;

			DBC_ItemData itemData = DBC_ItemData.GetData(itemId, false);
			if (itemData == null || itemData.DecoPanaltyTileCnt <= 0)
				return maxCount;

			int possible = (totalTileCount - currentTileCount) / itemData.DecoPanaltyTileCnt;
			if (possible < 0)
				possible = 0;
			return (possible < maxCount) ? possible : maxCount;
		}

		/// <summary>
		/// The count owned in the edit (edit inventory and edited field) plus addCount, and with a
		/// holding limit "owned/limit" at the given level.
		/// </summary>
		public string GetItemCountText(int userLevel, DBC_ItemData itemData, int addCount)
		{
			if (itemData == null)
				return string.Empty;

			int count = EditInventory.GetItemCount(itemData.ItemId) + EditField.GetFieldObjectsByItemId(itemData.ItemId).Count + addCount;
			if (!itemData.IsLimit)
				return count.ToString();

			int limitCnt = 0;
			int[] levels = itemData.LimitCntLevelArray;
			int[] limits = itemData.LimitCntArray;
			for (int i = 0; i < levels.Length && i < limits.Length; i++)
			{
				if (userLevel < levels[i])
					break;
				limitCnt = limits[i];
			}
			if (limitCnt == 0 && limits.Length > 0)
				limitCnt = limits[limits.Length - 1];
			return string.Format("{0}/{1}", count, limitCnt);
		}

		/// <summary>
		/// A new avatar named name, dressed as the character being edited; the server gives it its
		/// id when the slot is bought.
		/// </summary>
		public CDAvatar CreateEditAvatar(string name)
		{
			CDAvatar avatar = new CDAvatar();
			avatar.AvatarName = name;
			avatar.CharacterId = EditCharactrEquip.Char_ID;
			avatar.EyeColorId = EditCharactrEquip.EyeColorDataID;
			avatar.HairSkinId = EditCharactrEquip.HairSkinDataID;
			avatar.HairColorId = EditCharactrEquip.HairColorDataID;
			avatar.ClothSkinId = EditCharactrEquip.ClothSkinDataID;
			avatar.BodyColorId = EditCharactrEquip.BodyColorDataID;
			avatar.FaceSkinId = EditCharactrEquip.FaceSkinDataID;
			return avatar;
		}
	}
}
