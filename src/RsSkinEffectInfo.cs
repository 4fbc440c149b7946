using UnityEngine;

/// <summary>
/// An effect that a skin brings with it: the effect prefab, where on the skeleton it attaches, and
/// a key that tells one such effect from another.
/// </summary>
[System.Serializable]
public class RsSkinEffectInfo
{
	public string SkinName = string.Empty;
	public long UniqueKey;
	public string EffectPrefabName = string.Empty;
	public LansaNex.Event.eAttachType AttachType = LansaNex.Event.eAttachType.Bone;
	public string AttachTargetName = "root";
}
