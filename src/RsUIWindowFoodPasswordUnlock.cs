/*
 * Shows a window for removing a field object's food password. ShowFoodPasswordUnlock binds the
 * window to CDFoodPassword, loads the object with SetFieldObject(..., false) and spawns its
 * preview. OnButton_Confirm sends the release request with the stored edit-mode flag, then closes
 * the window.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;

[ContextLinkAttribute(typeof(CDFoodPassword))]
public class RsUIWindowFoodPasswordUnlock : RsUIWindow
{
    #region [Inspector Serialized Variable]
    public RsObjectHandler m_objHandler;
    public RsUIButton m_confirmButton;
    #endregion

    private CDFieldObject m_cdFieldObject = null;           // 변경할 콘텍스트데이터
    private bool m_isEditMode;                              // 편집모드인지 아닌지 확인

    public void ShowFoodPasswordUnlock(CDFieldObject cdFieldObject, bool isEditMode)
    {
        SetContext(CDFoodPassword.Get);
        m_cdFieldObject = cdFieldObject;
        m_isEditMode = isEditMode;
        ShowWindow();

        CDFoodPassword.Get.SetFieldObject(cdFieldObject, false);

        if (m_objHandler != null)
            m_objHandler.SpawnFieldObjectInUI(cdFieldObject.Item_ID);

        CDFoodPassword.Get.IsAllApply = false;
    }

    public void OnButton_Confirm()
    {
        // m_isEditMode holds the value passed to the latest ShowFoodPasswordUnlock call.
        CDFoodPassword.Get.RequestReleaseFoodPassword(m_isEditMode);
        CloseWindow();
    }
}
