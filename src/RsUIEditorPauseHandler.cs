/*
 * Hook that calls RsUtil.ApplicationPasue when OnEditorPause is invoked.
 */
using UnityEngine;

public class RsUIEditorPauseHandler : MonoBehaviour
{
    public void OnEditorPause()
    {
        RsUtil.ApplicationPasue();
    }
}
