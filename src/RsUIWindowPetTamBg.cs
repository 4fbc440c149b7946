/// <summary>
/// Shows a cut-scene background texture, a food icon, the player character and a pet inside a
/// window. Each SetCutScene overload does work only when the requested number or name differs from
/// the cached one. It then clears and releases the current background texture and its sprite bundle
/// before loading the new one. Showing the window despawns the pet and hides the food icon, so
/// SpawnPetObject and SetFoodSprite belong after the show. Hiding it despawns both characters. The
/// animation helpers forward to the matching handler's skeleton animation control and do nothing
/// when that handler is unset.
/// </summary>
public class RsUIWindowPetTamBg : RsUIWindow
{
	/// <summary>
	/// Starts at -1 so the first SetCutScene(int) call with any other number loads a texture.
	/// </summary>
	private int m_cutSceneNum = -1;

	/// <summary>
	/// Starts empty, so a first SetCutScene(string.Empty) matches it and returns without loading
	/// the "CutSceneBg_04" fallback.
	/// </summary>
	private string m_cutSceneName = string.Empty;

	public RsObjectHandler m_myCharObjHandler;

	public RsObjectHandler m_petObjHandler;

	public UITexture m_cutSceneTexture;

	public UISprite m_foodSprite;

	public UnityEngine.GameObject m_foodPosition;

	protected override void OnShowBefore()
	{
		base.OnShowBefore();
		if (m_petObjHandler != null)
		{
			m_petObjHandler.DespawnObject();
		}
		if (m_foodSprite != null)
		{
			RsUtil.SetActive(m_foodSprite, active: false);
		}
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();
		if (m_myCharObjHandler != null)
		{
			m_myCharObjHandler.DespawnObject();
		}
		if (m_petObjHandler != null)
		{
			m_petObjHandler.DespawnObject();
		}
	}

	public void SetCutScene(int fieldNum)
	{
		if (m_cutSceneTexture != null)
		{
			// The new number is cached before the comparison, but only when a texture widget
			// exists; without one the cache stays unchanged.
			int cutSceneNum = m_cutSceneNum;
			m_cutSceneNum = fieldNum;
			if (cutSceneNum != m_cutSceneNum)
			{
				if (m_cutSceneTexture.mainTexture != null)
				{
					UnityEngine.Texture mainTexture = m_cutSceneTexture.mainTexture;
					// The widget is detached from the texture before it is destroyed or unloaded,
					// so it never points at a released asset.
					m_cutSceneTexture.mainTexture = null;
					// When async loading is allowed the texture goes through
					// RsUtil.DestroyTexture; otherwise it is handed to Resources.UnloadAsset.
					if (RsUtil.IsCanLoadAsync)
					{
						RsUtil.DestroyTexture(ref mainTexture);
					}
					else
					{
						m_cutSceneTexture.mainTexture = null;
						UnityEngine.Resources.UnloadAsset(mainTexture);
					}
					RsUtil.UnloadAssetBundle(eBundleNameType.Sprites_nonAtlas.ToString());
					RsGlobalGameStatusMgr.IsGC_TextureDestroy = true;
				}
				// The "{2:00}" format pads the number to two digits, so field 3 loads
				// "Sprites_nonAtlas/CutSceneBg_03". If the load fails, the widget is left with no
				// texture, because the old one was already cleared.
				UnityEngine.Texture cutSceneTexture = RsUtil.ResourcesLoad(string.Format("{0:}/{1}_{2:00}", "Sprites_nonAtlas", "CutSceneBg", fieldNum), eBundleNameType.Sprites_nonAtlas) as UnityEngine.Texture;
				if (cutSceneTexture != null)
				{
					m_cutSceneTexture.mainTexture = cutSceneTexture;
				}
			}
		}
	}

	public void SetCutScene(string cutSceneName)
	{
		if (!(m_cutSceneTexture != null))
		{
			return;
		}
		string prevCutSceneName = m_cutSceneName;
		m_cutSceneName = cutSceneName;
		if (!(prevCutSceneName != m_cutSceneName))
		{
			return;
		}
		if (m_cutSceneTexture.mainTexture != null)
		{
			UnityEngine.Texture mainTexture = m_cutSceneTexture.mainTexture;
			m_cutSceneTexture.mainTexture = null;
			if (RsUtil.IsCanLoadAsync)
			{
				RsUtil.DestroyTexture(ref mainTexture);
			}
			else
			{
				m_cutSceneTexture.mainTexture = null;
				UnityEngine.Resources.UnloadAsset(mainTexture);
			}
			RsUtil.UnloadAssetBundle(eBundleNameType.Sprites_nonAtlas.ToString());
			RsGlobalGameStatusMgr.IsGC_TextureDestroy = true;
		}
		// cutSceneName must not be null, since its Length is read. An empty name is cached as
		// empty but loads "CutSceneBg_04".
		if (cutSceneName.Length <= 0)
		{
			cutSceneName = "CutSceneBg_04";
		}
		UnityEngine.Texture cutSceneTexture = RsUtil.ResourcesLoad(string.Format("{0:}/{1}", "Sprites_nonAtlas", cutSceneName), eBundleNameType.Sprites_nonAtlas) as UnityEngine.Texture;
		if (cutSceneTexture != null)
		{
			m_cutSceneTexture.mainTexture = cutSceneTexture;
		}
	}

	public void SetFoodSprite(int itemId)
	{
		// When no item data is found, the food sprite keeps whatever state and icon it already
		// had.
		ZenteDex.GameData.DBC_ItemData dataByCache = ZenteDex.GameData.DBC_ItemData.GetData(itemId, true);
		if (dataByCache != null)
		{
			RsUIAtlasManager.Get.SetSpriteInfo(m_foodSprite, dataByCache.AtlasType, dataByCache.IconId);
			RsUtil.SetActive(m_foodSprite, active: true);
		}
	}

	public void ResetFoodSprite()
	{
		RsUtil.SetActive(m_foodSprite, active: false);
	}

	public bool EqualFoodPosition(UnityEngine.GameObject obj)
	{
		if (m_foodPosition != null && obj != null)
		{
			// Compares the objects themselves, so only the exact anchor object matches; a null on
			// either side gives false.
			return m_foodPosition == obj;
		}
		return false;
	}

	public UnityEngine.Vector3 GetFoodPosition()
	{
		if (m_foodPosition != null)
		{
			return m_foodPosition.transform.position;
		}
		// Falls back to the UI camera position when no food anchor is assigned.
		return RsCamera.UICamera.transform.position;
	}

	public void SpawnPetObject(int petID, int petEvolution)
	{
		if (m_petObjHandler != null)
		{
			// The display type and pet id are set before SpawnObject, which spawns from these
			// values.
			m_petObjHandler.DisplayType = RsObjectHandler.eDisplay.Pet;
			m_petObjHandler.DisplayPetID = petID;
			m_petObjHandler.DisplayPetEvolutionLv = 1;
			m_petObjHandler.SpawnObject();
		}
	}

	public void PlayIdleAnimaion()
	{
		PlayMyCharAnimation(ZenteDex.GameData.Ref_AnimationLists.idle01, RsSkelAnimControl.ePlayType.Normal);
	}

	public void PlaySearchDown()
	{
		PlayMyCharAnimation(ZenteDex.GameData.Ref_AnimationLists.search_down, RsSkelAnimControl.ePlayType.Normal);
	}

	public void PlaySpark()
	{
		PlayMyCharAnimation(ZenteDex.GameData.Ref_AnimationLists.spark01, RsSkelAnimControl.ePlayType.Normal);
	}

	/// <summary>
	/// Shared by the three Play* helpers, which always use the Normal play type.
	/// </summary>
	public void PlayMyCharAnimation(ZenteDex.GameData.Ref_AnimationLists anistate, RsSkelAnimControl.ePlayType playType)
	{
		if (m_myCharObjHandler != null)
		{
			m_myCharObjHandler.SkelAnimControl.SetAniState(anistate, playType);
		}
	}

	public void PlayPetAnimation(ZenteDex.GameData.Ref_AnimationLists anistate, RsSkelAnimControl.ePlayType playType)
	{
		if (m_petObjHandler != null)
		{
			m_petObjHandler.SkelAnimControl.SetAniState(anistate, playType);
		}
	}
}
