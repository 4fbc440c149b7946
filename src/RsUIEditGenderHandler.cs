using UnityEngine;
using ZenteDex.Network;

/// <summary>
/// 프로필 에디트 할 때 성별 탭 핸들러
/// </summary>
public class RsUIEditGenderHandler : MonoBehaviour
{
    public RsFriendInfo.eGender m_TabType;

    /// <summary>
    /// Passes this tab's gender to the profile edit window.
    /// </summary>
    public void UpdateTabByType()
    {
        RsUIMode.WindowProfileEdit.UpdateGenderTabByType(m_TabType);
    }
}
