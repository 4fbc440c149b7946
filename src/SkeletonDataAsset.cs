using System.Collections.Generic;
using LansaNex;

/// <summary>
/// The project's additions to the skeleton data asset: the effects that come with each skin, and
/// the part skins cut out of a character's base skin.
/// </summary>
public partial class SkeletonDataAsset
{
	public List<RsSkinEffectInfo> SkinEffectInfoList = new List<RsSkinEffectInfo>();

	/// <summary>
	/// Adds the effects that belong to the named skin to the list.
	/// </summary>
	public void GetSkinEffectInfo( string skinName, ref List<RsSkinEffectInfo> skinEffectInfos )
	{
		if ( skinEffectInfos == null )
		{
			skinEffectInfos = new List<RsSkinEffectInfo>();
		}
		for ( int i = 0; i < SkinEffectInfoList.Count; i++ )
		{
			RsSkinEffectInfo info = SkinEffectInfoList[i];
			if ( info != null && info.SkinName == skinName )
			{
				skinEffectInfos.Add( info );
			}
		}
	}

	/// <summary>
	/// Makes sure each part skin the parts ask for exists in the data: a part skin the data lacks is
	/// cut out of the base skin, taking the base skin's attachments whose skin name (the text before
	/// the first '.') is the part skin's name.
	/// </summary>
	public void MakeSplitSkins( SkeletonData data, string skinBaseName, RsPartsSkinInfo[] partsSkinInfos )
	{
		if ( data == null || partsSkinInfos == null || string.IsNullOrEmpty( skinBaseName ) )
		{
			return;
		}
		Skin baseSkin = data.FindSkin( skinBaseName );
		if ( baseSkin == null )
		{
			return;
		}

		for ( int i = 0; i < partsSkinInfos.Length; i++ )
		{
			string partSkinName = partsSkinInfos[i].CurrentSkinName;
			if ( string.IsNullOrEmpty( partSkinName ) || data.FindSkin( partSkinName ) != null )
			{
				continue;
			}

			Skin partSkin = new Skin( partSkinName );
			string key = partSkinName.ToLower();
			foreach ( KeyValuePair<KeyValuePair<int, string>, Attachment> entry in baseSkin.Attachments )
			{
				if ( Attachment.GetSkinName( entry.Key.Value, '.' ) == key )
				{
					partSkin.AddAttachment( entry.Key.Key, entry.Key.Value, entry.Value );
				}
			}
			data.skins.Add( partSkin );
		}
	}
}
