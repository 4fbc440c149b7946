/*
 * A scene-loading trigger for a GameObject: OnLoadScene turns the inspector-set SceneName string
 * into an eRsSceneType and starts loading it with the LoadingOption flags.
 */
using UnityEngine;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;

public class RsSceneHandler : MonoBehaviour
{
	#region Membver variables
	/// <summary>
	/// Lets the inspector edit this field as a combination of flags.
	/// </summary>
	[RsBitMask(typeof(eRsLoadingOption))] 
	public eRsLoadingOption LoadingOption;
	[RsEnumString(typeof(eRsSceneType))] 
	public string SceneName=string.Empty;
	#endregion
	
	#region MonoBehaviour methods
	#endregion
	
	#region public methods
	public void OnLoadScene()
	{
		// A name that does not map to a scene gives None, which logs an error and loads nothing.
		eRsSceneType _eScene=RsEnum.eRsSceneType_GetValue(SceneName);
        if (eRsSceneType.None != _eScene)
        {
            RsUIGlobalCommon.Get.Loading(_eScene, LoadingOption);
        }
        else
        {
            RsDebug.LogError("RsSceneHandler Error ! Not found Scene Name: " + SceneName);
        }
	}
	#endregion
	
	#region private methods
	#endregion
}
