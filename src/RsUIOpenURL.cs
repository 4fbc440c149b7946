/*
 * Opens m_url with Application.OpenURL and does nothing when it is null or empty.
 */
using UnityEngine;

public class RsUIOpenURL : MonoBehaviour
{
    public string m_url = string.Empty;

	public void OnOpenURL()
    {
        if(string.IsNullOrEmpty(m_url) == false)
            Application.OpenURL(m_url);
    }
}
