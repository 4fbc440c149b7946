/*
 * Holds the state of a cut scene: three NPC slots, each with a name, a line of dialogue and a
 * visibility flag, plus an avatar flag and six emotion strings. Each value is stored in a private
 * property object and exposed twice: once as the property object itself, and once as a plain typed
 * accessor that reads and writes through GetValue and SetValue. A single shared instance is
 * reached through Get and is created on first use. Init clears the emotion strings and hides all
 * three NPCs, but leaves names, dialogue and the avatar flag untouched.
 */
using EZData;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// One NPC slot: a name, a line of dialogue and a visibility flag, each held in its own
    /// property object.
    /// </summary>
    public class CDQuestCutSceneNpc : EZData.Context
    {
        /// <summary>
        /// These property objects are created once and never replaced, so a reference taken from
        /// NameProperty, DialogueProperty or IsVisibleProperty keeps reading the current value.
        /// </summary>
        private readonly PropertyString _privateNameProperty = new PropertyString();
        private readonly PropertyString _privateDialogueProperty = new PropertyString();
        private readonly PropertyBool _privateIsVisibleProperty = new PropertyBool();

        public PropertyString NameProperty
        {
            get
            {
                return _privateNameProperty;
            }
        }

        /// <summary>
        /// Reads and writes go through the property object rather than a separate field, so this
        /// accessor and NameProperty always agree.
        /// </summary>
        public string Name
        {
            get
            {
                return NameProperty.GetValue();
            }
            set
            {
                NameProperty.SetValue(value);
            }
        }

        public PropertyString DialogueProperty
        {
            get
            {
                return _privateDialogueProperty;
            }
        }

        public string Dialogue
        {
            get
            {
                return DialogueProperty.GetValue();
            }
            set
            {
                DialogueProperty.SetValue(value);
            }
        }

        public PropertyBool IsVisibleProperty
        {
            get
            {
                return _privateIsVisibleProperty;
            }
        }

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
    }

    public class CDQuestCutScene : EZData.Context
    {
        /// <summary>
        /// These are public and reassignable. The constructor fills all three and Init dereferences
        /// them, so setting one to null makes Init throw.
        /// </summary>
        public CDQuestCutSceneNpc Npc0;
        public CDQuestCutSceneNpc Npc1;
        public CDQuestCutSceneNpc Npc2;

        /// <summary>
        /// Keeps the property's default until something sets IsShowMyAvata; Init does not touch it.
        /// </summary>
        private readonly PropertyBool _privateIsShowMyAvataProperty = new PropertyBool();
        /// <summary>
        /// Six emotion slots, told apart only by the digit in their names; Init resets each one to
        /// an empty string.
        /// </summary>
        private readonly PropertyString _privateEmotion0Property = new PropertyString();
        private readonly PropertyString _privateEmotion1Property = new PropertyString();
        private readonly PropertyString _privateEmotion2Property = new PropertyString();
        private readonly PropertyString _privateEmotion3Property = new PropertyString();
        private readonly PropertyString _privateEmotion4Property = new PropertyString();
        private readonly PropertyString _privateEmotion5Property = new PropertyString();



        public CDQuestCutScene()
        {
            Npc0 = new CDQuestCutSceneNpc();
            Npc1 = new CDQuestCutSceneNpc();
            Npc2 = new CDQuestCutSceneNpc();
        }

        /// <summary>
        /// Creates the shared instance on the first read and returns that same object afterwards.
        /// An instance built with new is separate, and Get never returns it.
        /// </summary>
        public static CDQuestCutScene Get
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CDQuestCutScene();
                }
                return m_instance;
            }
        }

        public PropertyBool IsShowMyAvataProperty
        {
            get
            {
                return _privateIsShowMyAvataProperty;
            }
        }

        public bool IsShowMyAvata
        {
            get
            {
                return IsShowMyAvataProperty.GetValue();
            }
            set
            {
                IsShowMyAvataProperty.SetValue(value);
            }
        }


        public PropertyString Emotion0Property
        {
            get
            {
                return _privateEmotion0Property;
            }
        }

        public string Emotion0
        {
            get
            {
                return Emotion0Property.GetValue();
            }
            set
            {
                Emotion0Property.SetValue(value);
            }
        }

        public PropertyString Emotion1Property
        {
            get
            {
                return _privateEmotion1Property;
            }
        }

        public string Emotion1
        {
            get
            {
                return Emotion1Property.GetValue();
            }
            set
            {
                Emotion1Property.SetValue(value);
            }
        }

        public PropertyString Emotion2Property
        {
            get
            {
                return _privateEmotion2Property;
            }
        }

        public string Emotion2
        {
            get
            {
                return Emotion2Property.GetValue();
            }
            set
            {
                Emotion2Property.SetValue(value);
            }
        }

        public PropertyString Emotion3Property
        {
            get
            {
                return _privateEmotion3Property;
            }
        }

        public string Emotion3
        {
            get
            {
                return Emotion3Property.GetValue();
            }
            set
            {
                Emotion3Property.SetValue(value);
            }
        }

        public PropertyString Emotion4Property
        {
            get
            {
                return _privateEmotion4Property;
            }
        }

        public string Emotion4
        {
            get
            {
                return Emotion4Property.GetValue();
            }
            set
            {
                Emotion4Property.SetValue(value);
            }
        }

        public PropertyString Emotion5Property
        {
            get
            {
                return _privateEmotion5Property;
            }
        }

        public string Emotion5
        {
            get
            {
                return Emotion5Property.GetValue();
            }
            set
            {
                Emotion5Property.SetValue(value);
            }
        }

        /// <summary>
        /// Backing field for Get; it starts null, so the first Get call builds the instance.
        /// </summary>
        private static CDQuestCutScene m_instance = null;

        /// <summary>
        /// Without this call, emotions and NPC visibility set earlier stay in place, since nothing
        /// else in this class clears them.
        /// </summary>
        public void Init()
        {
            Emotion0 = string.Empty;
            Emotion1 = string.Empty;
            Emotion2 = string.Empty;
            Emotion3 = string.Empty;
            Emotion4 = string.Empty;
            Emotion5 = string.Empty;

            // Only visibility is reset here. Each NPC's Name and Dialogue keep their last values,
            // so a hidden slot may still hold old text.
            Npc0.IsVisible = false;
            Npc1.IsVisible = false;
            Npc2.IsVisible = false;
        }
    }
}
