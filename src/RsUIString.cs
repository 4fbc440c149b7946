/*
 * Fills the UILabel on the same object with the RsString text for stringID, or clears it when
 * stringID is Max. It fills the label again when the object is enabled after
 * RsLanguage.CurrentLanguage has changed.
 */
using ZenteDex.GameData;
using UnityEngine;

public class RsUIString : MonoBehaviour
{
    public Ref_UIString stringID = Ref_UIString.Max;
    public string FilterName = string.Empty;

    RsLanguage.eDefine CurrentLanguage;
	// Reset
	private void Awake()
	{
	}

    private void Start()
    {
        CurrentLanguage = RsLanguage.CurrentLanguage;
        SettingLabel();
    }

    private void OnEnable()    
    {
        if (CurrentLanguage != RsLanguage.CurrentLanguage)
        {
            CurrentLanguage = RsLanguage.CurrentLanguage;
            SettingLabel();
        }
    }

    public void SettingLabel()
    {
        UILabel label = gameObject.GetComponent<UILabel>();
        if (null != label)
        {
            if (stringID != Ref_UIString.Max)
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
