/*
 * Keeps the state of a four-slot food-lock password entry screen in bindable EZData properties,
 * reached through one shared instance. Entries are pushed onto a stack by SetPasswordNumber and
 * popped by RemovePasswordNumber, and each slot's number, NPC icon and flags are copied into
 * numbered properties. One of the SetFieldObject methods must run before the request methods,
 * because those read the stored field object or friend placement object. RequestSetFoodPassword
 * and RequestReleaseFoodPassword change local field objects in edit mode or send a server request
 * otherwise, and the set path remembers the password for prefilling later. RequestFriendEatFood
 * checks the entered numbers against a friend's food password.
 */
using System;
using System.Collections.Generic;

namespace ZenteDex.GameContext
{
	/// <summary>
	/// Derives from EZData.Context so the Property fields below can be bound. All state lives in
	/// the single instance returned by Get, so entries left by one use of the screen stay until
	/// ClearPassword runs.
	/// </summary>
	public class CDFoodPassword : EZData.Context
    {
        #region [ static - get ]
        /// <summary>
        /// Max means "no colour": FoodLockColorIconPath maps it to the unlock icon, and it is the
        /// reset value for the current and last colours. Values are cast to and from the int colour
        /// stored on field objects and in requests, so their order matters.
        /// </summary>
        public enum PasswordColor
        {
            Yellow,
            Green,
            Red,
            Blue,
            Max
        }

        /// <summary>
        /// Sprite names returned by FoodLockColorIconPath, one per colour plus the unlocked state.
        /// </summary>
        public static class LockIconPath
        {
            public const string Yellow = "icon_Food_lock_yellow";
            public const string Green  = "icon_Food_lock_green";
            public const string Red    = "icon_Food_lock_red";
            public const string Blue   = "icon_Food_lock_blue";
            public const string Unlock = "icon_Food_unlock";
        }

        /// <summary>
        /// Values begin at 10 so that SetPassword can treat any entered number at or above Wolfgang
        /// as an NPC entry and any lower number as a digit shown as text.
        /// </summary>
        public enum PasswordNPC
        {
            Wolfgang = 10,
            Robin    = 11,
            Deck     = 12,
            Mimi     = 13,
            Kuman    = 14
        }

        /// <summary>
        /// Maps each enum value to its own character id and pads it to three digits, so Wolfgang
        /// gives "icon_NPC_010" and Deck gives "icon_NPC_005". A value that matches no case keeps
        /// characterId at -1, which formats as "icon_NPC_-001".
        /// </summary>
        public static string NPCIconPath(PasswordNPC passwordNPC)
        {
            int characterId = -1;
            switch (passwordNPC)
            {
                case PasswordNPC.Wolfgang: characterId = 10; break;
                case PasswordNPC.Robin   : characterId = 8; break;
                case PasswordNPC.Deck    : characterId = 5; break;
                case PasswordNPC.Mimi    : characterId = 3; break;
                case PasswordNPC.Kuman   : characterId = 4; break;
            }

            return string.Format("icon_NPC_{0:000}", characterId);
        }

        /// <summary>
        /// Casts the raw entered number with no range check. An int that is not one of the enum
        /// values falls through the switch above to the -1 id. SetPassword calls this overload.
        /// </summary>
        public static string NPCIconPath(int passwordNPC)
        {
            return NPCIconPath((PasswordNPC)passwordNPC);
        }

        /// <summary>
        /// Max and any undefined value both fall to the unlock icon.
        /// </summary>
        public static string FoodLockColorIconPath(PasswordColor passwordColor)
        {
            switch (passwordColor)
            {
                case PasswordColor.Yellow: return LockIconPath.Yellow;
                case PasswordColor.Green : return LockIconPath.Green;
                case PasswordColor.Red   : return LockIconPath.Red;
                case PasswordColor.Blue  : return LockIconPath.Blue;
                case PasswordColor.Max   :
                default:                   return LockIconPath.Unlock;
            }
        }


        /// <summary>
        /// Fixed length of every password: the stack capacity, the fullness test in the set request
        /// and the loop bound when replaying or comparing passwords. SetPasswordNumber only has
        /// numbered properties for four slots.
        /// </summary>
        public static int PasswordMaxCount = 4;

        /// <summary>
        /// Created on the first read of Get and returned on every later read.
        /// </summary>
        private static CDFoodPassword m_instance;
        public static CDFoodPassword Get
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CDFoodPassword();
                }
                return m_instance;
            }
        }
        #endregion

        /// <summary>
        /// The top of the stack is the newest entry, and Count is the number of filled slots.
        /// Enumerating a Stack yields newest first, which is why the list builders reverse their
        /// result.
        /// </summary>
        private Stack<int> m_passwordStack = new Stack<int>(PasswordMaxCount);
        /// <summary>
        /// The last password that was set, kept so a field object without a password can be
        /// prefilled. It counts as usable only when it holds exactly PasswordMaxCount numbers.
        /// </summary>
        private List<int> m_lastPasswordNumbs;
        private PasswordColor m_lastPasswordColor = PasswordColor.Max;

        /// <summary>
        /// The SetFieldObject methods set this and null the friend object, and SetFriendFieldObject
        /// does the reverse. The set and release requests read this field, and RequestFriendEatFood
        /// reads the friend object.
        /// </summary>
        private CDFieldObject m_cdFieldObject;
        private RsPlacementObject m_friendPlacementObject;
        private ZenteDex.GameData.Ref_BalloonIconType m_friendBalloonIconType;

        /// <summary>
        /// Change it through foodPasswordColor so that PasswordColorIconPath is updated at the same
        /// time.
        /// </summary>
        private PasswordColor m_foodPasswordColor = PasswordColor.Max;

        #region [ property ]

        /// <summary>
        /// Each property pairs a read-only bindable EZData property with a plain get/set wrapper
        /// that forwards to it.
        /// </summary>
        private readonly EZData.PropertyString _privateNameProperty = new EZData.PropertyString();
        public EZData.PropertyString NameProperty { get { return this._privateNameProperty; } }
        public string Name { get { return this.NameProperty.GetValue(); } set { this.NameProperty.SetValue(value); } }

        /// <summary>
        /// When true, the set and release requests act on every food in the home food list rather
        /// than only on the current field object.
        /// </summary>
        private readonly EZData.PropertyBool _privateIsAllApplyProperty = new EZData.PropertyBool();
        public EZData.PropertyBool IsAllApplyProperty { get { return this._privateIsAllApplyProperty; } }
        public bool IsAllApply { get { return this.IsAllApplyProperty.GetValue(); } set { this.IsAllApplyProperty.SetValue(value); } }

        /// <summary>
        /// Set true only when the fourth slot is filled with checking enabled. RemovePasswordNumber
        /// and ClearPassword set it back to false.
        /// </summary>
        private readonly EZData.PropertyBool _privateIsAbleConfirmProperty = new EZData.PropertyBool();
        public EZData.PropertyBool IsAbleConfirmProperty { get { return this._privateIsAbleConfirmProperty; } }
        public bool IsAbleConfirm { get { return this.IsAbleConfirmProperty.GetValue(); } set { this.IsAbleConfirmProperty.SetValue(value); } }

        /// <summary>
        /// IsHavePassword_01 to _04 mark whether slots 1 to 4 hold an entry. They follow the stack
        /// depth as entries are pushed and popped.
        /// </summary>
        private readonly EZData.PropertyBool _privateIsHavePassword_01Property = new EZData.PropertyBool();
        public EZData.PropertyBool IsHavePassword_01Property { get { return this._privateIsHavePassword_01Property; } }
        public bool IsHavePassword_01 { get { return this.IsHavePassword_01Property.GetValue(); } set { this.IsHavePassword_01Property.SetValue(value); } }

        private readonly EZData.PropertyBool _privateIsHavePassword_02Property = new EZData.PropertyBool();
        public EZData.PropertyBool IsHavePassword_02Property { get { return this._privateIsHavePassword_02Property; } }
        public bool IsHavePassword_02 { get { return this.IsHavePassword_02Property.GetValue(); } set { this.IsHavePassword_02Property.SetValue(value); } }

        private readonly EZData.PropertyBool _privateIsHavePassword_03Property = new EZData.PropertyBool();
        public EZData.PropertyBool IsHavePassword_03Property { get { return this._privateIsHavePassword_03Property; } }
        public bool IsHavePassword_03 { get { return this.IsHavePassword_03Property.GetValue(); } set { this.IsHavePassword_03Property.SetValue(value); } }

        private readonly EZData.PropertyBool _privateIsHavePassword_04Property = new EZData.PropertyBool();
        public EZData.PropertyBool IsHavePassword_04Property { get { return this._privateIsHavePassword_04Property; } }
        public bool IsHavePassword_04 { get { return this.IsHavePassword_04Property.GetValue(); } set { this.IsHavePassword_04Property.SetValue(value); } }

        /// <summary>
        /// Written by SetPassword for each slot. They tell whether the slot holds an NPC icon or a
        /// digit.
        /// </summary>
        private readonly EZData.PropertyBool _privateIsPasswordNPC_01Property = new EZData.PropertyBool();
        public EZData.PropertyBool IsPasswordNPC_01Property { get { return this._privateIsPasswordNPC_01Property; } }
        public bool IsPasswordNPC_01 { get { return this.IsPasswordNPC_01Property.GetValue(); } set { this.IsPasswordNPC_01Property.SetValue(value); } }

        private readonly EZData.PropertyBool _privateIsPasswordNPC_02Property = new EZData.PropertyBool();
        public EZData.PropertyBool IsPasswordNPC_02Property { get { return this._privateIsPasswordNPC_02Property; } }
        public bool IsPasswordNPC_02 { get { return this.IsPasswordNPC_02Property.GetValue(); } set { this.IsPasswordNPC_02Property.SetValue(value); } }

        private readonly EZData.PropertyBool _privateIsPasswordNPC_03Property = new EZData.PropertyBool();
        public EZData.PropertyBool IsPasswordNPC_03Property { get { return this._privateIsPasswordNPC_03Property; } }
        public bool IsPasswordNPC_03 { get { return this.IsPasswordNPC_03Property.GetValue(); } set { this.IsPasswordNPC_03Property.SetValue(value); } }

        private readonly EZData.PropertyBool _privateIsPasswordNPC_04Property = new EZData.PropertyBool();
        public EZData.PropertyBool IsPasswordNPC_04Property { get { return this._privateIsPasswordNPC_04Property; } }
        public bool IsPasswordNPC_04 { get { return this.IsPasswordNPC_04Property.GetValue(); } set { this.IsPasswordNPC_04Property.SetValue(value); } }

        /// <summary>
        /// Text of digit entries. SetPassword writes these only for numbers below Wolfgang, and
        /// nothing here clears them when a slot empties, so an old value can remain. Read them
        /// together with the slot flags.
        /// </summary>
        private readonly EZData.PropertyString _privatePasswordNumber_01Property = new EZData.PropertyString();
        public EZData.PropertyString passwordNumber_01Property { get { return this._privatePasswordNumber_01Property; } }
        public string PasswordNumber_01 { get { return this.passwordNumber_01Property.GetValue(); } set { this.passwordNumber_01Property.SetValue(value); } }

        private readonly EZData.PropertyString _privatePasswordNumber_02Property = new EZData.PropertyString();
        public EZData.PropertyString passwordNumber_02Property { get { return this._privatePasswordNumber_02Property; } }
        public string PasswordNumber_02 { get { return this.passwordNumber_02Property.GetValue(); } set { this.passwordNumber_02Property.SetValue(value); } }

        private readonly EZData.PropertyString _privatePasswordNumber_03Property = new EZData.PropertyString();
        public EZData.PropertyString passwordNumber_03Property { get { return this._privatePasswordNumber_03Property; } }
        public string PasswordNumber_03 { get { return this.passwordNumber_03Property.GetValue(); } set { this.passwordNumber_03Property.SetValue(value); } }

        private readonly EZData.PropertyString _privatePasswordNumber_04Property = new EZData.PropertyString();
        public EZData.PropertyString passwordNumber_04Property { get { return this._privatePasswordNumber_04Property; } }
        public string PasswordNumber_04 { get { return this.passwordNumber_04Property.GetValue(); } set { this.passwordNumber_04Property.SetValue(value); } }

        /// <summary>
        /// Icon names for NPC entries, written only when the slot's number is at or above Wolfgang.
        /// Like the digit text, they are not cleared when the slot empties.
        /// </summary>
        private readonly EZData.PropertyString _privatePasswordNPCIconName_01Property = new EZData.PropertyString();
        public EZData.PropertyString PasswordNPCIconName_01Property { get { return this._privatePasswordNPCIconName_01Property; } }
        public string PasswordNPCIconName_01 { get { return this.PasswordNPCIconName_01Property.GetValue(); } set { this.PasswordNPCIconName_01Property.SetValue(value); } }

        private readonly EZData.PropertyString _privatePasswordNPCIconName_02Property = new EZData.PropertyString();
        public EZData.PropertyString PasswordNPCIconName_02Property { get { return this._privatePasswordNPCIconName_02Property; } }
        public string PasswordNPCIconName_02 { get { return this.PasswordNPCIconName_02Property.GetValue(); } set { this.PasswordNPCIconName_02Property.SetValue(value); } }

        private readonly EZData.PropertyString _privatePasswordNPCIconName_03Property = new EZData.PropertyString();
        public EZData.PropertyString PasswordNPCIconName_03Property { get { return this._privatePasswordNPCIconName_03Property; } }
        public string PasswordNPCIconName_03 { get { return this.PasswordNPCIconName_03Property.GetValue(); } set { this.PasswordNPCIconName_03Property.SetValue(value); } }

        private readonly EZData.PropertyString _privatePasswordNPCIconName_04Property = new EZData.PropertyString();
        public EZData.PropertyString PasswordNPCIconName_04Property { get { return this._privatePasswordNPCIconName_04Property; } }
        public string PasswordNPCIconName_04 { get { return this.PasswordNPCIconName_04Property.GetValue(); } set { this.PasswordNPCIconName_04Property.SetValue(value); } }

        /// <summary>
        /// Set to UIATLAS whenever an NPC entry is written. Nothing here sets it back.
        /// </summary>
        private readonly EZData.Property<ZenteDex.GameData.Type_AtlasType> _privateTypeAtlasTypeProperty = new EZData.Property<ZenteDex.GameData.Type_AtlasType>();
        public EZData.Property<ZenteDex.GameData.Type_AtlasType> TypeAtlasTypeProperty { get { return this._privateTypeAtlasTypeProperty; } }
        public ZenteDex.GameData.Type_AtlasType TypeAtlas { get { return this.TypeAtlasTypeProperty.GetValue(); } set { this.TypeAtlasTypeProperty.SetValue(value); } }

        /// <summary>
        /// Updated by the foodPasswordColor setter from FoodLockColorIconPath.
        /// </summary>
        private readonly EZData.PropertyString _privatePasswordColorIconPathProperty = new EZData.PropertyString();
        public EZData.PropertyString PasswordColorIconPathProperty { get { return this._privatePasswordColorIconPathProperty; } }
        public string PasswordColorIconPath { get { return this.PasswordColorIconPathProperty.GetValue(); } set { this.PasswordColorIconPathProperty.SetValue(value); } }

        private readonly EZData.PropertyBool _privateIsColor_YellowProperty = new EZData.PropertyBool();
        public EZData.PropertyBool IsColor_YellowProperty { get { return this._privateIsColor_YellowProperty; } }
        public bool IsColor_Yellow { get { return this.IsColor_YellowProperty.GetValue(); } set { this.IsColor_YellowProperty.SetValue(value); } }

        private readonly EZData.PropertyBool _privateIsColor_GreenProperty = new EZData.PropertyBool();
        public EZData.PropertyBool IsColor_GreenProperty { get { return this._privateIsColor_GreenProperty; } }
        public bool IsColor_Green { get { return this.IsColor_GreenProperty.GetValue(); } set { this.IsColor_GreenProperty.SetValue(value); } }

        private readonly EZData.PropertyBool _privateIsColor_RedProperty = new EZData.PropertyBool();
        public EZData.PropertyBool IsColor_RedProperty { get { return this._privateIsColor_RedProperty; } }
        public bool IsColor_Red { get { return this.IsColor_RedProperty.GetValue(); } set { this.IsColor_RedProperty.SetValue(value); } }

        private readonly EZData.PropertyBool _privateIsColor_BlueProperty = new EZData.PropertyBool();
        public EZData.PropertyBool IsColor_BlueProperty { get { return this._privateIsColor_BlueProperty; } }
        public bool IsColor_Blue { get { return this.IsColor_BlueProperty.GetValue(); } set { this.IsColor_BlueProperty.SetValue(value); } }

        #endregion

        #region [ property - set/clear/resume/get ]

        /// <summary>
        /// Pushes the number and then uses the new stack depth to choose the slot. For example,
        /// with two entries already present the push makes Count 3, so slot 03 is written. Only the
        /// fourth entry can enable confirmation, and passing false for isCheckAbleConfirm fills the
        /// slots without enabling it.
        /// </summary>
        public void SetPasswordNumber(int number, bool isCheckAbleConfirm = true)
        {
            // A full stack ignores further input, so a fifth entry is dropped and nothing changes.
            if (m_passwordStack.Count >= PasswordMaxCount)
            {
                return;
            }

            m_passwordStack.Push(number);
            switch (m_passwordStack.Count)
            {
                case 1:
                    this.SetPassword
                    (
                        number,
                        this.passwordNumber_01Property,
                        this.PasswordNPCIconName_01Property,
                        this.IsPasswordNPC_01Property
                    );
                    this.IsHavePassword_01 = true;
                    break;

                case 2:
                    this.SetPassword
                    (
                        number,
                        this.passwordNumber_02Property,
                        this.PasswordNPCIconName_02Property,
                        this.IsPasswordNPC_02Property
                    );
                    this.IsHavePassword_02 = true;
                    break;

                case 3:
                    this.SetPassword
                    (
                        number,
                        this.passwordNumber_03Property,
                        this.PasswordNPCIconName_03Property,
                        this.IsPasswordNPC_03Property
                    );
                    this.IsHavePassword_03 = true;
                    break;

                case 4:
                    this.SetPassword
                    (
                        number,
                        this.passwordNumber_04Property,
                        this.PasswordNPCIconName_04Property,
                        this.IsPasswordNPC_04Property
                    );
                    this.IsHavePassword_04 = true;

                    // Confirmation becomes possible only when all slots are full, and only if the
                    // caller allows it.
                    if (isCheckAbleConfirm)
                    {
                        this.IsAbleConfirm = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Pops the newest entry. The remaining count is one less than the slot just emptied: from
        /// three entries, Pop leaves 2, so slot 03 is marked empty. Calling it on an empty stack
        /// does nothing.
        /// </summary>
        public void RemovePasswordNumber()
        {
            if (m_passwordStack.Count <= 0)
            {
                return;
            }

            m_passwordStack.Pop();
            switch (m_passwordStack.Count)
            {
                case 0: this.IsHavePassword_01 = false; break;
                case 1: this.IsHavePassword_02 = false; break;
                case 2: this.IsHavePassword_03 = false; break;
                case 3: this.IsHavePassword_04 = false; break;
            }

            // Fewer than four entries remain after any pop, so confirmation is always turned off
            // here.
            this.IsAbleConfirm = false;
        }

        /// <summary>
        /// Writes one slot. The NPC flag is decided by the threshold first, then read back to
        /// choose between writing the NPC icon name (and switching the atlas) or writing the digit
        /// text. Only one of the two properties changes.
        /// </summary>
        private void SetPassword(int number, EZData.PropertyString passwordNumber, EZData.PropertyString passwordIcon, EZData.PropertyBool isPasswordNPC)
        {
            isPasswordNPC.SetValue(number >= (int)PasswordNPC.Wolfgang);

            if (isPasswordNPC.GetValue())
            {
                this.TypeAtlas = ZenteDex.GameData.Type_AtlasType.UIATLAS;
                passwordIcon.SetValue(NPCIconPath(number));
            }
            else
            {
                passwordNumber.SetValue(number.ToString());
            }
        }

        /// <summary>
        /// Assigning through this property keeps the stored colour and its icon path in step. The
        /// constructors and reset paths all go through it.
        /// </summary>
        public PasswordColor foodPasswordColor
        {
            get { return m_foodPasswordColor; }
            set
            {
                m_foodPasswordColor = value;
                this.PasswordColorIconPath = FoodLockColorIconPath(m_foodPasswordColor);
            }
        }

        /// <summary>
        /// Points the screen at the player's own food and empties the current entry. If the object
        /// has a password, its first PasswordMaxCount numbers are replayed through
        /// SetPasswordNumber, so with the default argument confirmation turns on after the fourth,
        /// and its stored int colour is cast back to PasswordColor. This expects foodPasswordList
        /// to hold at least four numbers.
        /// </summary>
        public void SetFieldObject(CDFieldObject cdFieldObject, bool isCheckAbleConfirm = true)
        {
            m_friendPlacementObject = null;
            m_cdFieldObject = cdFieldObject;

            this.Name = cdFieldObject.ItemData.Name;
            this.ClearPassword();

            if (cdFieldObject.isHavePassword)
            {
                for (int i = 0; i < PasswordMaxCount; ++i)
                {
                    this.SetPasswordNumber(cdFieldObject.foodPasswordList[i], isCheckAbleConfirm);
                }
                this.foodPasswordColor = (PasswordColor)cdFieldObject.foodPasswordColor;
            }
            else
            {
                // Uses the same test as isHaveLastPassword: the remembered list must exist and
                // have exactly four entries.
                bool isLastPassword = (m_lastPasswordNumbs != null && m_lastPasswordNumbs.Count == PasswordMaxCount);
                if (isLastPassword)
                {
                    for (int i = 0; i < PasswordMaxCount; ++i)
                    {
                        // Replays the remembered numbers with the default checking, so the
                        // prefilled password can be confirmed right away.
                        this.SetPasswordNumber(m_lastPasswordNumbs[i]);
                    }
                    this.foodPasswordColor = m_lastPasswordColor;
                }
                else
                {
                    // Without a remembered password, the screen starts with yellow and empty
                    // slots.
                    this.foodPasswordColor = PasswordColor.Yellow;
                }

                // After a replay the slot flags are already true. When nothing was replayed they
                // are already false from ClearPassword. These lines keep all four flags equal to
                // isLastPassword in either case.
                this.IsHavePassword_01 = isLastPassword;
                this.IsHavePassword_02 = isLastPassword;
                this.IsHavePassword_03 = isLastPassword;
                this.IsHavePassword_04 = isLastPassword;
            }
        }

        /// <summary>
        /// Like SetFieldObject, but it forgets the remembered password first, so an object without
        /// a password never gets a prefill. Its replay always uses checking.
        /// </summary>
        public void SetFieldObjectFromEditMode(CDFieldObject cdFieldObject)
        {
            m_friendPlacementObject = null;
            m_cdFieldObject = cdFieldObject;

            this.Name = cdFieldObject.ItemData.Name;
            this.ClearPassword();
            this.ClearLastPassword();

            if (cdFieldObject.isHavePassword)
            {
                for (int i = 0; i < PasswordMaxCount; ++i)
                {
                    this.SetPasswordNumber(cdFieldObject.foodPasswordList[i]);
                }
                this.foodPasswordColor = (PasswordColor)cdFieldObject.foodPasswordColor;
            }
            else
            {
                this.foodPasswordColor = PasswordColor.Yellow;
                this.IsHavePassword_01 = false;
                this.IsHavePassword_02 = false;
                this.IsHavePassword_03 = false;
                this.IsHavePassword_04 = false;
            }
        }

        /// <summary>
        /// Shows a friend's food with that food's colour but empty slots, so the player types a
        /// guess. The friend's numbers are not copied here and are compared later in
        /// RequestFriendEatFood. ClearPassword leaves the colour alone, so setting the colour
        /// before clearing is safe.
        /// </summary>
        public void SetFriendFieldObject(RsPlacementObject placementObject, ZenteDex.GameData.Ref_BalloonIconType iconType)
        {
            m_cdFieldObject = null;
            m_friendPlacementObject = placementObject;
            m_friendBalloonIconType = iconType;

            this.Name = placementObject.contextData.ItemData.Name;
            this.foodPasswordColor = (PasswordColor)placementObject.contextData.foodPasswordColor;
            this.ClearPassword();
        }

        /// <summary>
        /// Stores the caller's list reference itself, not a copy. A later ClearLastPassword calls
        /// Clear on that same list, which also empties it for the caller.
        /// </summary>
        public void SetLastPassword(PasswordColor color, List<int> password)
        {
            m_lastPasswordColor = color;
            m_lastPasswordNumbs = password;
        }

        /// <summary>
        /// Resets only the stack and the flags. The slot text and icon names, the colour and the
        /// remembered password stay as they were.
        /// </summary>
        public void ClearPassword()
        {
            m_passwordStack.Clear();
            this.IsHavePassword_01 = false;
            this.IsHavePassword_02 = false;
            this.IsHavePassword_03 = false;
            this.IsHavePassword_04 = false;
            this.IsAbleConfirm = false;
        }

        /// <summary>
        /// Empties the remembered list in place before dropping it, and returns the colour to Max.
        /// </summary>
        public void ClearLastPassword()
        {
            if (m_lastPasswordNumbs != null)
            {
                m_lastPasswordNumbs.Clear();
                m_lastPasswordNumbs = null;
            }

            m_lastPasswordColor = PasswordColor.Max;
        }

        /// <summary>
        /// True only when a remembered list exists and holds exactly PasswordMaxCount numbers. An
        /// empty or partial list counts as none.
        /// </summary>
        public bool isHaveLastPassword
        {
            get
            {
                if (m_lastPasswordNumbs != null)
                {
                    return (m_lastPasswordNumbs.Count == PasswordMaxCount);
                }

                return false;
            }
        }

        public List<int> lastPasswordNumbs { get { return m_lastPasswordNumbs; } }

        public PasswordColor lastPasswordColor { get { return m_lastPasswordColor; } }
        #endregion

        #region [ set / release request ]

        /// <summary>
        /// Does nothing unless all slots are filled. The stack is read into a list and reversed
        /// back into entry order: entries 3, 7, 12, 1 enumerate as 1, 12, 7, 3 and reverse to 3, 7,
        /// 12, 1.
        /// </summary>
        public void RequestSetFoodPassword(bool isEditMode)
        {
            if (m_passwordStack.Count != PasswordMaxCount)
            {
                return;
            }

            // Any list that was handed to SetLastPassword is emptied here through
            // ClearLastPassword. A fresh copy is stored again after the request is built.
            this.ClearLastPassword();

            List<int> list = new List<int>();
            var e = m_passwordStack.GetEnumerator();
            while (e.MoveNext())
            {
                list.Add(e.Current);
            }
            list.Reverse();

            List<ZenteDex.Network.SetPasswordFoodObject> setObjectList = new List<ZenteDex.Network.SetPasswordFoodObject>();
            // Applying to all: edit mode writes the password into every non-null food in the home
            // list. Otherwise, one request entry is built for each food with the same Item_ID as
            // the current object and a RemainCount above zero, which needs m_cdFieldObject to be
            // set.
            if (IsAllApply)
            {
                List<CDFieldObject> foodList = RsGlobalUserMgr.Get.MyData.Home.GetAllFoodList();
                if (foodList != null)
                {
                    for (int i = 0; i < foodList.Count; ++i)
                    {
                        CDFieldObject cdFieldObject = foodList[i];
                        if (cdFieldObject != null)
                        {
                            if (isEditMode)
                            {
                                cdFieldObject.isHavePassword = true;
                                cdFieldObject.foodPasswordColor = (int)foodPasswordColor;
                                // Each food gets its own copy, so clearing one object's list in
                                // place later does not empty the others.
                                cdFieldObject.foodPasswordList = new List<int>(list);
                            }
                            else
                            {
                                if (cdFieldObject.Item_ID == m_cdFieldObject.Item_ID && cdFieldObject.RemainCount > 0)
                                {
                                    ZenteDex.Network.SetPasswordFoodObject setPasswordFoodObject = new ZenteDex.Network.SetPasswordFoodObject();
                                    {
                                        setPasswordFoodObject.fieldObjectId = cdFieldObject.FieldObject_UniqueKey;
                                        setPasswordFoodObject.passwordColor = (int)foodPasswordColor;
                                        // All request entries built in this loop share the same
                                        // list instance.
                                        setPasswordFoodObject.password = list;
                                    }
                                    setObjectList.Add(setPasswordFoodObject);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (isEditMode)
                {
                    m_cdFieldObject.isHavePassword = true;
                    m_cdFieldObject.foodPasswordColor = (int)foodPasswordColor;
                    // In the single edit-mode case the object takes this list itself. The copy
                    // made below keeps the remembered password separate from it.
                    m_cdFieldObject.foodPasswordList = list;
                }
                else
                {
                    ZenteDex.Network.SetPasswordFoodObject setPasswordFoodObject = new ZenteDex.Network.SetPasswordFoodObject();
                    {
                        setPasswordFoodObject.fieldObjectId = m_cdFieldObject.FieldObject_UniqueKey;
                        setPasswordFoodObject.passwordColor = (int)foodPasswordColor;
                        setPasswordFoodObject.password = list;
                    }
                    setObjectList.Add(setPasswordFoodObject);
                }
            }

            // 최근 등록 정보 업데이트
            m_lastPasswordNumbs = new List<int>(list);
            // The remembered password is its own copy, so a later ClearLastPassword cannot empty a
            // field object's list or the list sent in the request.
            m_lastPasswordColor = this.foodPasswordColor;

            // Outside edit mode the change is applied only through the SetFoodPassword request. In
            // edit mode the objects were already changed locally, so the code refreshes the circle
            // window if it is open and shows the confirmation notice.
            if (!isEditMode)
            {
                RsTask.Get.Request(RsRequest.SetFoodPassword(setObjectList), false, null);
            }
            else
            {
                if (RsUIMode.WindowCircleUI.IsShowWindow)
                {
                    RsUIMode.WindowCircleUI.UpdateFoodPasswordState();
                }

                RsString.Notice(RsString.Get(ZenteDex.GameData.Ref_MessageBox.FoodPassword_Confirm));
            }
        }

        /// <summary>
        /// Mirrors the set request but does not check the stack. In edit mode each target's flag is
        /// cleared, its colour reset to Max and its list emptied in place, which needs a non-null
        /// foodPasswordList. The remembered password is not touched.
        /// </summary>
        public void RequestReleaseFoodPassword(bool isEditMode)
        {
            List<long> releaseList = new List<long>();
            if (IsAllApply)
            {
                List<CDFieldObject> foodList = RsGlobalUserMgr.Get.MyData.Home.GetAllFoodList();
                if (foodList != null)
                {
                    for (int i = 0; i < foodList.Count; ++i)
                    {
                        CDFieldObject cdFieldObject = foodList[i];
                        if (cdFieldObject != null)
                        {
                            if (isEditMode)
                            {
                                cdFieldObject.isHavePassword = false;
                                cdFieldObject.foodPasswordColor = (int)PasswordColor.Max;
                                cdFieldObject.foodPasswordList.Clear();
                            }
                            else
                            {
                                // Outside edit mode, applying to all includes only foods with the
                                // same Item_ID, stock left, and a password currently set.
                                if (cdFieldObject.Item_ID == m_cdFieldObject.Item_ID && cdFieldObject.RemainCount > 0)
                                {
                                    if (cdFieldObject.isHavePassword)
                                    {
                                        releaseList.Add(cdFieldObject.FieldObject_UniqueKey);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (isEditMode)
                {
                    m_cdFieldObject.isHavePassword = false;
                    m_cdFieldObject.foodPasswordColor = (int)PasswordColor.Max;
                    m_cdFieldObject.foodPasswordList.Clear();
                }
                else
                {
                    // The single case always adds the current object, whether or not it has a
                    // password.
                    releaseList.Add(m_cdFieldObject.FieldObject_UniqueKey);
                }
            }

            // As with setting, the request goes out only outside edit mode. Edit mode just
            // refreshes the circle window and shows the clear notice.
            if (!isEditMode)
            {
                RsTask.Get.Request(RsRequest.ReleaseFoodPassword(releaseList), false, null);
            }
            else
            {
                if (RsUIMode.WindowCircleUI.IsShowWindow)
                {
                    RsUIMode.WindowCircleUI.UpdateFoodPasswordState();
                }

                RsString.Notice(RsString.Get(ZenteDex.GameData.Ref_MessageBox.FoodPassword_Clear));
            }
        }

        /// <summary>
        /// Clears only the object's password flag and leaves its colour and list as they are.
        /// Unlike RequestReleaseFoodPassword, it also forgets the remembered password, so the next
        /// SetFieldObject will not prefill.
        /// </summary>
        public void RequestReleaseFoodPasswordFromEditMode(CDFieldObject cdFieldObject)
        {
            cdFieldObject.isHavePassword = false;

            ClearLastPassword();

            if (RsUIMode.WindowCircleUI.IsShowWindow)
            {
                RsUIMode.WindowCircleUI.UpdateFoodPasswordState();
            }

            RsString.Notice(RsString.Get(ZenteDex.GameData.Ref_MessageBox.FoodPassword_Clear));
        }

        #endregion

        #region [ for placement ]
        /// <summary>
        /// Rebuilds the entered numbers in entry order, the same way the set request does, and
        /// compares them one by one with the friend food's stored password. The loop reads
        /// PasswordMaxCount entries from both lists, so it expects a full stack and a friend
        /// password of at least four numbers.
        /// </summary>
        public void RequestFriendEatFood()
        {
            List<int> list = new List<int>();
            var e = m_passwordStack.GetEnumerator();
            while (e.MoveNext())
            {
                list.Add(e.Current);
            }
            list.Reverse();

            bool isAccord = true;
            CDFieldObject cdFieldObject = m_friendPlacementObject.contextData;
            for (int i = 0; i < PasswordMaxCount; ++i)
            {
                // The first differing position ends the comparison. Entries must match in both
                // value and order.
                if (list[i] != cdFieldObject.foodPasswordList[i])
                {
                    isAccord = false;
                    break;
                }
            }

            if (isAccord)
            {
                // On a match, the entered list is passed along with the food and its balloon icon
                // type.
                RsRequest.Do_Eat_Food(m_friendPlacementObject, m_friendBalloonIconType, false, list);
            }
            else
            {
                // On a mismatch the player sees the wrong-password notice, the request key for
                // this food is cleared through RsRequest.ClearRequestUniqueKey, and the slots are
                // emptied so another guess can be typed. The colour shown stays the same.
                RsString.Notice(RsString.Get(ZenteDex.GameData.Ref_MessageBox.FoodPassword_Wrong));
                RsRequest.ClearRequestUniqueKey(m_friendPlacementObject.contextData.FieldObject_UniqueKey);
                ClearPassword();
            }
        }

        #endregion
    }
}
