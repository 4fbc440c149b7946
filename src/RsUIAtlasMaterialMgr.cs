/*
 * Counts the users of each UI atlas material. It loads and clones the material when an atlas
 * registers, and releases it some time after no users remain. Register and UnRegister work through
 * the atlas's RsUIAtlasMaterialInfo; a shine atlas forwards to its replacement atlas and only
 * adjusts the shine texture. When an AutoDestroy material's count reaches zero, its info is queued
 * in ZeroUserInfoDic, and the singleton's Update destroys it once UserZeroElapsedSeconds exceeds
 * UnLoadWaitSeconds. LoadFailHashSet remembers bundle names whose material could not be created,
 * so later loads skip them; ClearAll empties both collections.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class RsUIAtlasMaterialMgr : MonoBehaviour
{
    #region 인스턴싱
    static RsUIAtlasMaterialMgr m_Instance = null;
    /// <summary>
    /// Set to false on application quit, so Get returns null instead of creating a new manager
    /// object during shutdown.
    /// </summary>
    static bool m_IsAllowMake = true;

    public static bool IsPanoramaMode = false;
    /// <summary>
    /// Seconds a material must stay at zero users before Update destroys it; at zero or less,
    /// Update drops queued entries without destroying them.
    /// </summary>
    public static float UnLoadWaitSeconds = 1.0f;
    /// <summary>
    /// Keyed by MaterialAssetBundleName, it holds AutoDestroy infos whose user count reached zero,
    /// waiting for Update to destroy them or drop them.
    /// </summary>
    public static Dictionary<string, RsUIAtlasMaterialInfo> ZeroUserInfoDic = new Dictionary<string, RsUIAtlasMaterialInfo>();
    public static bool HasZeroUser = false;

    public static bool IsInstancing
    {
        get { return (null != m_Instance) ? true : false; }
    }

	public static RsUIAtlasMaterialMgr Get
	{
		get
		{
			// On first access, creates a GameObject that survives scene loads and carries the
			// manager; after OnApplicationQuit this stays null.
			if ((null == m_Instance) && (true == m_IsAllowMake))
			{
				GameObject NewGameObject = new GameObject();
				NewGameObject.name = "RsUIAtlasMaterialMgr";
				m_Instance = NewGameObject.AddComponent<RsUIAtlasMaterialMgr>();
                DontDestroyOnLoad(NewGameObject);
			}
			return m_Instance;
		}
    }

    public void OnApplicationQuit()
    {
        m_IsAllowMake = false;

        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    public static bool IsAllowRegister
    {
        get
        {
            bool IsGmUser = false;

            // Because IsGmUser is fixed to false, this is true exactly when panorama mode is off;
            // when it is false, UnRegister leaves materials and shine textures in place even at
            // zero users.
            return (IsPanoramaMode == false) || (1 == (IsGmUser ? 1 : 0));
        }
    }
    #endregion

    #region Clear
    public static void ClearAll()
    {
        // Neither collection's materials are destroyed here; a cleared bundle name can be tried
        // again by a later LoadMaterial.
        ZeroUserInfoDic.Clear();
        LoadFailHashSet.Clear();
    }
    #endregion

    #region register
    /// <summary>
    /// Increments the user count of the atlas's material info and makes sure the material is loaded
    /// and assigned; a null atlas or a missing info does nothing.
    /// </summary>
    public static void Register(UIAtlas atlas)
    {
        if (null == atlas)
        { return; }

		//ShineAtlas는 별도 처리(Replacement에서)
        if (atlas.atlasType == AtlasType.ShineAtlas)
        {
            if (null != atlas.replacement)
            {
                // The replacement atlas registers through the non-shine branch first, which loads
                // its material; the shine atlas's own info count follows.
                RsUIAtlasMaterialMgr.Register(atlas.replacement);

                if (null != atlas.UIAtlasMaterialInfo)
                    atlas.UIAtlasMaterialInfo.Register();

                //빈 텍스쳐일 경우 원본을 넣어 준다.
                if (null != atlas.customMaterial && null == atlas.customMaterial.mainTexture)
                {
                    atlas.replacement.SetShineTexture();
                }
            }
        }
        else
        {
            // 어틀라스가 있는데, Material정보가 없다?
            // 이런 상황은 발생되어서는 안된다.
            RsUIAtlasMaterialInfo info = atlas.UIAtlasMaterialInfo;
            if (null == info) { return; }

            // Materials of destroy type NoUse are not counted or loaded by this manager.
            if (RsUIAtlasMaterialInfo.eDestroyType.NoUse == info.MaterialDestroyType) { return; }

            info.Register();
            // LoadMaterial returns early when the material is already loaded or an earlier load
            // failed, so only the first registration actually loads it.
            LoadMaterial(info);

            // Assigns only when loading produced a material that differs from the current one, so
            // repeated registrations make no redundant SetSpriteMaterial call.
            if ((null != info.LoadedMaterial) && (atlas.spriteMaterial != info.LoadedMaterial))
            {
                atlas.SetSpriteMaterial(info.LoadedMaterial);
            }
        }
    }

    /// <summary>
    /// Mirrors Register: it decrements the count and, once no users remain and IsAllowRegister
    /// holds, detaches the material and queues AutoDestroy materials for delayed destruction.
    /// </summary>
    public static void UnRegister(UIAtlas atlas)
    {
        if (null == atlas)
        { return; }

        //ShineAtlas는 별도 처리(Replacement에서)
        if (atlas.atlasType == AtlasType.ShineAtlas)
        {
            if (null != atlas.replacement)
            {
                RsUIAtlasMaterialMgr.UnRegister(atlas.replacement);

                if (null != atlas.UIAtlasMaterialInfo)
                {
                    atlas.UIAtlasMaterialInfo.UnRegister();

                    //다 사용했다면 원본을 반환해 준다
                    if ((atlas.UIAtlasMaterialInfo.IsUserZero) && (IsAllowRegister))
                    {
                        atlas.replacement.RemoveShineTexture();
                    }
                }
            }
        }
        else
        {
            RsUIAtlasMaterialInfo info = atlas.UIAtlasMaterialInfo;
            if (null == info) { return; }

            if (RsUIAtlasMaterialInfo.eDestroyType.NoUse == info.MaterialDestroyType) { return; }


            info.UnRegister();

            if ((info.IsUserZero) && (IsAllowRegister))
            {
                // The sprite drops the material at once, while the Material object itself lives on
                // until Update's wait expires.
                atlas.SetSpriteMaterial(null);

                if ((null != info.LoadedMaterial) && (info.MaterialDestroyType == RsUIAtlasMaterialInfo.eDestroyType.AutoDestroy))
                {
                    // Since the key is the bundle name, the same material reaching zero again
                    // while it is still queued is not added a second time.
                    if (false == ZeroUserInfoDic.ContainsKey(info.MaterialAssetBundleName))
                    {
                        ZeroUserInfoDic.Add(info.MaterialAssetBundleName, info);
                    }
                }
            }
        }
    }

    public static void Register(string spriteName)
    {
        if (null == RsUIAtlasManager.Get) { return; }

        // If no icon atlas holds this sprite name, the lookup's null result is ignored by
        // Register(UIAtlas).
        UIAtlas atlas = RsUIAtlasManager.Get.FindIconAtlas(ZenteDex.GameData.Type_AtlasType.ICONATLAS, spriteName);
        Register(atlas);
    }

    public static void UnRegister(string spriteName)
    {
        if (null == RsUIAtlasManager.Get) { return; }

        UIAtlas atlas = RsUIAtlasManager.Get.FindIconAtlas(ZenteDex.GameData.Type_AtlasType.ICONATLAS, spriteName);
        UnRegister(atlas);
    }
    #endregion

    #region 로딩
    /// <summary>
    /// Bundle names whose material could not be created; LoadMaterial skips them until ClearAll
    /// empties the set.
    /// </summary>
    static HashSet<string> LoadFailHashSet = new HashSet<string>();
    static void LoadMaterial(RsUIAtlasMaterialInfo info)
    {
        if (null == info) { return; }
        if (null != info.LoadedMaterial) { return; }
        if (true == LoadFailHashSet.Contains(info.MaterialAssetBundleName)) { return; }

        if (true == string.IsNullOrEmpty(info.MaterialAssetBundleName)) { return; }

        // Makes sure the manager object exists, so that its Update later runs to unload queued
        // materials.
        if (false == IsInstancing)
        {
            if( null != Get )
                Get.Init();
        }

        // The bundle is bracketed by Begin and EndAssetBundle for this name; the stored material
        // is the clone returned by InstantiateMaterial, not the loaded asset.
        RsUtil.BeginAssetBundle(info.MaterialAssetBundleName);
        Material NewMaterial = RsUtil.RawLoad(info.MaterialResourcesPath, info.MaterialAssetBundleName) as Material;
        info.LoadedMaterial = InstantiateMaterial(NewMaterial, info.ShaderName);
        // Records whether asynchronous loading was possible at load time, which decides between
        // AssetBundle and Resources.
        info.LoadType = (RsUtil.IsCanLoadAsync) ? RsUIAtlasMaterialInfo.eLoadType.AssetBundle : RsUIAtlasMaterialInfo.eLoadType.Resources;
        RsUtil.EndAssetBundle(info.MaterialAssetBundleName);


        //마테리얼 생성 실패시 로딩 목록에서 제외
        if (null == info.LoadedMaterial)
        {
            if (false == LoadFailHashSet.Contains(info.MaterialAssetBundleName))
            {
                LoadFailHashSet.Add(info.MaterialAssetBundleName);
            }
        }
    }

    /// <summary>
    /// Returns a clone marked not editable and not saved, with renderQueue forced to 3000, and with
    /// its shader replaced by Shader.Find's result when a shader name is given; a null source gives
    /// null.
    /// </summary>
    static Material InstantiateMaterial(Material mat, string shaderName)
    {
        if (null == mat) { return null; }

        //복사
        Material NewMaterial = GameObject.Instantiate(mat);
        NewMaterial.hideFlags = HideFlags.NotEditable | HideFlags.DontSave;
        NewMaterial.CopyPropertiesFromMaterial(mat);

        //Render Order
        NewMaterial.renderQueue = 3000;

        //쉐이더 변경
        if (false == string.IsNullOrEmpty(shaderName))
        {
            NewMaterial.shader = Shader.Find(shaderName);
        }

        return NewMaterial;
    }

    #endregion

    void Init()
    {


    }

    /// <summary>
    /// Each frame, entries that are back in use (or all entries when the wait is zero or less)
    /// leave the queue without being destroyed. Entries idle longer than UnLoadWaitSeconds are
    /// destroyed. Example: with a 1.0 wait, an entry at 1.2 idle seconds is destroyed, while one at
    /// 0.5 stays queued.
    /// </summary>
    void Update()
    {
        if (0 >= ZeroUserInfoDic.Count) { return; }

        // Removals are collected and applied after the loop, because a Dictionary cannot be
        // modified while it is being enumerated.
        List<string> RemoveAssetNameList = new List<string>();
        List<string> DestroyList = new List<string>();

        var enumerator = ZeroUserInfoDic.GetEnumerator();

        while (enumerator.MoveNext())
        {
            var item = enumerator.Current.Value;
            //사용중이면 대기 목록에서 삭제.
            if ((false == item.IsUserZero) || (UnLoadWaitSeconds <= 0))
            {
                RemoveAssetNameList.Add(item.MaterialAssetBundleName);
            }
            else
            {
                //대기시간 넘었는지 검사..
                if (UnLoadWaitSeconds < item.UserZeroElapsedSeconds)
                {
                    
                    //현재 정보를 파괴.
                    item.DestoryInfo();

                    RemoveAssetNameList.Add(item.MaterialAssetBundleName);
                    DestroyList.Add(item.MaterialAssetBundleName);

                    // Remove - Add AssetName In Cashing Dictionary.
                    if (RsUtil.IsCanLoadAsync)
                    {
                        // The loader cache entry is keyed by the bundle name and the file-name
                        // part of the resources path.
                        string FileName = Path.GetFileName(item.MaterialResourcesPath);
                        RsLoadAsset.Instance.RemoveCashingObject(item.MaterialAssetBundleName, FileName);
                    }

                    // 2017-10-20 : 강제 메모리 정리 실행~
                    RsGlobalGameStatusMgr.IsGC_Tk2dMaterialMgr = true;
                }
            }


        }


        //대기열 삭제 처리
        for (int i = 0; i < RemoveAssetNameList.Count; i++)
        {
            if (true == ZeroUserInfoDic.ContainsKey(RemoveAssetNameList[i]))
            {
                ZeroUserInfoDic.Remove(RemoveAssetNameList[i]);
            }

        }


    }



}
