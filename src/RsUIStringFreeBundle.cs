/*
 * Sets the UILabel on the same object once, in Start, to the RsString text for stringID, or to
 * empty text when stringID is Max. Unlike RsUIString, it does not refresh on a language change.
 */
using ZenteDex.GameData;
using UnityEngine;

public class RsUIStringFreeBundle : MonoBehaviour
{
    public Ref_FreeBundleString stringID = Ref_FreeBundleString.Max;
    public string FilterName = string.Empty;

    // Reset
    private void Awake()
    {

    }
    

    private void Start()
    {
        SettingLabel();
    }

    public void SettingLabel()
    {
        UILabel label = gameObject.GetComponent<UILabel>();
        if (null != label)
        {
            if (stringID != Ref_FreeBundleString.Max)
            {
                label.text = RsString.Get(stringID);
            }
            else
            {
                label.text = string.Empty;
            }
        }
    }

}
