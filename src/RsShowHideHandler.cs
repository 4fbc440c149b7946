/*
 * Shows or hides its own GameObject by setting it active or inactive.
 */
using UnityEngine;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;

public class RsShowHideHandler : MonoBehaviour
{
    public RsShowHideHandler()
    {

    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

	public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
