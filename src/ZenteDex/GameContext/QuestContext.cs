/*
 * Keeps quest display state as property objects: one CDQuestMain with quest-wide values and three
 * CDQuestStep instances with per-step values. Each value is stored once in a readonly EZData
 * property object and exposed twice, as the object itself (the XProperty getter) and as a plain
 * typed accessor that calls GetValue or SetValue on that object. A caller reaches the shared main
 * context through the static Get, picks a step by zero-based index with GetQuestStep, and calls
 * DataInit to reset the reward counters, numbered field values and step icon strings. Nothing here
 * loads, validates or derives values; every value holds exactly what a caller last assigned. Only
 * some values are reset by DataInit, so the rest carry over from one filling to the next.
 */
using UnityEngine;
using EZData;
using LitJson;


namespace ZenteDex.GameContext
{
    /// <summary>
    /// Extends EZData.Context and owns its three step contexts. The public constructor means
    /// separate instances can exist beside the shared one returned by Get.
    /// </summary>
    public class CDQuestMain : EZData.Context
    {
        /// <summary>
        /// These step fields are public and writable, so a caller can replace a step. GetQuestStep
        /// returns whatever object a field holds at call time. DataInit calls InitItemIcon on each
        /// field, so a field set to null makes DataInit throw a NullReferenceException.
        /// </summary>
        public CDQuestStep Step1;
        public CDQuestStep Step2;
        public CDQuestStep Step3;

        /// <summary>
        /// Building the steps here means every instance, including the one Get creates, starts with
        /// three non-null steps. That lets DataInit and GetQuestStep use them without null checks.
        /// </summary>
        public CDQuestMain()
        {
            // Each step is a separate object, so changes to Step1 never show up in Step2 or Step3.
            Step1 = new CDQuestStep();
            Step2 = new CDQuestStep();
            Step3 = new CDQuestStep();
        }

        /// <summary>
        /// Static backing for Get. It stays null until Get is first read and then holds one
        /// instance shared by every caller in the process.
        /// </summary>
        static CDQuestMain m_instance = null;
        /// <summary>
        /// Creates the shared instance lazily. The first read sees null, builds a new CDQuestMain
        /// with its three steps and stores it; later reads skip the branch and return that same
        /// object, so values written through Get are seen by every later reader.
        /// </summary>
        public static CDQuestMain Get
        {
            get
            {
                // The null check is the only guard: once m_instance is set, nothing in this class
                // clears or replaces it.
                if (m_instance == null)
                {
                    m_instance = new CDQuestMain();
                }
                return m_instance;
            }
        }

        //================================================================
        private readonly PropertyInt _privatePrevQuestIDProperty = new PropertyInt();
        /// <summary>
        /// Returns the same readonly property object on every call. Code that keeps a reference to
        /// it and code that uses PrevQuestID therefore read and write one stored value.
        /// </summary>
        public PropertyInt PrevQuestIDProperty
        {
            get
            {
                return _privatePrevQuestIDProperty;
            }
        }
        /// <summary>
        /// Typed access to the previous quest id. The getter and setter pass straight through to
        /// the property object with no checks, so any int, including zero or negative, is stored as
        /// given.
        /// </summary>
        public int PrevQuestID
        {
            get
            {
                return PrevQuestIDProperty.GetValue();
            }
            set
            {
                PrevQuestIDProperty.SetValue(value);
            }
        }

        //================================================================
        private readonly PropertyInt _privateNextQuestIDProperty = new PropertyInt();
        /// <summary>
        /// Same pattern as PrevQuestIDProperty, holding its own separate stored int.
        /// </summary>
        public PropertyInt NextQuestIDProperty
        {
            get
            {
                return _privateNextQuestIDProperty;
            }
        }
        /// <summary>
        /// Nothing in this class links NextQuestID to PrevQuestID; a caller sets each one
        /// independently. DataInit resets neither of them.
        /// </summary>
        public int NextQuestID
        {
            get
            {
                return NextQuestIDProperty.GetValue();
            }
            set
            {
                NextQuestIDProperty.SetValue(value);
            }
        }

        //================================================================
        private readonly PropertyString _privateQuestTitleProperty = new PropertyString();
        /// <summary>
        /// Property object for the quest title text. It is not touched by DataInit.
        /// </summary>
        public PropertyString QuestTitleProperty
        {
            get
            {
                return _privateQuestTitleProperty;
            }
        }
        /// <summary>
        /// The wrapper adds no trimming, length limit or formatting; the string is stored exactly
        /// as passed.
        /// </summary>
        public string QuestTitle
        {
            get
            {
                return QuestTitleProperty.GetValue();
            }
            set
            {
                QuestTitleProperty.SetValue(value);
            }
        }

        //================================================================
        private readonly PropertyString _privateNpcNameProperty = new PropertyString();
        /// <summary>
        /// Property object for the quest-wide NPC name. It is not reset by DataInit.
        /// </summary>
        public PropertyString NpcNameProperty
        {
            get
            {
                return _privateNpcNameProperty;
            }
        }
        /// <summary>
        /// Plain string pass-through to NpcNameProperty.
        /// </summary>
        public string NpcName
        {
            get
            {
                return NpcNameProperty.GetValue();
            }
            set
            {
                NpcNameProperty.SetValue(value);
            }
        }

        //================================================================
        private readonly PropertyString _privateNpcIconNameProperty = new PropertyString();
        /// <summary>
        /// This quest-wide NpcIconName is a different property from the NpcIconName on each
        /// CDQuestStep. DataInit clears the three step ones through InitItemIcon but leaves this
        /// one unchanged.
        /// </summary>
        public PropertyString NpcIconNameProperty
        {
            get
            {
                return _privateNpcIconNameProperty;
            }
        }
        /// <summary>
        /// Reads and writes only the main context's icon name, never a step's.
        /// </summary>
        public string NpcIconName
        {
            get
            {
                return NpcIconNameProperty.GetValue();
            }
            set
            {
                NpcIconNameProperty.SetValue(value);
            }
        }

        //================================================================
        private readonly PropertyString _privateQuestScriptProperty = new PropertyString();
        /// <summary>
        /// Property object for the quest script text. It keeps its value across DataInit.
        /// </summary>
        public PropertyString QuestScriptProperty
        {
            get
            {
                return _privateQuestScriptProperty;
            }
        }
        /// <summary>
        /// String pass-through with no processing.
        /// </summary>
        public string QuestScript
        {
            get
            {
                return QuestScriptProperty.GetValue();
            }
            set
            {
                QuestScriptProperty.SetValue(value);
            }
        }
        
        //================================================================
        private readonly PropertyBool _privateIsCutSceneProperty = new PropertyBool();
        /// <summary>
        /// Boolean flag stored as given. No code in this class sets or reads it on its own.
        /// </summary>
        public PropertyBool IsCutSceneProperty
        {
            get
            {
                return _privateIsCutSceneProperty;
            }
        }
        /// <summary>
        /// Plain bool pass-through to IsCutSceneProperty.
        /// </summary>
        public bool IsCutScene
        {
            get
            {
                return IsCutSceneProperty.GetValue();
            }
            set
            {
                IsCutSceneProperty.SetValue(value);
            }
        }

        //================================================================
        private readonly PropertyBool _privateIsEnableComplateProperty = new PropertyBool();
        /// <summary>
        /// Flag kept apart from every step's IsClear. Nothing here computes it from the steps, so a
        /// caller must set it to match them.
        /// </summary>
        public PropertyBool IsEnableComplateProperty
        {
            get
            {
                return _privateIsEnableComplateProperty;
            }
        }
        /// <summary>
        /// Pass-through bool. DataInit does not reset it.
        /// </summary>
        public bool IsEnableComplate
        {
            get
            {
                return IsEnableComplateProperty.GetValue();
            }
            set
            {
                IsEnableComplateProperty.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyBool _privateIsLimitTimeProperty = new PropertyBool();
        /// <summary>
        /// Flag stored on its own; nothing ties it to RemainTime.
        /// </summary>
        public PropertyBool IsLimitTimeProperty
        {
            get
            {
                return _privateIsLimitTimeProperty;
            }
        }
        /// <summary>
        /// Pass-through bool. It keeps its value across DataInit.
        /// </summary>
        public bool IsLimitTime
        {
            get
            {
                return IsLimitTimeProperty.GetValue();
            }
            set
            {
                IsLimitTimeProperty.SetValue(value);
            }
        }

        //================================================================
        private readonly PropertyString _privateRemainTimeProperty = new PropertyString();
        /// <summary>
        /// The remaining time is held as a string, so any conversion of a time value to text
        /// happens before it is assigned here.
        /// </summary>
        public PropertyString RemainTimeProperty
        {
            get
            {
                return _privateRemainTimeProperty;
            }
        }
        /// <summary>
        /// String pass-through. No parsing or countdown happens in this class.
        /// </summary>
        public string RemainTime
        {
            get
            {
                return RemainTimeProperty.GetValue();
            }
            set
            {
                RemainTimeProperty.SetValue(value);
            }
        }

        //================================================================
        private readonly PropertyBool _privateIsTypeMainProperty = new PropertyBool();
        /// <summary>
        /// Boolean flag stored as given and not touched by DataInit.
        /// </summary>
        public PropertyBool IsTypeMainProperty
        {
            get
            {
                return _privateIsTypeMainProperty;
            }
        }
        /// <summary>
        /// Plain bool pass-through to IsTypeMainProperty.
        /// </summary>
        public bool IsTypeMain
        {
            get
            {
                return IsTypeMainProperty.GetValue();
            }
            set
            {
                IsTypeMainProperty.SetValue(value);
            }
        }

        //================================================================
        private readonly PropertyInt _privateRewGoldProperty = new PropertyInt();
        /// <summary>
        /// Quest-wide gold reward. It is separate from the RewGold on each CDQuestStep, which
        /// DataInit does not reset.
        /// </summary>
        public PropertyInt RewGoldProperty
        {
            get
            {
                return _privateRewGoldProperty;
            }
        }
        /// <summary>
        /// Reset to 0 by DataInit. Any int is accepted, with no range check.
        /// </summary>
        public int RewGold
        {
            get
            {
                return RewGoldProperty.GetValue();
            }
            set
            {
                RewGoldProperty.SetValue(value);
            }
        }

        //================================================================
        private readonly PropertyInt _privateRewBuffGoldProperty = new PropertyInt();
        /// <summary>
        /// Kept beside RewGold but not reset by DataInit, so it keeps the last assigned amount
        /// until a caller overwrites it.
        /// </summary>
        public PropertyInt RewBuffGoldProperty
        {
            get
            {
                return _privateRewBuffGoldProperty;
            }
        }
        /// <summary>
        /// Pass-through int with no link to RewGold; nothing adds the two together here.
        /// </summary>
        public int RewBuffGold
        {
            get
            {
                return RewBuffGoldProperty.GetValue();
            }
            set
            {
                RewBuffGoldProperty.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyBool _privateIsShowRewBuffGoldProperty = new PropertyBool();
        /// <summary>
        /// Visibility flag paired by name with RewBuffGold. Neither this flag nor the amount is
        /// reset by DataInit.
        /// </summary>
        public PropertyBool IsShowRewBuffGoldProperty
        {
            get
            {
                return _privateIsShowRewBuffGoldProperty;
            }
        }
        /// <summary>
        /// Setting this flag does not change RewBuffGold, and setting RewBuffGold does not change
        /// this flag; each is set on its own.
        /// </summary>
        public bool IsShowRewBuffGold
        {
            get
            {
                return IsShowRewBuffGoldProperty.GetValue();
            }
            set
            {
                IsShowRewBuffGoldProperty.SetValue(value);
            }
        }

        //================================================================
        private readonly PropertyInt _privateRewCashProperty = new PropertyInt();
        /// <summary>
        /// Cash reward amount, one of the values DataInit zeroes.
        /// </summary>
        public PropertyInt RewCashProperty
        {
            get
            {
                return _privateRewCashProperty;
            }
        }
        /// <summary>
        /// Plain int pass-through with no checks.
        /// </summary>
        public int RewCash
        {
            get
            {
                return RewCashProperty.GetValue();
            }
            set
            {
                RewCashProperty.SetValue(value);
            }
        }

        //================================================================
        private readonly PropertyInt _privateRewExpProperty = new PropertyInt();
        /// <summary>
        /// Experience reward amount, zeroed by DataInit before the other reward values.
        /// </summary>
        public PropertyInt RewExpProperty
        
        {
            get
            {
                return _privateRewExpProperty;
            }
        }
        /// <summary>
        /// Pass-through int. Negative values are stored as given.
        /// </summary>
        public int RewExp
        {
            get
            {
                return RewExpProperty.GetValue();
            }
            set
            {
                RewExpProperty.SetValue(value);
            }
        }

        //================================================================
        private readonly PropertyInt _privateRewBuffExpProperty = new PropertyInt();
        /// <summary>
        /// Not reset by DataInit, unlike RewExp, so a previous value stays until reassigned.
        /// </summary>
        public PropertyInt RewBuffExpProperty
        {
            get
            {
                return _privateRewBuffExpProperty;
            }
        }
        /// <summary>
        /// Plain int pass-through to RewBuffExpProperty.
        /// </summary>
        public int RewBuffExp
        {
            get
            {
                return RewBuffExpProperty.GetValue();
            }
            set
            {
                RewBuffExpProperty.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyBool _privateIsShowRewBuffExpProperty = new PropertyBool();
        /// <summary>
        /// Flag paired by name with RewBuffExp. Both keep their values across DataInit.
        /// </summary>
        public PropertyBool IsShowRewBuffExpProperty
        {
            get
            {
                return _privateIsShowRewBuffExpProperty;
            }
        }
        /// <summary>
        /// Pass-through bool with no side effects on the amount.
        /// </summary>
        public bool IsShowRewBuffExp
        {
            get
            {
                return IsShowRewBuffExpProperty.GetValue();
            }
            set
            {
                IsShowRewBuffExpProperty.SetValue(value);
            }
        }

        //================================================================
        private readonly PropertyInt _privateRewHeartProperty = new PropertyInt();
        /// <summary>
        /// Heart reward amount, zeroed by DataInit.
        /// </summary>
        public PropertyInt RewHeartProperty
        {
            get
            {
                return _privateRewHeartProperty;
            }
        }
        /// <summary>
        /// Plain int pass-through to RewHeartProperty.
        /// </summary>
        public int RewHeart
        {
            get
            {
                return RewHeartProperty.GetValue();
            }
            set
            {
                RewHeartProperty.SetValue(value);
            }
        }

        //================================================================
        private readonly EZData.Property<ZenteDex.GameData.Type_AtlasType> _privateRewItemIcon1AtlasProperty = new EZData.Property<ZenteDex.GameData.Type_AtlasType>();
        /// <summary>
        /// Atlas value for reward slot 1. The three atlas properties are not reset by DataInit, so
        /// each keeps its last Type_AtlasType value.
        /// </summary>
        public EZData.Property<ZenteDex.GameData.Type_AtlasType> RewItemIcon1AtlasProperty
        {
            get
            {
                return _privateRewItemIcon1AtlasProperty;
            }
        }
        /// <summary>
        /// Generic EZData property typed with Type_AtlasType; get and set pass the value through
        /// unchanged.
        /// </summary>
        public ZenteDex.GameData.Type_AtlasType RewItemIcon1Atlas
        {
            get
            {
                return RewItemIcon1AtlasProperty.GetValue();
            }
            set
            {
                RewItemIcon1AtlasProperty.SetValue(value);
            }
        }

        //================================================================
        private readonly EZData.Property<ZenteDex.GameData.Type_AtlasType> _privateRewItemIcon2AtlasProperty = new EZData.Property<ZenteDex.GameData.Type_AtlasType>();
        /// <summary>
        /// Atlas value for slot 2, independent of slots 1 and 3.
        /// </summary>
        public EZData.Property<ZenteDex.GameData.Type_AtlasType> RewItemIcon2AtlasProperty
        {
            get
            {
                return _privateRewItemIcon2AtlasProperty;
            }
        }
        /// <summary>
        /// Pass-through for the slot 2 atlas value.
        /// </summary>
        public ZenteDex.GameData.Type_AtlasType RewItemIcon2Atlas
        {
            get
            {
                return RewItemIcon2AtlasProperty.GetValue();
            }
            set
            {
                RewItemIcon2AtlasProperty.SetValue(value);
            }
        }

        //================================================================
        private readonly EZData.Property<ZenteDex.GameData.Type_AtlasType> _privateRewItemIcon3AtlasProperty = new EZData.Property<ZenteDex.GameData.Type_AtlasType>();
        /// <summary>
        /// Atlas value for slot 3, following the same pattern as slots 1 and 2.
        /// </summary>
        public EZData.Property<ZenteDex.GameData.Type_AtlasType> RewItemIcon3AtlasProperty
        {
            get
            {
                return _privateRewItemIcon3AtlasProperty;
            }
        
        }
        /// <summary>
        /// Pass-through for the slot 3 atlas value.
        /// </summary>
        public ZenteDex.GameData.Type_AtlasType RewItemIcon3Atlas
        {
            get
            {
                return RewItemIcon3AtlasProperty.GetValue();
            }
            set
            {
                RewItemIcon3AtlasProperty.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyString _privateRewItemIcon1Property = new PropertyString();
        /// <summary>
        /// Slot 1 has three icon strings: RewItemIcon1, RewItemIcon1A and RewItemIcon1B. DataInit
        /// clears none of them, although it zeroes RewItemId1 and RewItemCnt1.
        /// </summary>
        public PropertyString RewItemIcon1Property
        {
            get
            {
                return _privateRewItemIcon1Property;
            }
        }
        /// <summary>
        /// String pass-through for the base icon of slot 1.
        /// </summary>
        public string RewItemIcon1
        {
            get
            {
                return RewItemIcon1Property.GetValue();
            }
            set
            {
                RewItemIcon1Property.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyString _privateRewItemIcon1AProperty = new PropertyString();
        /// <summary>
        /// Second icon string for slot 1, stored separately from RewItemIcon1.
        /// </summary>
        public PropertyString RewItemIcon1AProperty
        {
            get
            {
                return _privateRewItemIcon1AProperty;
            }
        }
        /// <summary>
        /// String pass-through for RewItemIcon1A.
        /// </summary>
        public string RewItemIcon1A
        {
            get
            {
                return RewItemIcon1AProperty.GetValue();
            }
            set
            {
                RewItemIcon1AProperty.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyString _privateRewItemIcon1BProperty = new PropertyString();
        /// <summary>
        /// Third icon string for slot 1.
        /// </summary>
        public PropertyString RewItemIcon1BProperty
        {
            get
            {
                return _privateRewItemIcon1BProperty;
            }
        }
        /// <summary>
        /// String pass-through for RewItemIcon1B.
        /// </summary>
        public string RewItemIcon1B
        {
            get
            {
                return RewItemIcon1BProperty.GetValue();
            }
            set
            {
                RewItemIcon1BProperty.SetValue(value);
            }
        }

        //================================================================
        private readonly PropertyString _privateRewItemIcon2Property = new PropertyString();
        /// <summary>
        /// Slot 2 repeats the three-string pattern of slot 1 with its own property objects.
        /// </summary>
        public PropertyString RewItemIcon2Property
        {
            get
            {
                return _privateRewItemIcon2Property;
            }
        }
        /// <summary>
        /// String pass-through for the base icon of slot 2.
        /// </summary>
        public string RewItemIcon2
        {
            get
            {
                return RewItemIcon2Property.GetValue();
            }
            set
            {
                RewItemIcon2Property.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyString _privateRewItemIcon2AProperty = new PropertyString();
        /// <summary>
        /// Second icon string for slot 2.
        /// </summary>
        public PropertyString RewItemIcon2AProperty
        {
            get
            {
                return _privateRewItemIcon2AProperty;
            }
        }
        /// <summary>
        /// String pass-through for RewItemIcon2A.
        /// </summary>
        public string RewItemIcon2A
        {
            get
            {
                return RewItemIcon2AProperty.GetValue();
            }
            set
            {
                RewItemIcon2AProperty.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyString _privateRewItemIcon2BProperty = new PropertyString();
        /// <summary>
        /// Third icon string for slot 2.
        /// </summary>
        public PropertyString RewItemIcon2BProperty
        {
            get
            {
                return _privateRewItemIcon2BProperty;
            }
        }
        /// <summary>
        /// String pass-through for RewItemIcon2B.
        /// </summary>
        public string RewItemIcon2B
        {
            get
            {
                return RewItemIcon2BProperty.GetValue();
            }
            set
            {
                RewItemIcon2BProperty.SetValue(value);
            }
        }

        //================================================================
        private readonly PropertyString _privateRewItemIcon3Property = new PropertyString();
        /// <summary>
        /// Slot 3 icon strings follow the same pattern and are likewise untouched by DataInit.
        /// </summary>
        public PropertyString RewItemIcon3Property
        {
            get
            {
                return _privateRewItemIcon3Property;
            }
        }
        /// <summary>
        /// String pass-through for the base icon of slot 3.
        /// </summary>
        public string RewItemIcon3
        {
            get
            {
                return RewItemIcon3Property.GetValue();
            }
            set
            {
                RewItemIcon3Property.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyString _privateRewItemIcon3AProperty = new PropertyString();
        /// <summary>
        /// Second icon string for slot 3.
        /// </summary>
        public PropertyString RewItemIcon3AProperty
        {
            get
            {
                return _privateRewItemIcon3AProperty;
            }
        }
        /// <summary>
        /// String pass-through for RewItemIcon3A.
        /// </summary>
        public string RewItemIcon3A
        {
            get
            {
                return RewItemIcon3AProperty.GetValue();
            }
            set
            {
                RewItemIcon3AProperty.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyString _privateRewItemIcon3BProperty = new PropertyString();
        /// <summary>
        /// Third icon string for slot 3.
        /// </summary>
        public PropertyString RewItemIcon3BProperty
        {
            get
            {
                return _privateRewItemIcon3BProperty;
            }
        }
        /// <summary>
        /// String pass-through for RewItemIcon3B.
        /// </summary>
        public string RewItemIcon3B
        {
            get
            {
                return RewItemIcon3BProperty.GetValue();
            }
            set
            {
                RewItemIcon3BProperty.SetValue(value);
            }
        }

        //================================================================
        private readonly PropertyInt _privateRewItemId1Property = new PropertyInt();
        /// <summary>
        /// Id for reward slot 1. It shares the suffix 1 with RewItemCnt1, RewItemIcon1 and
        /// RewItemIcon1Atlas, but nothing here checks that the values match.
        /// </summary>
        public PropertyInt RewItemId1Property
        {
            get
            {
                return _privateRewItemId1Property;
            }
        }
        /// <summary>
        /// Reset to 0 by DataInit; any int is stored without lookup or validation.
        /// </summary>
        public int RewItemId1
        {
            get
            {
                return RewItemId1Property.GetValue();
            }
            set
            {
                RewItemId1Property.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyInt _privateRewItemId2Property = new PropertyInt();
        /// <summary>
        /// Id for reward slot 2, zeroed by DataInit.
        /// </summary>
        public PropertyInt RewItemId2Property
        {
            get
            {
                return _privateRewItemId2Property;
            }
        }
        /// <summary>
        /// Plain int pass-through to RewItemId2Property.
        /// </summary>
        public int RewItemId2
        {
            get
            {
                return RewItemId2Property.GetValue();
            }
            set
            {
                RewItemId2Property.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyInt _privateRewItemId3Property = new PropertyInt();
        /// <summary>
        /// Id for reward slot 3, zeroed by DataInit.
        /// </summary>
        public PropertyInt RewItemId3Property
        {
            get
            {
                return _privateRewItemId3Property;
            }
        }
        /// <summary>
        /// Plain int pass-through to RewItemId3Property.
        /// </summary>
        public int RewItemId3
        {
            get
            {
                return RewItemId3Property.GetValue();
            }
            set
            {
                RewItemId3Property.SetValue(value);
            }
        }

        //================================================================
        private readonly PropertyInt _privateRewItemCnt1Property = new PropertyInt();
        /// <summary>
        /// Count for slot 1. It is not tied to RewItemId1, so a count can be set while the id is 0.
        /// </summary>
        public PropertyInt RewItemCnt1Property
        {
            get
            {
                return _privateRewItemCnt1Property;
            }
        }
        /// <summary>
        /// Reset to 0 by DataInit; negative counts are stored as given.
        /// </summary>
        public int RewItemCnt1
        {
            get
            {
                return RewItemCnt1Property.GetValue();
            }
            set
            {
                RewItemCnt1Property.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyInt _privateRewItemCnt2Property = new PropertyInt();
        /// <summary>
        /// Count for slot 2, zeroed by DataInit.
        /// </summary>
        public PropertyInt RewItemCnt2Property
        {
            get
            {
                return _privateRewItemCnt2Property;
            }
        }
        /// <summary>
        /// Plain int pass-through to RewItemCnt2Property.
        /// </summary>
        public int RewItemCnt2
        {
            get
            {
                return RewItemCnt2Property.GetValue();
            }
            set
            {
                RewItemCnt2Property.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyInt _privateRewItemCnt3Property = new PropertyInt();
        /// <summary>
        /// Count for slot 3, zeroed by DataInit.
        /// </summary>
        public PropertyInt RewItemCnt3Property
        {
            get
            {
                return _privateRewItemCnt3Property;
            }
        }
        /// <summary>
        /// Plain int pass-through to RewItemCnt3Property.
        /// </summary>
        public int RewItemCnt3
        {
            get
            {
                return RewItemCnt3Property.GetValue();
            }
            set
            {
                RewItemCnt3Property.SetValue(value);
            }
        }

        //================================================================
        private readonly PropertyInt _privateRewNpcId1Property = new PropertyInt();
        /// <summary>
        /// First NPC reward id, paired by suffix with RewNpcValue1 and RewNpcIcon1. DataInit resets
        /// all three.
        /// </summary>
        public PropertyInt RewNpcId1Property
        {
            get
            {
                return _privateRewNpcId1Property;
            }
        }
        /// <summary>
        /// Pass-through int, set to 0 by DataInit.
        /// </summary>
        public int RewNpcId1
        {
            get
            {
                return RewNpcId1Property.GetValue();
            }
            set
            {
                RewNpcId1Property.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyInt _privateRewNpcValue1Property = new PropertyInt();
        /// <summary>
        /// Amount paired with RewNpcId1. Nothing here computes it from the id.
        /// </summary>
        public PropertyInt RewNpcValue1Property
        {
            get
            {
                return _privateRewNpcValue1Property;
            }
        }
        /// <summary>
        /// Pass-through int, set to 0 by DataInit.
        /// </summary>
        public int RewNpcValue1
        {
            get
            {
                return RewNpcValue1Property.GetValue();
            }
            set
            {
                RewNpcValue1Property.SetValue(value);
            }
        }

        //================================================================
        private readonly PropertyInt _privateRewNpcId2Property = new PropertyInt();
        /// <summary>
        /// Second NPC reward id, reset by DataInit together with RewNpcValue2 and RewNpcIcon2.
        /// </summary>
        public PropertyInt RewNpcId2Property
        {
            get
            {
                return _privateRewNpcId2Property;
            }
        }
        /// <summary>
        /// Plain int pass-through to RewNpcId2Property.
        /// </summary>
        public int RewNpcId2
        {
            get
            {
                return RewNpcId2Property.GetValue();
            }
            set
            {
                RewNpcId2Property.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyInt _privateRewNpcValue2Property = new PropertyInt();
        /// <summary>
        /// Amount paired with RewNpcId2.
        /// </summary>
        public PropertyInt RewNpcValue2Property
        {
            get
            {
                return _privateRewNpcValue2Property;
            }
        }
        /// <summary>
        /// Plain int pass-through to RewNpcValue2Property.
        /// </summary>
        public int RewNpcValue2
        {
            get
            {
                return RewNpcValue2Property.GetValue();
            }
            set
            {
                RewNpcValue2Property.SetValue(value);
            }
        }

        //================================================================
        private readonly PropertyInt _privateRewNpcId3Property = new PropertyInt();
        /// <summary>
        /// Third NPC reward id, reset by DataInit together with its value and icon.
        /// </summary>
        public PropertyInt RewNpcId3Property
        {
            get
            {
                return _privateRewNpcId3Property;
            }
        }
        /// <summary>
        /// Plain int pass-through to RewNpcId3Property.
        /// </summary>
        public int RewNpcId3
        {
            get
            {
                return RewNpcId3Property.GetValue();
            }
            set
            {
                RewNpcId3Property.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyInt _privateRewNpcValue3Property = new PropertyInt();
        /// <summary>
        /// Amount paired with RewNpcId3.
        /// </summary>
        public PropertyInt RewNpcValue3Property
        {
            get
            {
                return _privateRewNpcValue3Property;
            }
        }
        /// <summary>
        /// Plain int pass-through to RewNpcValue3Property.
        /// </summary>
        public int RewNpcValue3
        {
            get
            {
                return RewNpcValue3Property.GetValue();
            }
            set
            {
                RewNpcValue3Property.SetValue(value);
            }
        }

        //================================================================
        private readonly PropertyString _privateRewNpcIcon1Property = new PropertyString();
        /// <summary>
        /// NPC icon string for slot 1. DataInit sets it to string.Empty rather than null.
        /// </summary>
        public PropertyString RewNpcIcon1Property
        {
            get
            {
                return _privateRewNpcIcon1Property;
            }
        }
        /// <summary>
        /// String pass-through; after DataInit it reads back as an empty string.
        /// </summary>
        public string RewNpcIcon1
        {
            get
            {
                return RewNpcIcon1Property.GetValue();
            }
            set
            {
                RewNpcIcon1Property.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyString _privateRewNpcIcon2Property = new PropertyString();
        /// <summary>
        /// NPC icon string for slot 2, emptied by DataInit.
        /// </summary>
        public PropertyString RewNpcIcon2Property
        {
            get
            {
                return _privateRewNpcIcon2Property;
            }
        }
        /// <summary>
        /// String pass-through for RewNpcIcon2.
        /// </summary>
        public string RewNpcIcon2
        {
            get
            {
                return RewNpcIcon2Property.GetValue();
            }
            set
            {
                RewNpcIcon2Property.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyString _privateRewNpcIcon3Property = new PropertyString();
        /// <summary>
        /// NPC icon string for slot 3, emptied by DataInit.
        /// </summary>
        public PropertyString RewNpcIcon3Property
        {
            get
            {
                return _privateRewNpcIcon3Property;
            }
        }
        /// <summary>
        /// String pass-through for RewNpcIcon3.
        /// </summary>
        public string RewNpcIcon3
        {
            get
            {
                return RewNpcIcon3Property.GetValue();
            }
            set
            {
                RewNpcIcon3Property.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyInt _privateField1Property = new PropertyInt();
        /// <summary>
        /// Field1 to Field3 are zeroed by DataInit, while FieldName1 to FieldName3 and
        /// FieldIconName1 to FieldIconName3 keep their text.
        /// </summary>
        public PropertyInt Field1Property
        {
            get
            {
                return _privateField1Property;
            }
        }
        /// <summary>
        /// Plain int pass-through to Field1Property.
        /// </summary>
        public int Field1
        {
            get
            {
                return Field1Property.GetValue();
            }
            set
            {
                Field1Property.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyInt _privateField2Property = new PropertyInt();
        /// <summary>
        /// Second numbered int value, zeroed by DataInit.
        /// </summary>
        public PropertyInt Field2Property
        {
            get
            {
                return _privateField2Property;
            }
        }
        /// <summary>
        /// Plain int pass-through to Field2Property.
        /// </summary>
        public int Field2
        {
            get
            {
                return Field2Property.GetValue();
            }
            set
            {
                Field2Property.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyInt _privateField3Property = new PropertyInt();
        /// <summary>
        /// Third numbered int value, zeroed by DataInit.
        /// </summary>
        public PropertyInt Field3Property
        {
            get
            {
                return _privateField3Property;
            }
        }
        /// <summary>
        /// Plain int pass-through to Field3Property.
        /// </summary>
        public int Field3
        {
            get
            {
                return Field3Property.GetValue();
            }
            set
            {
                Field3Property.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyString _privateFieldName1Property = new PropertyString();
        /// <summary>
        /// Text sharing the suffix 1 with Field1. It survives DataInit, so an old name can sit
        /// beside a Field1 value of 0.
        /// </summary>
        public PropertyString FieldName1Property
        {
            get
            {
                return _privateFieldName1Property;
            }
        }
        /// <summary>
        /// String pass-through for FieldName1.
        /// </summary>
        public string FieldName1
        {
            get
            {
                return FieldName1Property.GetValue();
            }
            set
            {
                FieldName1Property.SetValue(value);
            }
        }

        //================================================================
        private readonly PropertyString _privateFieldName2Property = new PropertyString();
        /// <summary>
        /// Text for suffix 2, not reset by DataInit.
        /// </summary>
        public PropertyString FieldName2Property
        {
            get
            {
                return _privateFieldName2Property;
            }
        }
        /// <summary>
        /// String pass-through for FieldName2.
        /// </summary>
        public string FieldName2
        {
            get
            {
                return FieldName2Property.GetValue();
            }
            set
            {
                FieldName2Property.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyString _privateFieldName3Property = new PropertyString();
        /// <summary>
        /// Text for suffix 3, not reset by DataInit.
        /// </summary>
        public PropertyString FieldName3Property
        {
            get
            {
                return _privateFieldName3Property;
            }
        }
        /// <summary>
        /// String pass-through for FieldName3.
        /// </summary>
        public string FieldName3
        {
            get
            {
                return FieldName3Property.GetValue();
            }
            set
            {
                FieldName3Property.SetValue(value);
            }
        }

        //================================================================
        private readonly PropertyString _privateFieldIconName1Property = new PropertyString();
        /// <summary>
        /// Icon name for suffix 1, kept across DataInit.
        /// </summary>
        public PropertyString FieldIconName1Property
        {
            get
            {
                return _privateFieldIconName1Property;
            }
        }
        /// <summary>
        /// String pass-through for FieldIconName1.
        /// </summary>
        public string FieldIconName1
        {
            get
            {
                return FieldIconName1Property.GetValue();
            }
            set
            {
                FieldIconName1Property.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyString _privateFieldIconName2Property = new PropertyString();
        /// <summary>
        /// Icon name for suffix 2, kept across DataInit.
        /// </summary>
        public PropertyString FieldIconName2Property
        {
            get
            {
                return _privateFieldIconName2Property;
            }
        }
        /// <summary>
        /// String pass-through for FieldIconName2.
        /// </summary>
        public string FieldIconName2
        {
            get
            {
                return FieldIconName2Property.GetValue();
            }
            set
            {
                FieldIconName2Property.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyString _privateFieldIconName3Property = new PropertyString();
        /// <summary>
        /// Icon name for suffix 3, kept across DataInit.
        /// </summary>
        public PropertyString FieldIconName3Property
        {
            get
            {
                return _privateFieldIconName3Property;
            }
        }
        /// <summary>
        /// String pass-through for FieldIconName3.
        /// </summary>
        public string FieldIconName3
        {
            get
            {
                return FieldIconName3Property.GetValue();
            }
            set
            {
                FieldIconName3Property.SetValue(value);
            }
        }

        //================================================================
        private readonly PropertyString _privateRewDescProperty = new PropertyString();
        /// <summary>
        /// Reward description text, not cleared by DataInit.
        /// </summary>
        public PropertyString RewDescProperty
        {
            get
            {
                return _privateRewDescProperty;
            }
        }
        /// <summary>
        /// String pass-through with no formatting.
        /// </summary>
        public string RewDesc
        {
            get
            {
                return RewDescProperty.GetValue();
            }
            set
            {
                RewDescProperty.SetValue(value);
            }
        }

        //================================================================
        public void DataInit()
        {
            // DataInit writes through the same setters as any caller, one value at a time. It
            // zeroes the base amounts here but leaves RewBuffGold, RewBuffExp and both show flags
            // as they were.
            RewExp = 0;
            RewGold = 0;
            RewCash = 0;
            RewHeart = 0;
            // Slot ids are cleared, but the matching icon strings and atlas values keep their old
            // content.
            RewItemId1 = 0;
            RewItemId2 = 0;
            RewItemId3 = 0;

            // Counts go to 0 together with the ids above.
            RewItemCnt1 = 0;
            RewItemCnt2 = 0;
            RewItemCnt3 = 0;

            // NPC ids, values and icons are reset as three matching groups of three.
            RewNpcId1 = 0;
            RewNpcId2 = 0;
            RewNpcId3 = 0;

            RewNpcValue1 = 0;
            RewNpcValue2 = 0;
            RewNpcValue3 = 0;

            // Icons become string.Empty rather than null, so later string reads of these three get
            // an empty string.
            RewNpcIcon1 = string.Empty;
            RewNpcIcon2 = string.Empty;
            RewNpcIcon3 = string.Empty;

            // Only the numbered ints are reset; the FieldName and FieldIconName strings are kept.
            Field1 = 0;
            Field2 = 0;
            Field3 = 0;

            // Clears only the icon strings of each step. Visibility, progress, pass, clear and
            // reward values on the steps stay as they were. This throws if any Step field was
            // reassigned to null.
            Step1.InitItemIcon();
            Step2.InitItemIcon();
            Step3.InitItemIcon();
        }

        //================================================================
        // GetQuestStep
        public CDQuestStep GetQuestStep(int n)
        {
            // Maps a zero-based index to the one-based field names: n = 0 returns Step1, n = 1
            // returns Step2 and n = 2 returns Step3.
            if(n == 0)
            {
                return Step1;
            }
            else if(n == 1)
            {
                return Step2;
            }
            else if(n == 2)
            {
                return Step3;
            }
            // Any other index, for example 3 or -1, falls through to null, so callers looping
            // beyond 0 to 2 must check the result before using it.
            return null;
        }
    }
    //================================================================
    public class CDQuestStep : EZData.Context
    {
        //================================================================
        private readonly PropertyBool _privateIsVisibleProperty = new PropertyBool();
        /// <summary>
        /// Per-step visibility flag. InitItemIcon does not touch it.
        /// </summary>
        public PropertyBool IsVisibleProperty
        {
            get
            {
                return _privateIsVisibleProperty;
            }
        }
        /// <summary>
        /// Plain bool pass-through to IsVisibleProperty.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return IsVisibleProperty.GetValue();
            }
            set
            {
                IsVisibleProperty.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyString _privateIconNameProperty = new PropertyString();
        /// <summary>
        /// Step icon name, emptied by InitItemIcon.
        /// </summary>
        public PropertyString IconNameProperty
        {
            get
            {
                return _privateIconNameProperty;
            }
        }
        /// <summary>
        /// String pass-through. After InitItemIcon it reads back as string.Empty.
        /// </summary>
        public string IconName
        {
            get
            {
                return IconNameProperty.GetValue();
            }
            set
            {
                IconNameProperty.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyString _privateIconSkinAProperty = new PropertyString();
        /// <summary>
        /// First skin string, emptied by InitItemIcon together with IconSkinB.
        /// </summary>
        public PropertyString IconSkinAProperty
        {
            get
            {
                return _privateIconSkinAProperty;
            }
        }
        /// <summary>
        /// String pass-through for IconSkinA.
        /// </summary>
        public string IconSkinA
        {
            get
            {
                return IconSkinAProperty.GetValue();
            }
            set
            {
                IconSkinAProperty.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyString _privateIconSkinBProperty = new PropertyString();
        /// <summary>
        /// Second skin string, emptied by InitItemIcon.
        /// </summary>
        public PropertyString IconSkinBProperty
        {
            get
            {
                return _privateIconSkinBProperty;
            }
        }
        /// <summary>
        /// String pass-through for IconSkinB.
        /// </summary>
        public string IconSkinB
        {
            get
            {
                return IconSkinBProperty.GetValue();
            }
            set
            {
                IconSkinBProperty.SetValue(value);
            }
        }
        //================================================================
        private readonly EZData.Property<UnityEngine.Color> _privateSkinColorAProperty = new EZData.Property<UnityEngine.Color>();
        /// <summary>
        /// UnityEngine.Color is a struct, so GetValue hands back a copy. Changing r, g, b or a on
        /// that copy leaves the stored colour unchanged; a new Color must be assigned through the
        /// setter.
        /// </summary>
        public EZData.Property<UnityEngine.Color> SkinColorAProperty
        {
            get
            {
                return _privateSkinColorAProperty;
            }
        }
        /// <summary>
        /// The setter stores the whole colour. InitItemIcon does not reset it, so it keeps its last
        /// value.
        /// </summary>
        public UnityEngine.Color SkinColorA
        {
            get
            {
                return SkinColorAProperty.GetValue();
            }
            set
            {
                SkinColorAProperty.SetValue(value);
            }
        }
        //================================================================
        private readonly EZData.Property<UnityEngine.Color> _privateSkinColorBProperty = new EZData.Property<UnityEngine.Color>();
        /// <summary>
        /// Second colour property, with the same copy rule as SkinColorA.
        /// </summary>
        public EZData.Property<UnityEngine.Color> SkinColorBProperty
        {
            get
            {
                return _privateSkinColorBProperty;
            }
        }
        /// <summary>
        /// Assign a complete Color to change the stored value; it keeps its value across
        /// InitItemIcon.
        /// </summary>
        public UnityEngine.Color SkinColorB
        {
            get
            {
                return SkinColorBProperty.GetValue();
            }
            set
            {
                SkinColorBProperty.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyString _privateNpcIconNameProperty = new PropertyString();
        /// <summary>
        /// Step-level NPC icon name, separate from CDQuestMain.NpcIconName, and emptied by
        /// InitItemIcon.
        /// </summary>
        public PropertyString NpcIconNameProperty
        {
            get
            {
                return _privateNpcIconNameProperty;
            }
        }
        /// <summary>
        /// String pass-through for the step's NpcIconName.
        /// </summary>
        public string NpcIconName
        {
            get
            {
                return NpcIconNameProperty.GetValue();
            }
            set
            {
                NpcIconNameProperty.SetValue(value);
            }
        }
        //================================================================
        private readonly EZData.Property<ZenteDex.GameData.Type_AtlasType> _privateAtlasTypeProperty = new EZData.Property<ZenteDex.GameData.Type_AtlasType>();
        /// <summary>
        /// Step atlas value, not reset by InitItemIcon even though the icon strings are.
        /// </summary>
        public EZData.Property<ZenteDex.GameData.Type_AtlasType> AtlasTypeProperty
        {
            get
            {
                return _privateAtlasTypeProperty;
            }
        }
        /// <summary>
        /// Pass-through for the Type_AtlasType value.
        /// </summary>
        public ZenteDex.GameData.Type_AtlasType AtlasType
        {
            get
            {
                return AtlasTypeProperty.GetValue();
            }
            set
            {
                AtlasTypeProperty.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyInt _privateProgressValueProperty = new PropertyInt();
        /// <summary>
        /// Progress amount with no clamping: storing 5 while ComplateValue is 3 keeps 5.
        /// </summary>
        public PropertyInt ProgressValueProperty
        {
            get
            {
                return _privateProgressValueProperty;
            }
        }
        /// <summary>
        /// Plain int pass-through to ProgressValueProperty.
        /// </summary>
        public int ProgressValue
        {
            get
            {
                return ProgressValueProperty.GetValue();
            }
            set
            {
                ProgressValueProperty.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyInt _privateComplateValueProperty = new PropertyInt();
        /// <summary>
        /// Target amount stored on its own. Nothing here compares it with ProgressValue or sets
        /// IsClear from it.
        /// </summary>
        public PropertyInt ComplateValueProperty
        {
            get
            {
                return _privateComplateValueProperty;
            }
        }
        /// <summary>
        /// Plain int pass-through to ComplateValueProperty.
        /// </summary>
        public int ComplateValue
        {
            get
            {
                return ComplateValueProperty.GetValue();
            }
            set
            {
                ComplateValueProperty.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyString _privateDescProperty = new PropertyString();
        /// <summary>
        /// Step description text, kept across InitItemIcon.
        /// </summary>
        public PropertyString DescProperty
        {
            get
            {
                return _privateDescProperty;
            }
        }
        /// <summary>
        /// String pass-through for Desc.
        /// </summary>
        public string Desc
        {
            get
            {
                return DescProperty.GetValue();
            }
            set
            {
                DescProperty.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyBool _privateIsPassProperty = new PropertyBool();
        /// <summary>
        /// Flag stored independently of PassPriceValue.
        /// </summary>
        public PropertyBool IsPassProperty
        {
            get
            {
                return _privateIsPassProperty;
            }
        }
        /// <summary>
        /// Plain bool pass-through to IsPassProperty.
        /// </summary>
        public bool IsPass
        {
            get
            {
                return IsPassProperty.GetValue();
            }
            set
            {
                IsPassProperty.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyInt _privatePassPriceValueProperty = new PropertyInt();
        /// <summary>
        /// Price amount paired by name with IsPass. No check ties the two together.
        /// </summary>
        public PropertyInt PassPriceValueProperty
        {
            get
            {
                return _privatePassPriceValueProperty;
            }
        }
        /// <summary>
        /// Plain int pass-through to PassPriceValueProperty.
        /// </summary>
        public int PassPriceValue
        {
            get
            {
                return PassPriceValueProperty.GetValue();
            }
            set
            {
                PassPriceValueProperty.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyBool _privateIsGoFindItemProperty = new PropertyBool();
        /// <summary>
        /// Boolean flag stored as given.
        /// </summary>
        public PropertyBool IsGoFindItemProperty
        {
            get
            {
                return _privateIsGoFindItemProperty;
            }
        }
        /// <summary>
        /// Plain bool pass-through to IsGoFindItemProperty.
        /// </summary>
        public bool IsGoFindItem
        {
            get
            {
                return IsGoFindItemProperty.GetValue();
            }
            set
            {
                IsGoFindItemProperty.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyBool _privateIsClearProperty = new PropertyBool();
        /// <summary>
        /// Not derived from ProgressValue and ComplateValue; a caller must set it, for example to
        /// true when 3 of 3 is reached.
        /// </summary>
        public PropertyBool IsClearProperty
        {
            get
            {
                return _privateIsClearProperty;
            }
        }
        /// <summary>
        /// Plain bool pass-through to IsClearProperty.
        /// </summary>
        public bool IsClear
        {
            get
            {
                return IsClearProperty.GetValue();
            }
            set
            {
                IsClearProperty.SetValue(value);
            }
        }
        //================================================================
        private readonly PropertyInt _privateRewGoldProperty = new PropertyInt();
        /// <summary>
        /// Step-level gold amount, separate from CDQuestMain.RewGold. Neither DataInit nor
        /// InitItemIcon resets it.
        /// </summary>
        public PropertyInt RewGoldProperty
        {
            get
            {
                return _privateRewGoldProperty;
            }
        }
        /// <summary>
        /// Plain int pass-through to this step's RewGoldProperty.
        /// </summary>
        public int RewGold
        {
            get
            {
                return RewGoldProperty.GetValue();
            }
            set
            {
                RewGoldProperty.SetValue(value);
            }
        }
        //================================================================
        public void InitItemIcon()
        {
            // Sets the four icon-related strings to string.Empty and nothing else. Colours,
            // AtlasType, progress, flags and RewGold keep their values, so a step reused for new
            // content needs those assigned separately.
            IconName = string.Empty;

            // Both skin strings are cleared together, so neither one keeps an old value after this
            // call.
            IconSkinA = string.Empty;
            IconSkinB = string.Empty;

            // This is the step's own NpcIconName; the main context's NpcIconName is not affected.
            NpcIconName = string.Empty;
        }
    }
}
