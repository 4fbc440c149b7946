using UnityEngine;

/// <summary>
/// 공유된 쉐이더 변경에 대한 자료 - tk2d 매터리얼 지원
/// </summary>
public interface ITk2dMaterialUser
{
	string GetMeterialUserName();
	/// <summary>
	/// Matches UnityEngine.Object.GetInstanceID, so a Unity object implementer satisfies it without
	/// new code.
	/// </summary>
	int GetInstanceID();
	void OnMaterialSetting( tk2dSpriteCollectionData collection, string spriteName, RsTk2dMaterialInfo info );
	/// <summary>
	/// Unlike OnMaterialSetting, this call carries no sprite name.
	/// </summary>
	void OnMaterialLoaded( tk2dSpriteCollectionData collection, RsTk2dMaterialInfo info );
	bool IsDebug();
}
