/*
 * Keeps editor preferences in PlayerPrefs. The language setting and the last three properties read
 * PlayerPrefs on every get. The two log masks and the UI limit option cache the stored value in a
 * static field on first read, and their setters write both PlayerPrefs and the cache.
 */
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

public static class RsSettings
{
	/// <summary>
	/// This initial value is replaced by the stored value, or by 24 when no value is stored, on the
	/// first get of editorLog_ForceDrawMask.
	/// </summary>
	private static eRsDebug current_ForceDrawMask = eRsDebug.Error | eRsDebug.Critical;

	public static RsLanguage.eDefine editorLanguageDefine
	{
		// A missing key gives 0, cast to the enum.
		get { return (RsLanguage.eDefine)PlayerPrefs.GetInt(editorLanguageDefine_Key, 0); }
		set { PlayerPrefs.SetInt(editorLanguageDefine_Key, (int)value); }
	}
	private const string editorLanguageDefine_Key = "RsMenuLanguage.editorLanguageDefine";

	private static bool init_BaseDrawMask = false;
	private static eRsDebug current_BaseDrawMask;
	public static eRsDebug editorLog_BaseDrawMask
	{
		get
		{
			// Setters do not set the init flag, so the first get after a set reads PlayerPrefs
			// again and gets the value just written.
			if (init_BaseDrawMask == false)
			{
				current_BaseDrawMask = (eRsDebug)PlayerPrefs.GetInt(editorLog_BaseDrawMask_Key, 0);
				init_BaseDrawMask = true;
			}

			return current_BaseDrawMask;
		}

		set
		{
			PlayerPrefs.SetInt(editorLog_BaseDrawMask_Key, (int)value);
			current_BaseDrawMask = value;
		}
	}

	const string editorLog_BaseDrawMask_Key = "RsSettings.editorLog_BaseDrawMask";

	private static bool init_ForceDrawMask = false;
	public static eRsDebug editorLog_ForceDrawMask
	{
		get
		{
			if (init_ForceDrawMask == false)
			{
				// The default of 24 applies only when the key has never been saved.
				current_ForceDrawMask = (eRsDebug)PlayerPrefs.GetInt(editorLog_ForceDrawMask_Key, 24);
				init_ForceDrawMask = true;
			}

			return current_ForceDrawMask;
		}

		set
		{
			PlayerPrefs.SetInt(editorLog_ForceDrawMask_Key, (int)value);
			current_ForceDrawMask = value;
		}
	}

	const string editorLog_ForceDrawMask_Key = "RsSettings.editorLog_ForceDrawMask";

    private static bool init_UI_LimitOption = false;
    private static eRsUILimitOption current_UI_LimitOption;
    const string editor_UI_LimitOption_Key = "RsSetting.editor_UI_LimitOption";
    public static eRsUILimitOption editor_UI_LimitOption
    {
        get
        {
            if (init_UI_LimitOption == false)
            {
                current_UI_LimitOption = (eRsUILimitOption)PlayerPrefs.GetInt(editor_UI_LimitOption_Key, 0);
                init_UI_LimitOption = true;
            }

            return current_UI_LimitOption;
        }

        set
        {
            PlayerPrefs.SetInt(editor_UI_LimitOption_Key, (int)value);
            current_UI_LimitOption = value;
        }
    }

    public static eAssetBuldleLoadType EditAssetBundleLoadType
    {
        get
        {
            // A missing key gives 2; the setter writes straight through with no cache.
            return (eAssetBuldleLoadType)(PlayerPrefs.GetInt("EditAssetBundleLoadType", 2));
        }
        set
        {
            PlayerPrefs.SetInt("EditAssetBundleLoadType", (int)value);
        }
    }

    public static ePatchVersionPath EditDownLoadPathType
    {
        get
        {
            return (ePatchVersionPath)(PlayerPrefs.GetInt("EditDownLoadPathType", 0));
        }
        set
        {
            PlayerPrefs.SetInt("EditDownLoadPathType", (int)value);
        }
    }

    public static eRsMemory EditorMemoryKind
    {
        get
        {
            // A missing key gives 1.
            return (eRsMemory)(PlayerPrefs.GetInt("EditorMemoryKind", 1));
        }
        set
        {
            PlayerPrefs.SetInt("EditorMemoryKind", (int)value);
        }
    }
}
