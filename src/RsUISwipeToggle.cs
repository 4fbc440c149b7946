/*
 * Implements an NGUI on/off toggle that changes state by a click or by a swipe across a background
 * widget, fading activeSprite in or out to show the state. Start hooks press and drag handlers
 * through UIEventListener. A press records the start position, and a drag or release compares the
 * distance travelled with a fraction of the background's size to set value. Changes go through
 * Set, which fires onChange and then either onChangeActive or onChangeInActive; a successful swipe
 * also fires onSwipe and plays a sound. While a tutorial runs, these handlers act only when this
 * object's name matches both tutorial target names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RsUISwipeToggle : MonoBehaviour
{

    public enum Direction
    {
        Horizontal,
        Vertical,
    }
    public UIWidget activeSprite;
    public UIWidget backgroundWidget;
    public Direction direction;
    public bool startsActive;
    public bool ignoreOnClick;
    public bool forceExecuteEvent;
    public bool ignoreEventWhenActivate;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onChangeActive = new List<EventDelegate>();
    public List<EventDelegate> onChangeInActive = new List<EventDelegate>();
    public List<EventDelegate> onSwipe = new List<EventDelegate>();
    public float dragSizeFactor = 0.325f;
    public bool updateWhenDragging = true;
    [RsEnumString(typeof(eRsUISound), true)]
    public string soundTypeName = "None";

    /// <summary>
    /// mIsActive holds the state once mStarted is set. Before Start, the value property reads and
    /// writes startsActive instead.
    /// </summary>
    private bool mIsActive = true;
    private bool mStarted = false;
    /// <summary>
    /// Position where the current press or the last successful swipe began, in
    /// UICamera.lastEventPosition coordinates.
    /// </summary>
    private Vector2 m_PickedPos = Vector2.zero;
    private bool m_isPicked = false;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (mStarted)
            {
                Set(value, false);
            }
            else
            {
                this.startsActive = value;
            }
        }
    }

    public bool isColliderEnabled
    {
        // If a 3D collider exists, its state is returned and any 2D collider is ignored. The
        // setter changes both.
        get
        {
            Collider coll = GetComponent<Collider>();
            if (coll != null)
            {
                return coll.enabled;
            }
            Collider2D coll2D = GetComponent<Collider2D>();
            return ((coll2D != null) && coll2D.enabled);
        }
        set
        {
            Collider coll = GetComponent<Collider>();
            if (coll != null)
            {
                coll.enabled = value;
            }
            Collider2D coll2D = GetComponent<Collider2D>();
            if (coll2D != null)
            {
                coll2D.enabled = value;
            }
        }
    }

    private void Start()
    {
        if (Application.isPlaying)
        {
            // Swipes are read on backgroundWidget when it has a collider. Otherwise they are read
            // on this object, and backgroundWidget is replaced by this object's own UIWidget; if
            // that is null, UpdatePickingValue does nothing.
            if (null != backgroundWidget && (null != backgroundWidget.GetComponent<Collider>() || null != backgroundWidget.GetComponent<Collider2D>()))
            {
                UIEventListener listener = UIEventListener.Get(this.backgroundWidget.gameObject);
                listener.onPress += OnPressBackground;
                listener.onDrag += OnDragBackground;
            }
            else
            {
                this.backgroundWidget = GetComponent<UIWidget>();

                UIEventListener listener = UIEventListener.Get(this.gameObject);
                listener.onPress += OnPressBackground;
                listener.onDrag += OnDragBackground;
            }
            // Starting from the opposite state makes Set see a change, so the initial state goes
            // through the started path: a fade, and the events unless ignoreEventWhenActivate is
            // set.
            this.mIsActive = !this.startsActive;
            this.mStarted = true;
            this.Set(this.startsActive, this.ignoreEventWhenActivate);
        }
    }

    private void OnClick()
    {
        // A click flips value unless the component is disabled, ignoreOnClick is set, the collider
        // is off or UICamera.currentTouchID is -2.
        if (this.enabled && !this.ignoreOnClick && this.isColliderEnabled && (UICamera.currentTouchID != -2))
        {
            this.value = !this.value;
        }
    }

    public void Set(bool state, bool ignoreEvent = false)
    {
        // Before Start, the state is stored in both fields and the alpha is set at once, with no
        // events.
        if (!this.mStarted)
        {
            this.mIsActive = state;
            this.startsActive = state;
            if (this.activeSprite != null)
            {
                this.activeSprite.alpha = state ? 1f : 0f;
            }
        }
        else if (this.mIsActive != state)
        {
            this.mIsActive = state;
            if (this.activeSprite != null)
            {
                // On an inactive object the alpha is set at once; on an active one it fades over
                // 0.15 seconds through TweenAlpha.
                if (!NGUITools.GetActive(this))
                {
                    this.activeSprite.alpha = this.mIsActive ? 1f : 0f;
                }
                else
                {
                    TweenAlpha.Begin(this.activeSprite.gameObject, 0.15f, this.mIsActive ? 1f : 0f);
                }
            }
            if (!ignoreEvent)
            {
                ValueChangeEvent();
            }
        }
    }

    private void ValueChangeEvent()
    {
        if (Constants.IsStartTutorial)
        {
            if (!Constants.TUTO_Target_ButtonName.Equals(this.gameObject.name) || !RsTutorialManager.GET.Click_Target_Button_Name.Equals(this.gameObject.name))
            {
                return;
            }
        }
        // onChange always runs first, then either the active or the inactive list, chosen by the
        // new value.
        if (EventDelegate.IsValid(this.onChange))
        {
            EventDelegate.Execute(this.onChange);
        }
        if (value)
        {
            if (EventDelegate.IsValid(this.onChangeActive))
            {
                EventDelegate.Execute(this.onChangeActive);
            }
        }
        else
        {
            if (EventDelegate.IsValid(this.onChangeInActive))
            {
                EventDelegate.Execute(this.onChangeInActive);
            }
        }
    }

    private void SwipeEvent()
    {
        if (Constants.IsStartTutorial)
        {
            if (!Constants.TUTO_Target_ButtonName.Equals(this.gameObject.name) || !RsTutorialManager.GET.Click_Target_Button_Name.Equals(this.gameObject.name))
            {
                return;
            }
        }
        if (EventDelegate.IsValid(this.onSwipe))
        {
            EventDelegate.Execute(this.onSwipe);
        }

        // Checking IsInstancing avoids creating the sound manager just to play a swipe sound.
        if (RsUISoundManager.IsInstancing)
        {
            RsUISoundManager.Get.PlaySound(soundTypeName);
        }
    }

    protected void OnPressBackground(GameObject go, bool state)
    {
        if (Constants.IsStartTutorial)
        {
            if (!Constants.TUTO_Target_ButtonName.Equals(this.gameObject.name) || !RsTutorialManager.GET.Click_Target_Button_Name.Equals(this.gameObject.name))
            {
                return;
            }
        }
        // With updateWhenDragging off, the swipe is evaluated only on release; with it on, each
        // drag evaluates it as it happens.
        if (state)
        {
            m_isPicked = true;
            m_PickedPos = UICamera.lastEventPosition;
        }
        else
        {
            if (!updateWhenDragging)
            {
                UpdatePickingValue();
            }
            m_isPicked = false;
        }
    }

    protected void OnDragBackground(GameObject go, Vector2 delta)
    {
        if (Constants.IsStartTutorial)
        {
            if (!Constants.TUTO_Target_ButtonName.Equals(this.gameObject.name) || !RsTutorialManager.GET.Click_Target_Button_Name.Equals(this.gameObject.name))
            {
                return;
            }
        }
        // Controller input never swipes, and drags outside a press are ignored.
        if (UICamera.currentScheme == UICamera.ControlScheme.Controller) return;
        if (!m_isPicked || !updateWhenDragging) return;
        UpdatePickingValue();
    }

    /// <summary>
    /// Calculate current value and  call ValueChangeFunction.
    /// </summary>
    private void UpdatePickingValue()
    {
        if (null == backgroundWidget) return;
        float diff = 0f, size = 0f;
        Vector2 pos = UICamera.lastEventPosition;
        // In NGUI, localCorners[0] and [2] are the bottom-left and top-right corners, so range
        // holds the widget's width and height.
        Vector3[] corners = backgroundWidget.localCorners;
        Vector3 range = corners[2] - corners[0];
        if (direction == Direction.Horizontal)
        {
            diff = pos.x - m_PickedPos.x;
            size = range.x;
        }
        else
        {
            diff = pos.y - m_PickedPos.y;
            size = range.y;
        }

        bool prevValue = this.value;
        bool swiped = false;
        // With a width of 200 and the default factor of 0.325, the threshold is 65. A move of +70
        // sets true, -70 sets false, and +40 does nothing, leaving the start position in place so
        // the movement keeps adding up.
        if (size * dragSizeFactor <= diff)
        {
            swiped = true;
            this.value = true;
        }
        else if (diff <= size * -dragSizeFactor)
        {
            swiped = true;
            this.value = false;
        }

        if (swiped)
        {
            // A real change has already fired the value events through the value setter, so only
            // SwipeEvent remains. A swipe toward the current state fires both only when
            // forceExecuteEvent is set.
            if (prevValue != value)
            {
                SwipeEvent();
            }
            else
            {
                if (forceExecuteEvent)
                {
                    ValueChangeEvent();
                    SwipeEvent();
                }
            }
            // Reset picking position
            m_PickedPos = pos;
        }
    }

    /// <summary>
    /// Parameterless setters that go through value, so before Start they change only startsActive.
    /// </summary>
    public void SetValue_True()
    {
        value = true;
    }

    public void SetValue_False()
    {
        value = false;
    }

}
