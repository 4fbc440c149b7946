/*
 * Shows a keypad window for setting a food password on a field object, in one of three sub-states:
 * inventory info, edit mode or a friend's home. The three public Show methods all funnel into
 * ShowKeypad. ShowKeypad binds the window to the shared CDFoodPassword context, picks the
 * sub-state, loads the object into that context, syncs the color toggles and spawns a preview
 * through the handler for that sub-state. The keypad, delete and color buttons only write into
 * CDFoodPassword. OnButton_Confirm then sends either a friend-eat request or a set-password
 * request, and closes the window only in the second case.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using System.Collections.Generic;
using UnityEngine;

[ContextLinkAttribute(typeof(CDFoodPassword))]
public class RsUIWindowFoodPasswordKeypad : RsUIWindow
{
    #region [Inspector Serialized Variable]
    public RsUISubState m_subState;
    public RsObjectHandler m_invenObjHandler;
    public RsObjectHandler m_editObjHandler;
    public RsObjectHandler m_friendObjHandler;

    /// <summary>
    /// OnStartUI binds each button by its array index, so the order of entries here decides which
    /// number each key sends.
    /// </summary>
    public UIButton[] m_keypadButton = new UIButton[15];
    /// <summary>
    /// Toggle i is switched on only when i equals (int)CDFoodPassword.Get.foodPasswordColor, so the
    /// list order must match the PasswordColor values.
    /// </summary>
    public List<UIToggle> m_invenColorToggles = new List<UIToggle>();
    public List<UIToggle> m_editColorToggles = new List<UIToggle>();
    public RsUIButton m_confirmButton;
    #endregion

    private CDFieldObject m_cdFieldObject = null;           // 변경할 콘텍스트데이터
    /// <summary>
    /// Both are stored by ShowPasswordkeypadFriendHome before ShowKeypad runs, because ShowKeypad
    /// passes them to SetFriendFieldObject in the friend-home sub-state.
    /// </summary>
    private RsPlacementObject m_friendPlacementObject = null;
    private Ref_BalloonIconType m_friendBalloonIconType;

    protected override void OnStartUI()
    {
        base.OnStartUI();
        for (int buttonCounter = 0; buttonCounter < m_keypadButton.Length; buttonCounter++)
        {
            // The delegate names OnButton_NumberKeypad as a string, so renaming that method breaks
            // the binding; parameters[0] carries the index, e.g. button 3 calls
            // OnButton_NumberKeypad(3).
            EventDelegate eventDelegate = new EventDelegate(this, "OnButton_NumberKeypad");
            EventDelegate.Parameter parameter = new EventDelegate.Parameter();
            parameter.value = buttonCounter;
            parameter.expectedType = typeof(int);
            eventDelegate.parameters[0] = parameter;
            EventDelegate.Add(m_keypadButton[buttonCounter].onClick, eventDelegate);
        }
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();
        // Despawns every preview that ShowKeypad may have spawned, whichever sub-state was used.
        if (m_invenObjHandler != null) m_invenObjHandler.DespawnObject();
        if (m_editObjHandler != null) m_editObjHandler.DespawnObject();
        if (m_friendObjHandler != null) m_friendObjHandler.DespawnObject();
    }

    public void ShowPasswordKeyPadInvenInfo(CDFieldObject cdFieldObject)
    {
        ShowKeypad(cdFieldObject, eRsUISubState.Password_Keypad_Inven_Info);
    }

    public void ShowPasswordKeypadEditMode(CDFieldObject cdFieldObject)
    {
        ShowKeypad(cdFieldObject, eRsUISubState.Password_Keypad_Editmode);
    }


    public void ShowPasswordkeypadFriendHome(RsPlacementObject placeObject, Ref_BalloonIconType iconType)
    {
        m_friendPlacementObject  = placeObject;
        m_friendBalloonIconType = iconType;

        // The placed object's contextData serves as the CDFieldObject for the preview and item
        // lookup.
        ShowKeypad(placeObject.contextData, eRsUISubState.Password_Keypad_Friend_Home);
    }
    
    // 푸드패스워드 자물쇠 키패드를 보여준다.
    private void ShowKeypad(CDFieldObject cdFieldObject, eRsUISubState subState)
    {
        SetContext(CDFoodPassword.Get);

        m_cdFieldObject = cdFieldObject;
        ShowWindow();

        // LastSubStateName is compared before SetState runs. The stored password is cleared only
        // when the keypad opens in a different sub-state, so reopening in the same one keeps the
        // earlier entry.
        if (m_subState.LastSubStateName != subState.ToString())
            CDFoodPassword.Get.ClearLastPassword();
        m_subState.SetState(subState, false);

        if (subState == eRsUISubState.Password_Keypad_Friend_Home)
        {
            CDFoodPassword.Get.SetFriendFieldObject(m_friendPlacementObject, m_friendBalloonIconType);
        }
        else if (subState == eRsUISubState.Password_Keypad_Editmode)
        {
            CDFoodPassword.Get.SetFieldObjectFromEditMode(cdFieldObject);

            // Color Toggle
            for (int toggleCounter = 0; toggleCounter < m_editColorToggles.Count; toggleCounter++)
            {
                // Example: if foodPasswordColor has int value 2, only the third toggle ends up on.
                UIToggle toggle = m_editColorToggles[toggleCounter];
                if (toggle != null)
                    toggle.Set(toggleCounter == (int)CDFoodPassword.Get.foodPasswordColor);
            }
        }
        else
        {
            CDFoodPassword.Get.SetFieldObject(cdFieldObject);

            // Color Toggle
            for (int toggleCounter = 0; toggleCounter < m_invenColorToggles.Count; toggleCounter++)
            {
                // Same color sync as edit mode, but on the inventory toggle list.
                UIToggle toggle = m_invenColorToggles[toggleCounter];
                if (toggle != null)
                    toggle.Set(toggleCounter == (int)CDFoodPassword.Get.foodPasswordColor);
            }
        }

        RsObjectHandler objectHandler = null;
        switch (subState)
        {
            case eRsUISubState.Password_Keypad_Inven_Info:
                objectHandler = m_invenObjHandler;
                break;
            case eRsUISubState.Password_Keypad_Editmode:
                objectHandler = m_editObjHandler;
                break;
            case eRsUISubState.Password_Keypad_Friend_Home:
                objectHandler = m_friendObjHandler;
                break;
            default:
                break;
        }

        // ItemData is read before the handler check, so cdFieldObject must not be null even when
        // no handler is set for the sub-state.
        DBC_ItemData itemData = cdFieldObject.ItemData;
        if (objectHandler != null)
        {
            objectHandler.SpawnFieldObjectInUI(itemData.ItemId);
        }

        // The confirm button starts disabled every time the keypad opens.
        m_confirmButton.SetState(UIButtonColor.State.Disabled, true);

        CDFoodPassword.Get.IsAllApply = false;
    }

    public void OnButton_Confirm()
    {
        // The mode is found by comparing the stored sub-state name as a string. The friend-home
        // branch leaves the window open.
        if (m_subState.LastSubStateName == eRsUISubState.Password_Keypad_Friend_Home.ToString())
        {
            CDFoodPassword.Get.RequestFriendEatFood();
        }
        else
        {
            // The argument is false only for the inventory-info sub-state and true for edit mode
            // or any other.
            CDFoodPassword.Get.RequestSetFoodPassword(m_subState.LastSubStateName == eRsUISubState.Password_Keypad_Inven_Info.ToString() ? false : true);

            CloseWindow();
        }
    }
    public void OnButton_NumberKeypad(int keyNumber)
    {
        CDFoodPassword.Get.SetPasswordNumber(keyNumber);
    }

    public void OnButton_DeleteKey()
    {
        CDFoodPassword.Get.RemovePasswordNumber();
    }

    #region [Password Color]
    public void OnButton_YellowBadge()
    {
        // Color buttons only change the context value; the toggles are re-synced from it on the
        // next ShowKeypad.
        CDFoodPassword.Get.foodPasswordColor = CDFoodPassword.PasswordColor.Yellow;
    }

    public void OnButton_GreenBadge()
    {
        CDFoodPassword.Get.foodPasswordColor = CDFoodPassword.PasswordColor.Green;
    }

    public void OnButton_RedBadge()
    {
        CDFoodPassword.Get.foodPasswordColor = CDFoodPassword.PasswordColor.Red;
    }

    public void OnButton_BlueBadge()
    {
        CDFoodPassword.Get.foodPasswordColor = CDFoodPassword.PasswordColor.Blue;
    }
    #endregion
}
