/*
 * Stores a character's look as plain values behind ICharLook. The id constructor fills identity
 * only, leaving skin names unset and both flags false. The copy constructor reads the skin name
 * for every part, fourteen dyeing entries and both flags from another look.
 */
using UnityEngine;
using ZenteDex;
using System.Collections.Generic;
using System;

public class RsCharLookDefault : ZenteDex.GameContext.ICharLook
{
	private eRsCharKind Char_Kind;
	private int Char_ID;
	private long Char_UniqueKey;
	private int Char_EolutionLv;

	private bool isDyeingColor;
	private bool isPartsSkin;
	protected ZenteDex.GameContext.RsDyeingPartsInfo[] m_DyeingPartsInfos = new ZenteDex.GameContext.RsDyeingPartsInfo[14];
	private Dictionary<SkeletonRenderer.eParts, string> SkinNameDic;

	public RsCharLookDefault(eRsCharKind kind, int charid, int charuniquekey = 0, int CharEolutionLv = 0)
	{
		Char_Kind = kind;
		Char_ID = charid;
		// The int key widens into the long field.
		Char_UniqueKey = charuniquekey;
		Char_EolutionLv = CharEolutionLv;
	}

	public RsCharLookDefault(ZenteDex.GameContext.ICharLook otherLook)
	{
		Char_Kind = otherLook.GetCharKind();
		Char_ID = otherLook.GetCharID();
		Char_UniqueKey = otherLook.GetCharUniqueKey();
		Char_EolutionLv = otherLook.GetCharEolutionLv();
		SkinNameDic = new Dictionary<SkeletonRenderer.eParts, string>();
		SkeletonRenderer.eParts[] eparts = Enum.GetValues(typeof(SkeletonRenderer.eParts)) as SkeletonRenderer.eParts[];
		for(int i = 0; i < eparts.Length; i++)
		{
			SkinNameDic[eparts[i]] = otherLook.GetSkinName(eparts[i]);
		}

		ZenteDex.GameContext.RsDyeingPartsInfo[] tempInfo = otherLook.GetDyeingPartsInfos();
		// The source look must supply at least fourteen dyeing entries.
		for(int i = 0; i < m_DyeingPartsInfos.Length; i++)
		{
			m_DyeingPartsInfos[i] = tempInfo[i];
		}
		
		isDyeingColor = otherLook.UseDyeingColor();
		isPartsSkin = otherLook.UsePartsSkin();
	}

	public eRsCharKind GetCharKind() { return Char_Kind; }
	public int GetCharID() { return Char_ID; }
	public long GetCharUniqueKey() { return Char_UniqueKey; }
	public int GetCharEolutionLv() { return Char_EolutionLv; }

	public string GetSkinName(SkeletonRenderer.eParts parts)
	{
		// Null for every part when built from ids, since the skin map is never created there.
		if(SkinNameDic != null && SkinNameDic.ContainsKey(parts))
			return SkinNameDic[parts];
		return null;
	}

	public int GetSkinItemID(SkeletonRenderer.eParts parts)
	{
		// Always 0; no skin item ids are kept.
		return 0;
	}
	
	public ZenteDex.GameContext.RsDyeingPartsInfo[] GetDyeingPartsInfos()
	{
		// Returns the internal array, so writes by a caller change this look.
		return m_DyeingPartsInfos;
	}
	
	public bool UseDyeingColor()
	{
		return isDyeingColor;
	}
	
	public bool UsePartsSkin()
	{
		return isPartsSkin;
	}
}
