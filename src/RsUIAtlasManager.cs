/*
 * Keeps the UI atlases in one persistent singleton and resolves which atlas and sprite a widget
 * should use. The instance is built once from the Singleton/RsUIAtlasManager prefab, either
 * synchronously in Get or through the task from MakeLoadAsyncTask. Both paths end in
 * OnLoadComplete, which records Complete or Failed. Both paths load only from the Null state, so
 * neither tries again after a failure. Lookups index m_AtlasList by Type_AtlasType, then step down
 * from a root atlas to the child atlas holding the named sprite. Text atlases are swapped by
 * language.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameData;

public class RsUIAtlasManager : MonoBehaviour
{	
	
	public UIAtlas m_TextKorAtlas = null;
	public UIAtlas m_TextEngAtlas = null;
	
	static private RsUIAtlasManager m_Instance = null;
	static public bool IsInstancing { get { return m_Instance != null ? true : false; } }
	static private eRsInstanceState m_InstanceState = eRsInstanceState.Null;
	static public RsUIAtlasManager Get {
		get {
			// Loads only when there is no instance, creation is still allowed and no load has
			// started or failed. During a pending async load (Loading), Get returns null.
			if (m_Instance == null && m_IsAllowMake && m_InstanceState == eRsInstanceState.Null)
			{
				m_InstanceState	=	eRsInstanceState.Loading;
				float start	=	RealTime.time;
				GameObject Temp	=	(GameObject)RsUtil.ResourcesLoad("Singleton/RsUIAtlasManager", eBundleNameType.Singleton_UIAtlas);
				OnLoadComplete(Temp, null);
			}else
			{
			}
			return m_Instance;
		}
	}

	public static RsTask_ResourcesLoadAsync MakeLoadAsyncTask()
	{
		if (m_Instance == null)
		{
			if (m_InstanceState ==	eRsInstanceState.Null)
			{
				m_InstanceState	=	eRsInstanceState.Loading;
				RsTask_ResourcesLoadAsync	Result	=	new RsTask_ResourcesLoadAsync();
				Result.AddLoadInfo("Singleton/RsUIAtlasManager", eBundleNameType.Singleton_UIAtlas, OnLoadComplete);
				return Result;
			}else
			{
				// A load is already running or has failed, so no task is returned.
				return null;
			}
		}
		return null;
	}

	private static RsTask_ResourcesLoadAsync._OnLoadComplete bms;

	public static void OnLoadComplete(Object obj, Object[] objs)
	{
		if (obj != null)
		{
			// The copy is kept across scene loads only if it carries this component; otherwise it
			// is destroyed and the state becomes Failed.
			GameObject NewObj = (GameObject)Instantiate(obj);
			m_Instance = NewObj.GetComponent<RsUIAtlasManager>();
			if (m_Instance != null)	{
				DontDestroyOnLoad(NewObj);
				m_InstanceState	=	eRsInstanceState.Complete;
			}else
			{
				DestroyObject(NewObj);
				m_InstanceState	=	eRsInstanceState.Failed;
			}
		}else{
			m_InstanceState	=	eRsInstanceState.Failed;
		}
	}
	
	void OnApplicationQuit()
	{
		// Stops Get from loading a new instance once quitting has begun.
		m_IsAllowMake = false;
		if (m_Instance == this)
		{
			m_Instance = null;
			m_InstanceState = eRsInstanceState.Null;
		}
	}

	void OnDestroy()
	{
		// Resetting to Null lets a later Get or MakeLoadAsyncTask load the manager again.
		if (m_Instance == this)
		{
			m_Instance = null;
			m_InstanceState = eRsInstanceState.Null;
		}
	}
	static private bool m_IsAllowMake = true;

	/// <summary>
	/// Indexed by the integer value of Type_AtlasType, so the list order must match that enum.
	/// </summary>
	public List<UIAtlas> m_AtlasList = new List<UIAtlas>();
	
	public UIAtlas GetTextAtlas( UIAtlas atlas )
	{
		// Only the two text atlases depend on language; any other atlas is returned unchanged.
		// Korean gets the Korean atlas, and every other language gets the English one.
		if ( atlas == m_TextKorAtlas || atlas == m_TextEngAtlas )
		{
            var current = RsLanguage.CurrentLanguage;
			switch (current) {
			case RsLanguage.eDefine.Kor:
				return m_TextKorAtlas;
			default:
			case RsLanguage.eDefine.Eng:
				return m_TextEngAtlas;
			}         
		}

		return atlas;
	}
	
	//원본 아틀라스를 가져옴
	public UIAtlas GetAtlas(Type_AtlasType atlasType )
	{
		if (m_AtlasList.Count <= (int)atlasType) {
		}
		// Requires (int)atlasType < m_AtlasList.Count; otherwise the list indexer throws
		// ArgumentOutOfRangeException.
		return m_AtlasList[(int)atlasType];
	}

	
	//원본 아틀라스의 스프라이트 이름을 통해 UI에 설정할 아틀라스를 가져옴
	public UIAtlas	FindIconAtlas(Type_AtlasType atlasType, string spriteName)
	{
		UIAtlas Atlas = GetAtlas(atlasType);
		if (null != Atlas)
		{
			// A root atlas gives its child atlas that holds spriteName, and a Tk2DReference atlas
			// is resolved through its rootAtlas. Any other atlas, or a reference without a root,
			// is returned as is.
			if (Atlas.atlasType == AtlasType.RootAtlas)
			{
				return Atlas.FindChildAtlasBySpriteName(spriteName);
			}else if (Atlas.atlasType == AtlasType.Tk2DReference)
			{
				if (Atlas.rootAtlas != null)
				{
					return Atlas.rootAtlas.FindChildAtlasBySpriteName(spriteName);
				}
			}
		}
		return Atlas;
	}
	
	//기존 스프라이트 이름이 해당 스프라이트 아틀라스에 있는지 확인하고 리턴한다. 없으면 기본 스프라이트 리턴
	public string GetSpriteName( Type_AtlasType atlasType, string spriteName, string defaultspriteName)
	{
		UIAtlas Atlas = GetAtlas(atlasType);
		if (Atlas != null)
		{	
			// ngui4->5 root child check
			if (Atlas.atlasType == AtlasType.RootAtlas)
			{
				// Only root atlases are resolved to a child here; unlike FindIconAtlas,
				// Tk2DReference atlases are checked directly.
				Atlas = Atlas.FindChildAtlasBySpriteName(spriteName);
			}
			UISpriteData spriteData	 = null;
			if (Atlas != null)
			{
				spriteData = Atlas.GetSprite(spriteName);
			}
			// A null atlas, a null child or a missing sprite all give defaultspriteName.
			if (spriteData != null)
				return spriteName;
			
			return defaultspriteName;
		}
		return defaultspriteName;
	}

	public void SetSpriteInfo(UISprite sprite, Type_AtlasType atlasType, string spriteName)
	{
		if (sprite != null)
		{
			UIAtlas Atlas = GetAtlas(atlasType);
			if (Atlas != null)
			{
				if (Atlas.atlasType == AtlasType.RootAtlas)
				{
					Atlas = Atlas.FindChildAtlasBySpriteName(spriteName);
				}else if (Atlas.atlasType == AtlasType.Tk2DReference)
				{
					if (Atlas.rootAtlas != null)
					{
						Atlas = Atlas.rootAtlas.FindChildAtlasBySpriteName(spriteName);
					}
				}
			}
			
			if (Atlas != null)
			{
				sprite.spriteName = string.Empty;
				sprite.atlas = Atlas;
			}
			
			UISpriteData spriteData	 = null;
			if (Atlas != null)
			{
				spriteData = Atlas.GetSprite(spriteName);
			}
			// When the atlas or sprite is missing, the sprite falls back to dummy_item_icon in the
			// ICONATLAS atlas, taken unresolved from the list.
			if (spriteData != null)
			{
				sprite.spriteName = spriteName;
			}else
			{
				sprite.spriteName = string.Empty;
				sprite.atlas = GetAtlas(Type_AtlasType.ICONATLAS);
				sprite.spriteName = "dummy_item_icon";
			}
		}
	}
	
	//구매시에 나오는 가격 정보에  스프라이트를 세팅한다.
	public void SetBuyPriceSpriteInfo( UISprite sprite, Ref_PriceType priceType )
	{
		if (sprite != null)
		{
			// Uses the price type's table row, looked up by integer value, for the SmallIcon name.
			// The sprite's atlas is left as it is, and an unknown price type leaves the sprite
			// unchanged.
			DBC_PriceType priceTypeData = DBC_PriceType.GetData((int)priceType);
			
			if ( priceTypeData != null )
				sprite.spriteName = priceTypeData.SmallIcon;
		}
	}
}
