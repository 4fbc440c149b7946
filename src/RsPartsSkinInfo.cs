using UnityEngine;

/// <summary>
/// The skin worn on one part of a character or pet: the skin asked for, and the one last put on
/// the skeleton, so that a change is seen.
/// </summary>
[System.Serializable]
public class RsPartsSkinInfo
{
	public SkeletonRenderer.eParts PartsKind = SkeletonRenderer.eParts.None;
	public string CurrentSkinName = string.Empty;
	public string LastSkinName = string.Empty;
}
