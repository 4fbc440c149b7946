/*
 * Builds and draws a dynamic Unity mesh each frame from a skeleton's draw order, and adds layered
 * recolouring ("dyeing"), per-part skin swapping and an optional per-frame mesh cache. Reset and
 * ResetSkin build the Skeleton from skeletonDataAsset and assemble its skins from initialSkinName
 * plus the PartsSkinInfos entries. LateUpdate then makes three passes over skeleton.DrawOrder: it
 * counts vertices and splits submeshes by material, fills vertex, colour and UV arrays, and has
 * AddSubmesh write triangle indices. All three passes must skip exactly the same slots. Colours
 * come from DyeingInfoArray, which ListToDic builds and SettingLayerColor fills from ColorTable.
 * Skin changes requested through SetInitSkin or SetPartsSkin are deferred to the next LateUpdate
 * as a full Reset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LansaNex;
using Slot = LansaNex.Slot;
using Skeleton = LansaNex.Skeleton;
using Skin = LansaNex.Skin;
using RegionAttachment = LansaNex.RegionAttachment;
using MeshAttachment = LansaNex.MeshAttachment;
using SkinnedMeshAttachment = LansaNex.SkinnedMeshAttachment;
using AttachmentLoader = LansaNex.AttachmentLoader;
using ZenteDex.GameData;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class SkeletonRenderer : MonoBehaviour, ITk2dMaterialUser
{
	/// <summary>
	/// Static counters shared by every instance, only ever incremented, for counting destroys,
	/// resets, mesh creations and mesh clears.
	/// </summary>
	public static long Debug_DestroyCount = 0;
	public static long Debug_ResetCount = 0;
	public static long Debug_MeshCreateCount = 0;
	public static long Debug_MeshClearCount = 0;
	public static long Debug_CreateZeroMaterial = 0;
	public static long Debug_CreateOtherMaterial = 0;
	/// <summary>
	/// Global switch shared by all instances; when false, LateUpdate ignores LateUpdateLimitCount
	/// and rebuilds the mesh every frame.
	/// </summary>
	public static bool UseLateUpdateLimit = true;

	/// <summary>
	/// Scratch buffer for world-space vertex coordinates, shared by all instances; it starts at 8
	/// floats (one quad) and is replaced by a larger array when a mesh attachment needs more, but
	/// it never shrinks.
	/// </summary>
	private static float[] tempVertices = new float[8];


	// LateUpdateの処理を止める最大フレーム数
	[NonSerialized]
	public int LateUpdateLimitCount = -1;

	/// <summary>
	/// LateUpdate counts successful frames here and stops rebuilding once the count reaches
	/// LateUpdateLimitCount (when the limit is positive); -1 in the limit means no limit.
	/// </summary>
	[NonSerialized]
	public int LateUpdateCheckCount;

	// これより短い表示間隔なら、毎フレーム更新する
	protected float LastMaxDuration = float.MinValue;

	public delegate void SkeletonRendererDelegate(SkeletonRenderer skeletonRenderer);
	/// <summary>
	/// Invoked at the end of a successful Reset, after the skins are applied and before the sorting
	/// layer is restored.
	/// </summary>
	public SkeletonRendererDelegate OnReset;

	/// <summary>
	/// Backing flag for the valid property, whose getter also requires skeleton to be non-null.
	/// </summary>
	[System.NonSerialized]
	public bool mValid;

	[System.NonSerialized]
	public Skeleton skeleton;

	/// <summary>
	/// Source of the SkeletonData, the sprite collections the material users are registered with,
	/// split skins and skin effect infos; Reset stops early when it is missing.
	/// </summary>
	public SkeletonDataAsset skeletonDataAsset;
	public string initialSkinName;
	public bool calculateNormals, calculateTangents;
	/// <summary>
	/// Depth step per drawn slot and per extra layer; each vertex z is a running slot/layer counter
	/// times this value.
	/// </summary>
	public float zSpacing;
	/// <summary>
	/// When false, only region attachments are drawn and AddSubmesh writes plain quad indices
	/// instead of walking the slots.
	/// </summary>
	public bool renderMeshes = true;
	/// <summary>
	/// When true, an already existing Submesh keeps its triangle array unchanged and AddSubmesh
	/// only records its material.
	/// </summary>
	public bool immutableTriangles, logErrors;

	/// <summary>
	/// Holds initialSkinName as it was in Awake, before any SetInitSkin call changes it.
	/// </summary>
	public string FirstInitialSkinName
	{
		get;
		protected set;
	}

	#region カラーテーブル、Dyeing
	/// <summary>
	/// Serialized dyeing settings; ListToDic copies them into DyeingInfoArray, which is what the
	/// rendering code reads.
	/// </summary>
	public List<RsSkeletonDyeingInfo> DyeingInfoList = new List<RsSkeletonDyeingInfo>();
	public RsCharColorTable ColorTable;
	/// <summary>
	/// Indexed by (int)eDyeingPartKind with MaxDyeingPartType entries; once built, every entry is
	/// non-null, and kinds without settings get a placeholder whose DyeingPartType is Max.
	/// </summary>
	protected RsSkeletonDyeingInfo[] DyeingInfoArray;
	/// <summary>
	/// Multiplied into the colour of every undyed vertex; changing it also overrides the LateUpdate
	/// limit for that frame.
	/// </summary>
	public Color TintColor = Color.white;
	/// <summary>
	/// Tint used in the last completed build; LateUpdate compares it with TintColor to detect a
	/// change.
	/// </summary>
	protected Color LastTintColor = Color.white;

	/// <summary>
	/// Dyeing target per body part; Max (14) is both the array size and the "unset" marker.
	/// Accessories have two channels each (Zacca/Zaccb).
	/// </summary>
	public enum eDyeingPartKind
	{
		Eye = 0,
		Hair,
		Body,
		CA,
		CB,
		Acc1_Zacca,
		Acc1_Zaccb,
		Acc2_Zacca,
		Acc2_Zaccb,
		Acc3_Zacca,
		Acc3_Zaccb,
		Acc4_Zacca,
		Acc4_Zaccb,
		Hair_Acc,
		Max,
	}

	public enum eSkeleton
	{
		None = 0,
		Character,
		Pet,
	}

	public eSkeleton SkeletonType = eSkeleton.None;
	/// <summary>
	/// Count of real dyeing kinds, 14, used as the DyeingInfoArray length.
	/// </summary>
	public const int MaxDyeingPartType = (int)eDyeingPartKind.Max;

	/// <summary>
	/// Base skin name applied by the last rebuild in ResetSkin; a difference from the current base
	/// name triggers a rebuild.
	/// </summary>
	string LastInitialSkinName = null;
	public enum eParts
	{
		None = 0,
		attached,
		hair,
		face,
		clothes,
		accessory1,
		accessory2,
		accessory3,
		accessory4,

		PETSKINHEAD,
		PETSKINHEADACC01,
		PETSKINHEADADD01,
		PETSKINHEADADD01ACC01,
		PETSKINHEADADD02,
		PETSKINHEADADD02ACC01,
		PETSKINBODY,
		PETSKINBODYACC01,
		PETSKINBODYADD01,
		PETSKINBODYADD01ACC01,
		PETSKINBODYADD02,
		PETSKINBODYADD02ACC01,
	};

	/// <summary>
	/// Part kinds a Character skeleton gets in PartsSkinInfos, in this order (8 entries).
	/// </summary>
	public static eParts[] Char_Parts = {
		eParts.attached,
		eParts.hair,
		eParts.face,
		eParts.clothes,
		eParts.accessory1,
		eParts.accessory2,
		eParts.accessory3,
		eParts.accessory4,
	};

	/// <summary>
	/// Part kinds a Pet skeleton gets in PartsSkinInfos, in this order (12 entries).
	/// </summary>
	public static eParts[] Pet_Parts = {
		eParts.PETSKINHEAD,
		eParts.PETSKINHEADACC01,
		eParts.PETSKINHEADADD01,
		eParts.PETSKINHEADADD01ACC01,
		eParts.PETSKINHEADADD02,
		eParts.PETSKINHEADADD02ACC01,
		eParts.PETSKINBODY,
		eParts.PETSKINBODYACC01,
		eParts.PETSKINBODYADD01,
		eParts.PETSKINBODYADD01ACC01,
		eParts.PETSKINBODYADD02,
		eParts.PETSKINBODYADD02ACC01,
	};

	/// <summary>
	/// One entry per part: CurrentSkinName is what callers request, LastSkinName is what ResetSkin
	/// last applied. A mismatch causes a rebuild.
	/// </summary>
	public RsPartsSkinInfo[] PartsSkinInfos;

	/// <summary>
	/// Set after the first ListToDic in play mode, so later calls keep the existing array.
	/// </summary>
	protected bool InitListToDic = false;
	#endregion

	/// <summary>
	/// Skin effect entries gathered from skeletonDataAsset for every skin ResetSkin adds; they are
	/// passed to OnChangeSkinEffects.
	/// </summary>
	[System.NonSerialized]
	public List<RsSkinEffectInfo> SkinEffectInfos = new List<RsSkinEffectInfo>();

	private MeshFilter meshFilter;
	/// <summary>
	/// Two meshes used alternately: each build writes into the one not assigned on the previous
	/// frame.
	/// </summary>
	private Mesh mesh1, mesh2;
	private bool useMesh1;
	/// <summary>
	/// Reused when the submesh count is unchanged, so a new array is allocated only when the count
	/// differs.
	/// </summary>
	private Material[] sharedMaterials = new Material[0];
	/// <summary>
	/// Filled in step by AddSubmesh: entry i of submeshMaterials is the material of submeshes[i].
	/// submeshes can hold more entries than materials from earlier, larger frames.
	/// </summary>
	private readonly List<Material> submeshMaterials = new List<Material>();
	private readonly List<Submesh> submeshes = new List<Submesh>();
	/// <summary>
	/// Two-level material table that ClearMaterials destroys and empties.
	/// </summary>
	private Dictionary<int, Dictionary<int, Material>> myMaterials = new Dictionary<int, Dictionary<int, Material>>();
	/// <summary>
	/// Vertex count of the previous build; the range between the new and old counts is zeroed when
	/// the mesh shrinks.
	/// </summary>
	private int lastVertexCount;
	private Vector3[] vertices;
	private Color32[] colors;
	private Vector2[] uvs;
	/// <summary>
	/// Passed to the renderer only while NGUI clipping is active; RsRendererClippingByNGUI writes
	/// the clip settings into it.
	/// </summary>
	private MaterialPropertyBlock MyMatPropBlock;
	/// <summary>
	/// Pending change noted by SetInitSkin/SetPartsSkin; it becomes mIsResetBeforeUpdate only when
	/// a caller passes reset=true.
	/// </summary>
	protected bool mIsSkinChanged = false;
	/// <summary>
	/// When set, the next LateUpdate runs Reset before building, then clears the flag.
	/// </summary>
	protected bool mIsResetBeforeUpdate = false;

	private Renderer mRenderer;
	/// <summary>
	/// Looks up the Renderer on first use and caches it.
	/// </summary>
	public Renderer MyRenderer
	{
		get
		{
			if ( mRenderer == null )
			{
				mRenderer = GetComponent<Renderer> ();
			}
			return mRenderer;
		}
	}

	// ソートレイヤー、Order
	protected string MyLastSortingLayerName = null;
	/// <summary>
	/// Sorting layer and order stored by SetSpriteDepth; Reset applies them again when the layer
	/// name is non-empty.
	/// </summary>
	protected int MyLastSortingOrder = 0;

	/// <summary>
	/// Cache settings: kind and instance ID come from SetMeshCashingInfo, and the cache key also
	/// uses the animation ID and frame. Caching runs only when IsCashingMode and IsHaveCashingTrack
	/// are set and CashingMaxFrame is positive.
	/// </summary>
	protected bool IsCashingMode = false;
	protected bool IsHaveCashingTrack = false;
	protected int CashingKind = -1;
	protected int CashingInstID = 0;
	protected int CashingAnimID = 0;
	protected int CashingFrame = 0;
	protected int CashingMaxFrame = 0;

	protected bool mIsCashingDebugMode = false;
	protected int mCashingDebugFrame = 0;
	/// <summary>
	/// Turning debug mode on starts the debug frame at the current CashingFrame, and LateUpdate
	/// then uses the debug frame as the cache key.
	/// </summary>
	public bool IsCashingDebugMode { get { return mIsCashingDebugMode; }
		set
		{
			if ( mIsCashingDebugMode != value )
			{
				mIsCashingDebugMode = value;
				if (mIsCashingDebugMode)
				{
					CashingDebugFrame = CashingFrame;
				}
			}
		}
	}
	/// <summary>
	/// Negative values become 0, and values above CashingMaxFrame become CashingMaxFrame - 1.
	/// </summary>
	public int CashingDebugFrame { get { return mCashingDebugFrame; }
		set
		{
			mCashingDebugFrame = value;
			if ( mCashingDebugFrame < 0 )
			{
				mCashingDebugFrame = 0;
			}
			else if ( CashingMaxFrame < mCashingDebugFrame )
			{
				mCashingDebugFrame = CashingMaxFrame - 1;
			}
		}
	}


	// NGUIのUIDraw.Beginとかでくくられているか？
	[System.NonSerialized]
	public bool MaterialNull_Is_DrawSkip = false;
	/// <summary>
	/// In play mode, when the SkeletonUpdateStop performance option is set, LateUpdate returns
	/// early unless this is eRsSpawnType.UI.
	/// </summary>
	protected eRsSpawnType SpawnType = eRsSpawnType.None;

	public void SetSpawnType( eRsSpawnType spawnType )
	{
		SpawnType = spawnType;
	}


	/// <summary>
	/// True only after Reset has built a skeleton that reports IsValid; LateUpdate does nothing
	/// while it is false.
	/// </summary>
	public bool valid { get { return mValid && skeleton != null; } set { mValid = value; } }

	public bool IsDebugMode
	{
		get;
		set;
	}

	/// <summary>
	/// Releases everything built for drawing: mesh references, both meshes, renderer materials,
	/// submesh data, the materials in myMaterials and the sprite collection registrations.
	/// </summary>
	public void Clear()
	{
		if (meshFilter != null)
		{
			meshFilter.sharedMesh = null;
		}
		if (mesh1 != null)
		{
			Destroy(mesh1);
		}
		if (mesh2 != null)
		{
			Destroy(mesh2);
		}
		if (MyRenderer != null)
		{
			MyRenderer.materials = new Material[0];
		}
		mesh1 = null;
		mesh2 = null;
		lastVertexCount = 0;
		sharedMaterials = new Material[0];
		submeshMaterials.Clear();
		submeshes.Clear();
		ClearMaterials();
		UnRegisterSpriteCollection();

		// In edit mode the skeleton is dropped so the next Reset builds a new one from the current
		// asset; in play mode the same Skeleton object is kept across resets.
		if (!Application.isPlaying)
		{
			skeleton = null;
		}

		// Emptying every LastSkinName makes each part with a skin name count as changed in the
		// next ResetSkin.
		if ( PartsSkinInfos != null )
		{
			for (int i = 0; i < PartsSkinInfos.Length; i++)
			{
				PartsSkinInfos[i].LastSkinName = string.Empty;
			}
		}

		SkinEffectInfos.Clear();
	}

	/// <summary>
	/// Full rebuild, in this order: Clear, mark invalid, get or build the skeleton, check it,
	/// create both meshes, apply skins, fire OnReset, restore sorting, restart the update limit
	/// count. Every early return leaves valid false, so LateUpdate draws nothing.
	/// </summary>
	public virtual void Reset()
	{
		Debug_ResetCount++;

		Clear();
		valid = false;

		if ( ! skeletonDataAsset )
		{
			if ( logErrors )
			{
				Debug.LogError("Missing SkeletonData asset.", this);
			}
			return;
		}

		{
			// A skeleton is only created when none exists; in play mode Clear keeps the old one,
			// so its data is not fetched again.
			if (skeleton == null)
			{
				// skeleton の生成
				SkeletonData skeletonData = skeletonDataAsset.GetSkeletonData(false);

				if ( skeletonData == null )
				{
					return;
				}

				// The Skeleton takes this renderer as its second argument.
				skeleton = new Skeleton(skeletonData, this );
			}

			// A skeleton that exists but reports itself invalid stops the reset with valid still
			// false.
			if ( skeleton.IsValid == false )
			{
				if ( logErrors )
				{
					Debug.LogError("invalid SkeletonData", this );
				}
				return;
			}

			valid = true;
			meshFilter = GetComponent<MeshFilter>();

			// Both meshes are created only after validation, so LateUpdate, which needs a valid
			// skeleton, never runs without them.
			mesh1 = newMesh();
			mesh2 = newMesh();

			// force=true rebuilds the skins even when no names changed, because Clear emptied the
			// materials and the part history.
			ResetSkin( true );

			if ( OnReset != null )
			{
				OnReset( this );
			}


			// Ordering.
			if ( string.IsNullOrEmpty( MyLastSortingLayerName ) == false && MyRenderer != null )
			{
				// Restores the values stored by SetSpriteDepth, because the reset may have run
				// after they were set.
				MyRenderer.sortingLayerName = MyLastSortingLayerName;
				MyRenderer.sortingOrder = MyLastSortingOrder;
			}

			// Restarting the count lets LateUpdate rebuild again even if the limit had been
			// reached before the reset.
			LateUpdateCheckCount = 0;
		}
	}

	/// <summary>
	/// Registers this object as a material user through the skeleton, then resets the update limit
	/// so the next frames rebuild.
	/// </summary>
	public void RegisterSpriteCollection()
	{
		if (skeleton != null)
		{
			skeleton.RegisterMaterialUser( this );
		}

		InitLateUpdateCheckCount();
	}


	/// <summary>
	/// Unregisters from the main sprite collection and from every entry in
	/// spriteCollectionDataList, skipping null collections or null inst values.
	/// </summary>
	public void UnRegisterSpriteCollection()
	{
		if (skeletonDataAsset != null)
		{
			if (skeletonDataAsset.spriteCollection != null
				&& skeletonDataAsset.spriteCollection.inst != null)
			{
				skeletonDataAsset.spriteCollection.inst.UnRegisterMaterialUser(this);
			}

			if ( skeletonDataAsset.spriteCollectionDataList != null )
			{
				foreach (tk2dSpriteCollectionData col in skeletonDataAsset.spriteCollectionDataList)
				{
					if ( col != null && col.inst != null )
					{
						col.inst.UnRegisterMaterialUser(this);
					}
				}
			}
		}
	}


	// PartsSkinInfos の CurrentSkinName に変更がなくても
	// 切りかえると、その場所の Material がDestroyされるため
	// 強制的に Reset を入れる
	public void ResetSkin( bool force )
	{
		// Rebuilds the skin set when forced, when the base skin name changed, or when any part
		// requests a different skin than it last applied. Layer colours and the update limit are
		// refreshed on every call, rebuilt or not.
		if ( skeleton == null )
		{
			return;
		}

		string skinBaseName = string.Empty;

		// "default" and an empty name both mean no base skin; only the parts are added then.
		if ( string.IsNullOrEmpty ( initialSkinName ) == false
				&& initialSkinName != "default" )
		{
			skinBaseName = initialSkinName;
		}
		else
		{
			skinBaseName = string.Empty;
		}

		// Stops at the first part whose requested skin differs from the applied one; one
		// difference is enough to rebuild everything.
		bool isSkinChanged = false;
		if ( PartsSkinInfos != null )
		{
			for ( int i=0; i<PartsSkinInfos.Length; i++ )
			{
				if ( PartsSkinInfos[i].CurrentSkinName != PartsSkinInfos[i].LastSkinName )
				{
					isSkinChanged = true;
					break;
				}
			}
		}

		// The rebuild order matters: clear effects and skins, split skins, add the base skin, then
		// each part in PartsSkinInfos order, so later parts are added after earlier ones.
		if ( force || skinBaseName != LastInitialSkinName || isSkinChanged == true )
		{
			SkinEffectInfos.Clear();

			// Skins are always rebuilt from empty rather than patched, so a part set to an empty
			// name simply stops being added.
			skeleton.ClearSkin ();

			if ( skeletonDataAsset != null )
			{
				// ベースなしでも、パーツの記録はクリアする
				skeletonDataAsset.MakeSplitSkins( skeleton.Data, skinBaseName, PartsSkinInfos );
			}

			// LastInitialSkinName is only updated when a base skin is actually added.
			if ( string.IsNullOrEmpty( skinBaseName ) == false )
			{
				//------------------------- add skin
				skeleton.AddSkin ( skinBaseName );

				LastInitialSkinName = skinBaseName;

				if ( skeletonDataAsset != null )
				{
					skeletonDataAsset.GetSkinEffectInfo( skinBaseName, ref SkinEffectInfos );
				}
			}


			// A part with an empty CurrentSkinName is skipped and keeps its old LastSkinName.
			if ( PartsSkinInfos != null )
			{
				for ( int i=0; i<PartsSkinInfos.Length; i++ )
				{
					if ( ! string.IsNullOrEmpty( PartsSkinInfos[i].CurrentSkinName ) )
					{
						skeleton.AddSkin( PartsSkinInfos[i].CurrentSkinName );
						PartsSkinInfos[i].LastSkinName = PartsSkinInfos[i].CurrentSkinName;

						if ( skeletonDataAsset != null )
						{
							skeletonDataAsset.GetSkinEffectInfo( PartsSkinInfos[i].CurrentSkinName, ref SkinEffectInfos );
						}
					}
				}
			}

			// Registers again after the skins change so materials for the new attachments are
			// reported to this renderer.
			skeleton.RegisterMaterialUser ( this );

			if ( OnChangeSkinEffects != null )
			{
				OnChangeSkinEffects( this, SkinEffectInfos );
			}
		}

		// Runs even without a rebuild, so colour table changes are applied and any cached meshes
		// are dropped.
		SettingLayerColor();

		InitLateUpdateCheckCount();
	}

	/// <summary>
	/// Adds one skin when the name is non-empty, records it in lastskin and appends its effect
	/// infos to the given list.
	/// </summary>
	private void SkeletonAddSkin( string skin, ref string lastskin, ref List<RsSkinEffectInfo> SkinEffectInfos )
	{
		if ( string.IsNullOrEmpty(skin) == false )
		{
			skeleton.AddSkin( skin );
			lastskin = skin;

			if ( skeletonDataAsset != null )
			{
				skeletonDataAsset.GetSkinEffectInfo( skin, ref SkinEffectInfos );
			}
		}
	}

	/// <summary>
	/// Sends the current effect list to listeners again without changing any skins.
	/// </summary>
	public void ApplySkinEffects()
	{
		if ( OnChangeSkinEffects != null )
		{
			OnChangeSkinEffects( this, SkinEffectInfos );
		}
	}


	/// <summary>
	/// Calls Clear, then drops the vertex, colour and UV buffers as well.
	/// </summary>
	public void OnDestroy()
	{
		Debug_DestroyCount++;

		Clear();
		vertices = null;
		colors = null;
		uvs = null;
	}

	#region レンダラ

	/// <summary>
	/// Raised by ResetSkin after a rebuild and by ApplySkinEffects, with the full list gathered for
	/// the current skins.
	/// </summary>
	public event SkeletonSkinEffectDelegate OnChangeSkinEffects;


	public delegate void SkeletonSkinEffectDelegate(SkeletonRenderer skeletonRenderer, List<RsSkinEffectInfo> skinEffectInfoList );


	#endregion

	#region マテリアル
	/// <summary>
	/// Destroys every material stored in the nested table, then empties the table.
	/// </summary>
	public void ClearMaterials()
	{
		System.Collections.IDictionaryEnumerator enumerator = myMaterials.GetEnumerator();
		while ( enumerator.MoveNext() )
		{
			Dictionary<int, Material> materialDic = enumerator.Value as Dictionary<int, Material>;
			if ( materialDic != null )
			{
				System.Collections.IDictionaryEnumerator materialEnumerator = materialDic.GetEnumerator();
				while ( materialEnumerator.MoveNext() )
				{
					Material material = materialEnumerator.Value as Material;
					RsUtil.DestroyMaterial( ref material, false, true );
				}
			}
		}
		myMaterials.Clear();
	}
	#endregion

	#region カラー、部位の色、パーツなど
	/// <summary>
	/// Builds DyeingInfoArray from DyeingInfoList. In play mode this happens once; in edit mode it
	/// is rebuilt on every call so inspector edits take effect.
	/// </summary>
	public void ListToDic()
	{
		if ( Application.isPlaying && InitListToDic )
		{
			return;	// Lest==Dic になっているのはプレイ中だけ
		}

		// A fresh array each time, so entries removed from the list do not survive a rebuild.
		DyeingInfoArray = new RsSkeletonDyeingInfo[MaxDyeingPartType];

		bool IsNeedLayerColor = false;
		// Indexed by each entry's DyeingPartType; if two entries share a kind, the later one in
		// the list wins.
		foreach ( RsSkeletonDyeingInfo info in DyeingInfoList )
		{
			DyeingInfoArray[(int)info.DyeingPartType] = info;
			if ( info.CheckCalculateLayerColors() )
			{
				IsNeedLayerColor = true;
			}
		}

		// Filling gaps with placeholders guarantees that GetDyeingInfo returns non-null for any
		// kind from 0 to 13.
		for ( int i=0; i<DyeingInfoArray.Length; i++ )
		{
			if ( DyeingInfoArray[i] == null )
			{
				DyeingInfoArray[i] = new RsSkeletonDyeingInfo();
				DyeingInfoArray[i].DyeingPartType = eDyeingPartKind.Max;	// 未設定
			}
		}

		if ( IsNeedLayerColor )
		{
			SettingLayerColor();	// とりあえずこのタイミングで再計算
		}

		// Marking the array as built only in play mode keeps edit-mode rebuilding possible.
		if ( Application.isPlaying )
		{
			InitListToDic = true;
		}
	}

	public void DicToList()
	{
	}

	/// <summary>
	/// Only records the name. The rebuild happens in the next LateUpdate, and only when reset is
	/// true; with reset false the change stays pending until a later call passes true.
	/// </summary>
	public void SetInitSkin( string skinName, bool reset )
	{
		initialSkinName = skinName;

		if ( LastInitialSkinName != skinName )
		{
			mIsSkinChanged = true;
		}

		// Moving the pending flag to mIsResetBeforeUpdate means several changes made in one frame
		// cost a single Reset.
		if ( reset && mIsSkinChanged )
		{
			mIsSkinChanged = false;
			mIsResetBeforeUpdate = true;
		}
	}

	/// <summary>
	/// Sets the requested skin for one part. Skeletons of type None and part kinds without a
	/// PartsSkinInfos entry are ignored, and nothing is marked.
	/// </summary>
	public void SetPartsSkin( eParts partsEnum, string skinName, bool reset, int ItemID=0, bool logError=true )
	{
		if ( SkeletonType == eSkeleton.None )
		{
			return;
		}

		bool isFind = false;
		if ( PartsSkinInfos != null )
		{
			for ( int i=0; i<PartsSkinInfos.Length; i++ )
			{
				if ( PartsSkinInfos[i].PartsKind == partsEnum )
				{
					PartsSkinInfos[i].CurrentSkinName = skinName;

					if ( PartsSkinInfos[i].LastSkinName != skinName )
					{
						mIsSkinChanged = true;
					}

					isFind = true;
					break;
				}
			}
		}

		// An unknown part returns before the reset handling, so a pending change from an earlier
		// call is not scheduled by this call.
		if ( isFind == false )
		{
			return;
		}

		// Same deferral as SetInitSkin: the next LateUpdate runs Reset, which calls
		// ResetSkin(true).
		if ( reset && mIsSkinChanged )
		{
			mIsSkinChanged = false;
			mIsResetBeforeUpdate = true;
		}
	}


	// 染色情報の取得
	public RsSkeletonDyeingInfo GetDyeingInfo( eDyeingPartKind dyeingType )
	{
		// まだ初期化前であれば、初期化しなおす
		if ( DyeingInfoArray == null )
		{
			// Built on first use, so callers need not call ListToDic before asking.
			ListToDic();
		}
		else if ( ! Application.isPlaying )
		{
			// プレイ中じゃない、配列の要素数が違ったら作りなおす
			for ( int i=0; i<DyeingInfoArray.Length; i++ )
			{
				if ( DyeingInfoArray[i] == null )
				{
					DyeingInfoArray = null;
					ListToDic();
					break;
				}
			}
		}

		// Rejects Max and any out-of-range cast; all other kinds return an array entry.
		if ( 0 <= (int)dyeingType && (int)dyeingType < DyeingInfoArray.Length )
		{
			return DyeingInfoArray[(int)dyeingType];
		}

		return null;
	}

	/// <summary>
	/// Maps an attachment's dyeing type to a part kind. The accessory channels depend on which
	/// accessory part is currently wearing itemName. Returns null for Max and for types that
	/// resolve to no kind.
	/// </summary>
	public RsSkeletonDyeingInfo GetDyeingInfo( LansaNex.Attachment.eDyeingType dyeingType, string itemName )
	{
		if ( dyeingType == LansaNex.Attachment.eDyeingType.Max )
		{
			return null;
		}

		eDyeingPartKind dyeingPartType = eDyeingPartKind.Max;
		switch ( dyeingType )
		{
		case LansaNex.Attachment.eDyeingType.Eye:
			dyeingPartType = eDyeingPartKind.Eye;
			break;
		case LansaNex.Attachment.eDyeingType.Hair:
			dyeingPartType = eDyeingPartKind.Hair;
			break;
		case LansaNex.Attachment.eDyeingType.Hacc:
			dyeingPartType = eDyeingPartKind.Hair_Acc;
			break;
		case LansaNex.Attachment.eDyeingType.Body:
			dyeingPartType = eDyeingPartKind.Body;
			break;
		case LansaNex.Attachment.eDyeingType.CA:
			dyeingPartType = eDyeingPartKind.CA;
			break;
		case LansaNex.Attachment.eDyeingType.CB:
			dyeingPartType = eDyeingPartKind.CB;
			break;
		// Accessory slots are checked 1 to 4 and the first part whose CurrentSkinName equals
		// itemName wins; for example, an item worn on accessory2 with Zacca gives Acc2_Zacca. No
		// match leaves Max, and the call below returns null.
		case LansaNex.Attachment.eDyeingType.Zacca:
			if ( IsPartsSkinName ( eParts.accessory1, itemName ) )
			{
				dyeingPartType = eDyeingPartKind.Acc1_Zacca;
			}
			else if ( IsPartsSkinName ( eParts.accessory2, itemName ) )
			{
				dyeingPartType = eDyeingPartKind.Acc2_Zacca;
			}
			else if ( IsPartsSkinName ( eParts.accessory3, itemName ) )
			{
				dyeingPartType = eDyeingPartKind.Acc3_Zacca;
			}
			else if ( IsPartsSkinName ( eParts.accessory4, itemName ) )
			{
				dyeingPartType = eDyeingPartKind.Acc4_Zacca;
			}
			break;
		case LansaNex.Attachment.eDyeingType.Zaccb:
			if ( IsPartsSkinName ( eParts.accessory1, itemName ) )
			{
				dyeingPartType = eDyeingPartKind.Acc1_Zaccb;
			}
			else if ( IsPartsSkinName ( eParts.accessory2, itemName ) )
			{
				dyeingPartType = eDyeingPartKind.Acc2_Zaccb;
			}
			else if ( IsPartsSkinName ( eParts.accessory3, itemName ) )
			{
				dyeingPartType = eDyeingPartKind.Acc3_Zaccb;
			}
			else if ( IsPartsSkinName ( eParts.accessory4, itemName ) )
			{
				dyeingPartType = eDyeingPartKind.Acc4_Zaccb;
			}
			break;
		}

		// Kinds still Max here fall through the range check in the other overload and yield null,
		// which LateUpdate treats as an undyed attachment.
		return GetDyeingInfo ( dyeingPartType );
	}


	// スキン名のチェック
	private bool IsPartsSkinName( eParts parts, string itemName )
	{
		// Matches both the part kind and the exact current skin name; a part with a null name only
		// matches a null itemName.
		if ( PartsSkinInfos != null )
		{
			for ( int i=0; i<PartsSkinInfos.Length; i++ )
			{
				if ( PartsSkinInfos[i].PartsKind == parts && PartsSkinInfos[i].CurrentSkinName == itemName )
				{
					return true;
				}
			}
		}

		return false;
	}

	// スキン名の取得
	public string GetPartsSkinName( eParts parts )
	{
		// Returns the first entry's CurrentSkinName for that kind, or null when the kind has no
		// entry or the array is null.
		if ( PartsSkinInfos != null )
		{
			for ( int i=0; i<PartsSkinInfos.Length; i++ )
			{
				if ( PartsSkinInfos[i].PartsKind == parts )
				{
					return PartsSkinInfos[i].CurrentSkinName;
				}
			}
		}

		return null;
	}

	// スキン名の取得
	private RsPartsSkinInfo GetPartsSkinInfo( eParts parts )
	{
		// Returns the first entry with that kind, or null; SettingPartsSkinInfo uses the null
		// result to detect missing parts.
		if ( PartsSkinInfos != null )
		{
			for ( int i=0; i<PartsSkinInfos.Length; i++ )
			{
				if ( PartsSkinInfos[i].PartsKind == parts )
				{
					return PartsSkinInfos[i];
				}
			}
		}

		return null;
	}

	// 染色情報の追加
	public RsSkeletonDyeingInfo MakeDyeingInfo( eDyeingPartKind dyeingPartType )
	{
		// Returns the existing entry for the kind when the list has one, so repeated calls do not
		// create duplicates.
		foreach ( RsSkeletonDyeingInfo info in DyeingInfoList )
		{
			if ( info.DyeingPartType == dyeingPartType )
			{
				return info;
			}
		}

		// New entries go only into DyeingInfoList; DyeingInfoArray sees them only after ListToDic
		// rebuilds it.
		RsSkeletonDyeingInfo newInfo = new RsSkeletonDyeingInfo();
		newInfo.DyeingPartType = dyeingPartType;
		Attachment.eDyeingType dyeingType = GetDyeingType ( dyeingPartType );

		// 素材としてあやしい部分に仮のカラーを入れておく
		switch ( dyeingPartType )
		{
		case eDyeingPartKind.Eye:
			newInfo.ColorKind = Type_ColorKindType.EYE;
			break;
		case eDyeingPartKind.Hair:
			newInfo.ColorKind = Type_ColorKindType.HAIR;
			break;
		case eDyeingPartKind.Body:
			newInfo.ColorKind = Type_ColorKindType.BODY;
			break;
		case eDyeingPartKind.CA:
			newInfo.ColorKind = Type_ColorKindType.CLOTH;
			break;
		case eDyeingPartKind.CB:
			newInfo.ColorKind = Type_ColorKindType.CLOTH;
			break;
		case eDyeingPartKind.Acc1_Zacca:
		case eDyeingPartKind.Acc1_Zaccb:
		case eDyeingPartKind.Acc2_Zacca:
		case eDyeingPartKind.Acc2_Zaccb:
			newInfo.ColorKind = Type_ColorKindType.CLOTH;
			break;
		}

		// Kinds not listed in the switch keep the ColorKind that RsSkeletonDyeingInfo starts with.
		DyeingInfoList.Add ( newInfo );
		return newInfo;
	}


	/// <summary>
	/// Reverse mapping from part kind to attachment dyeing type; any kind not listed, such as
	/// Acc3_* and Acc4_*, returns Max.
	/// </summary>
	public Attachment.eDyeingType GetDyeingType( eDyeingPartKind dyeingPartType )
	{
		switch ( dyeingPartType )
		{
		case eDyeingPartKind.Eye:
			return Attachment.eDyeingType.Eye;
		case eDyeingPartKind.Hair:
			return Attachment.eDyeingType.Hair;
		case eDyeingPartKind.Body:
			return Attachment.eDyeingType.Body;
		case eDyeingPartKind.CA:
			return Attachment.eDyeingType.CA;
		case eDyeingPartKind.CB:
			return Attachment.eDyeingType.CB;
		case eDyeingPartKind.Acc1_Zacca:
		case eDyeingPartKind.Acc2_Zacca:
			return Attachment.eDyeingType.Zacca;
		case eDyeingPartKind.Acc1_Zaccb:
		case eDyeingPartKind.Acc2_Zaccb:
			return Attachment.eDyeingType.Zaccb;
		case eDyeingPartKind.Hair_Acc:
			return Attachment.eDyeingType.Hacc;
		}
		return Attachment.eDyeingType.Max;
	}

	/// <summary>
	/// Edits the entry in DyeingInfoArray; the layer colours are only computed again when
	/// SettingLayerColor runs.
	/// </summary>
	public void SetColorKind( eDyeingPartKind dyeingType, Type_ColorKindType colorKind )
	{
		RsSkeletonDyeingInfo info = GetDyeingInfo( dyeingType );
		if ( info != null )
		{
			info.ColorKind = colorKind;
		}
	}

	public void SetCompareColor( eDyeingPartKind dyeingType, Color compareColor )
	{
		RsSkeletonDyeingInfo info = GetDyeingInfo( dyeingType );
		if ( info != null )
		{
			info.CompareColor = compareColor;
		}
	}

	/// <summary>
	/// Looks up a compare colour in ColorTable by the part's ColorKind and index. The colour is
	/// applied only when the table reports success, so a failed lookup leaves the old colour in
	/// place.
	/// </summary>
	public void SettingCompareColorByIndex( eDyeingPartKind dyeingType, int index )
	{
		Color compareColor = Color.white;
		if ( ColorTable != null )
		{
			RsSkeletonDyeingInfo info = GetDyeingInfo( dyeingType );
			if ( info != null )
			{
				if ( ColorTable.GetCompareColor( info.ColorKind, index, ref compareColor ) )
				{
					SetCompareColor( dyeingType, compareColor );
				}
			}
		}
	}

	/// <summary>
	/// Sets all four colour inputs of a part in one call; as with the other setters,
	/// SettingLayerColor turns them into layer colours.
	/// </summary>
	public void SettingDyeingPartsInfo( eDyeingPartKind dyeingType, Type_ColorKindType colorKind, UnityEngine.Color compareColor, RsCharColorTable.eApplyKind applyKind, int customIndex )
	{
		RsSkeletonDyeingInfo info = GetDyeingInfo( dyeingType );
		if ( info != null )
		{
			info.ColorKind = colorKind;
			info.CompareColor = compareColor;
			info.ApplyKind = applyKind;
			info.SelectCustomIndex = customIndex;
		}
	}

	/// <summary>
	/// An index above 0 selects the custom palette; 0 or a negative value goes back to the default.
	/// For example, 3 sets ApplyKind to Custom and 0 sets Default.
	/// </summary>
	public void SetCustomColorIndex( eDyeingPartKind dyeingType, int customIndex )
	{
		RsSkeletonDyeingInfo info = GetDyeingInfo( dyeingType );
		if ( info != null )
		{
			info.SelectCustomIndex = customIndex;
			info.ApplyKind = (info.SelectCustomIndex > 0) ? RsCharColorTable.eApplyKind.Custom : RsCharColorTable.eApplyKind.Default;
		}
	}

	/// <summary>
	/// Computes CalculateLayerColors for every dyeing kind from ColorTable. LateUpdate reads index
	/// 0 as the base vertex colour and each layerIndex as that layer's colour. Does nothing without
	/// a ColorTable.
	/// </summary>
	public void SettingLayerColor()
	{
		if ( ColorTable != null )
		{
			for ( int i=0; i<MaxDyeingPartType; i++ )
			{
				eDyeingPartKind dyeingType = (eDyeingPartKind)i;
				RsSkeletonDyeingInfo info = GetDyeingInfo( dyeingType );

				if ( info != null )
				{
					// Called before filling so the CalculateLayerColors array passed by ref below
					// is ready.
					info.CheckCalculateLayerColors();

					// Custom palettes need both ApplyKind Custom and a positive index; otherwise
					// colours come from CompareColor. When the custom lookup fails, the previous
					// colours are kept.
					if ( info.ApplyKind == RsCharColorTable.eApplyKind.Custom && 0 < info.SelectCustomIndex )
					{
						if ( ! ColorTable.GetCustomLayerColors( info.ColorKind, info.SelectCustomIndex, ref info.CalculateLayerColors ) )
						{
						}
					}
					else
					{
						ColorTable.GetCalculateLayerColors( info.ColorKind, info.CompareColor, ref info.CalculateLayerColors );
					}
				}
			}
			// Cached meshes hold baked vertex colours, so they are dropped once the colours
			// change.
			ClearMeshCashingInfo();
		}
	}
	#endregion

	#region 毎フレーム計算部分
	/// <summary>
	/// ListToDic runs before Reset so that ResetSkin and then SettingLayerColor find a built dyeing
	/// array.
	/// </summary>
	public virtual void Awake()
	{
		// Records the serialized skin name before any runtime call can change it.
		FirstInitialSkinName = initialSkinName;
		MyMatPropBlock = new MaterialPropertyBlock();
		ListToDic();
		InitClippingByNGUI();
		Reset();
	}

	/// <summary>
	/// Optional component on the same GameObject; while it is active and enabled, materials are
	/// swapped for clipped versions and clip settings are written to MyMatPropBlock.
	/// </summary>
	private RsRendererClippingByNGUI ClippingByNGUI;

	/// <summary>
	/// Clip count passed to FindSharedMaterial to pick the clipped material; 0 when no clipping
	/// component exists.
	/// </summary>
	protected int NGUIDrawRectClipCount
	{
		get
		{
			if ( ClippingByNGUI != null )
			{
				return ClippingByNGUI.ClipCount;
			}
			return 0;
		}
	}

	protected bool IsNGUIDrawRectMode
	{
		get
		{
			if ( ClippingByNGUI != null && ClippingByNGUI.isActiveAndEnabled )
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Looks up the clipping component only once. Each call still sets IsAllowUpdateMaterial to
	/// false on the component that was found.
	/// </summary>
	public void InitClippingByNGUI()
	{
		// NGUIクリップ渡し用
		if ( ClippingByNGUI == null )
		{
			ClippingByNGUI = this.gameObject.GetComponent<RsRendererClippingByNGUI>();
		}
		if ( ClippingByNGUI != null )
		{
			ClippingByNGUI.IsAllowUpdateMaterial = false;
		}
	}

	/// <summary>
	/// Creates a mesh marked dynamic and hidden from the scene and from saving, and counts it in
	/// Debug_MeshCreateCount.
	/// </summary>
	private Mesh newMesh()
	{
		Mesh mesh = new Mesh();
		mesh.name = "Skeleton Mesh";
		mesh.hideFlags = HideFlags.HideAndDontSave;
		mesh.MarkDynamic();
		Debug_MeshCreateCount++;
		return mesh;
	}

	/// <summary>
	/// Per-frame build. It checks whether to skip, runs a pending Reset, checks materials, applies
	/// the update limit, tries the mesh cache, counts vertices and submeshes, fills the buffers,
	/// then applies either a new cache entry or the buffers directly.
	/// </summary>
	public virtual void LateUpdate()
	{
		// The two nested ifs mean the performance stop applies only in play mode; in edit mode the
		// build always continues.
		if ( Application.isPlaying )
		if ( ( RsUtil.PerformanceOption & eRsPerformanceOption.SkeletonUpdateStop ) == eRsPerformanceOption.SkeletonUpdateStop )
		{
			if ( SpawnType != eRsSpawnType.UI )
			{
				return;
			}
		}

		// Reset before update.
		if ( mIsResetBeforeUpdate )
		{
			// A deferred skin change rebuilds everything before drawing, so this frame already
			// shows the new skins.
			Reset();
			mIsResetBeforeUpdate = false;
		}

		if ( !valid )
			return;


		// A skin reset can change attachments, so the draw order is read again before the counting
		// pass.
		List<Slot> drawOrder = skeleton.DrawOrder;
		int slotCount = drawOrder.Count;

		// When enabled, any attachment without a RendererMaterial hides the renderer and skips the
		// frame; the renderer is turned back on once every attachment has one. Slots skipped later
		// for IsDot are checked here too.
		if ( MaterialNull_Is_DrawSkip )
		{
			// Scan for user connecting attachments before any rendering happens.
			for ( int slotIndex = 0; slotIndex < slotCount; slotIndex++ )
			{
				Slot slot = drawOrder[slotIndex];

				Attachment attachment = slot.attachment;
				if (attachment != null && attachment.RendererMaterial == null)
				{
					if (MyRenderer.enabled == true)
					{
						MyRenderer.enabled = false;
					}
					// まだMaterialが用意できていない場合は、描画だけスキップする
					return;
				}
			}

			if ( MyRenderer.enabled == false )
			{
				MyRenderer.enabled = true;
			}
		}

		// マテリアルセット失敗フラグ
		bool IsSettingFailed = false;

		// NGUIClip渡し用
		bool IsNGUIClipping = false;
		// Clipping is decided once per frame and used for the property block, the material choice,
		// the cache check and the limit early return.
		if ( ClippingByNGUI != null && ClippingByNGUI.isActiveAndEnabled )
		{
			IsNGUIClipping = true;
		}

		if ( IsNGUIClipping )
		{
			MyRenderer.SetPropertyBlock( MyMatPropBlock );
		}
		else
		{
			MyRenderer.SetPropertyBlock( null );
		}

		// TintColorを変更しているかどうか
		bool IsChangedTintColor = false;
		// A tint change forces a rebuild past the limit and keeps this frame from counting toward
		// it.
		if ( LastTintColor != TintColor )
		{
			IsChangedTintColor = true;
		}

		if ( UseLateUpdateLimit )
		{
			// With the limit at 1 (set by InitLateUpdateCheckCount) the mesh is built once, then
			// reused until something resets the count. Clip settings are still refreshed before
			// returning because the clip rectangle can change without the mesh changing.
			if ( 0 < LateUpdateLimitCount && IsChangedTintColor == false )
				if ( LateUpdateCheckCount >= LateUpdateLimitCount )
				{
					// NGUIClip渡し用
					if ( IsNGUIClipping )
					{
						ClippingByNGUI.SettingClipping( MyMatPropBlock );
					}
					return;
				}
		}

		// In the editor the dyeing array is rebuilt whenever an entry is missing, for example
		// after the enum gained kinds.
		if ( Application.isPlaying == false )
		{
			if ( DyeingInfoArray == null )
			{
				ListToDic();
			}
			else
			{
				// プレイ中じゃない、配列の要素数が違ったら作りなおす
				for ( int i=0; i<DyeingInfoArray.Length; i++ )
				{
					if ( DyeingInfoArray[i] == null )
					{
						DyeingInfoArray = null;
						ListToDic();
						break;
					}
				}
			}
		}


		#region キャッシュ更新チェック
		// True when this build should be stored in the cache instead of reusing the renderer's own
		// buffers.
		bool IsCreateCashing = false;
		// Caching is used only without NGUI clipping and with a positive CashingMaxFrame. The key
		// is kind, instance ID, animation ID and the current or debug frame.
		if ( IsCashingMode && IsHaveCashingTrack && IsNGUIClipping == false && 0 < CashingMaxFrame )
		{
			int cashingFrame = ( IsCashingDebugMode ) ? CashingDebugFrame : CashingFrame;

			// A hit skips the whole build, including the tint bookkeeping and the limit count at
			// the end.
			RsSkeletonMeshInfo existCache = RsSkeletonMeshCashingMgr.GetMeshCashingInfo( CashingKind, CashingInstID, CashingAnimID, cashingFrame );
			if ( existCache != null )
			{
				// キャッシュの適用
				ApplyCashingInfo( existCache );
				return;
			}

			// キャッシュ作成モード
			vertices = new Vector3[0];
			// With empty buffers the fill step below allocates new arrays, which the cache can
			// then keep. Clearing submeshes likewise gives the entry new Submesh objects, so it
			// shares no triangle arrays with later builds.
			colors = new Color32[0];
			uvs = new Vector2[0];
			submeshMaterials.Clear();
			submeshes.Clear();

			IsCreateCashing = true;
		}
		#endregion // キャッシュ更新チェック


		// 描画するメッシュ情報のセット
		int vertexCount = 0, triangleCount = 0;
		// Running totals: vertices and triangle indices of the current submesh, plus the first
		// vertex and first slot where that submesh starts.
		int submeshFirstVertex = 0, submeshStartSlotIndex = 0;
		Material lastMaterial = null;

		submeshMaterials.Clear();
		drawOrder = skeleton.DrawOrder;
		slotCount = drawOrder.Count;
		bool isRenderMesh = renderMeshes;
		// Counting pass: decides which slots draw and sizes the buffers. The fill pass and
		// AddSubmesh skip slots by the same tests (IsDot, null attachment, null material), so
		// vertex offsets line up.
		for ( int slotIndex=0; slotIndex<slotCount; ++slotIndex )
		{
			Slot slot = drawOrder[slotIndex];
			Attachment attachment = slot.attachment;

			// 影は描画しない
			if ( slot.IsDot == true )
			{
				continue;
			}


			if ( attachment == null )
			{
				continue;
			}


			// レイヤーの終了用にセット
			attachment.CurrentMaterial = null;

			// NGUIのマテリアルに向け書きで用いる
			Material material = null;
			// With clipping, the attachment's material is swapped for a shared clipped variant
			// matching the clip count.
			if ( IsNGUIClipping == false )
			{
				material = attachment.RendererMaterial;
			}
			else
			{
				Material clippedMat = attachment.RendererMaterial;
				if ( clippedMat != null )
				{
					// NGUI用にマスクを設定
					material = RsRendererClippingByNGUI.FindSharedMaterial( clippedMat, NGUIDrawRectClipCount );
				}
			}

			// A missing material drops the slot from this frame and marks the frame as failed, so
			// it does not count toward the update limit and later frames keep rebuilding.
			if (material == null)
			{
				IsSettingFailed = true;
				// マテリアルがちゃんとセットされていない！
				continue;
			}

			// レイヤーの終了用にセット
			attachment.CurrentMaterial = material;

			int attachmentVertexCount;
			int attachmentTriangleCount;
			// Each extra layer repeats the attachment's geometry. For example, a region with 2
			// layers gives 4 * 3 = 12 vertices and 6 * 3 = 18 triangle indices.
			if ( attachment is RegionAttachment )
			{
				// ２レイヤー以上はレイヤー数＋１
				RegionAttachment castAttachment = attachment as RegionAttachment;

				attachmentVertexCount = 4 * ( castAttachment.layerRenderInfos.Length + 1 );
				attachmentTriangleCount = 6 * ( castAttachment.layerRenderInfos.Length + 1 );

			}
			else
			{
				// With renderMeshes off, mesh attachments add nothing and are skipped again in the
				// fill pass.
				if ( isRenderMesh == false )
				{
					continue;
				}

				if ( attachment is MeshAttachment )
				{
					// ２レイヤー以上はレイヤー数＋１
					MeshAttachment castAttachment = attachment as MeshAttachment;

					// vertices holds x,y pairs, hence the shift by one. For example, 10 floats (5
					// vertices), 9 triangle indices and 1 layer give 10 vertices and 18 indices.
					attachmentVertexCount = ( castAttachment.vertices.Length >> 1 ) * ( castAttachment.layerRenderInfos.Length + 1 );
					attachmentTriangleCount = castAttachment.triangles.Length * ( castAttachment.layerRenderInfos.Length + 1 );
				}
				else if (attachment is SkinnedMeshAttachment)
				{
					// ２レイヤー以上はレイヤー数＋１
					SkinnedMeshAttachment castAttachment = attachment as SkinnedMeshAttachment;

					// Skinned vertex data is weighted, so the vertex count comes from the UV pairs
					// instead.
					attachmentVertexCount = ( castAttachment.uvs.Length >> 1 ) * ( castAttachment.layerRenderInfos.Length + 1 );
					attachmentTriangleCount = castAttachment.triangles.Length * ( castAttachment.layerRenderInfos.Length + 1 );
				}
				else
				{
					continue;
				}
			}

			// A new submesh starts whenever the material changes, and also at any slot whose name
			// starts with '*', even if the material is the same. The slot that triggers the split
			// opens the new submesh.
			if ( ( lastMaterial != material && lastMaterial != null )
				|| slot.Data.name[0] == '*' )
			{
				AddSubmesh(lastMaterial, submeshStartSlotIndex, slotIndex, triangleCount, submeshFirstVertex, false);
				triangleCount = 0;
				submeshFirstVertex = vertexCount;
				submeshStartSlotIndex = slotIndex;
			}
			lastMaterial = material;
			triangleCount += attachmentTriangleCount;
			vertexCount += attachmentVertexCount;
		} // 描画メッシュ情報の取得終了

		// Closes the final submesh; lastSubmesh=true lets AddSubmesh keep a larger triangle array
		// and zero its tail.
		AddSubmesh(lastMaterial, submeshStartSlotIndex, slotCount, triangleCount, submeshFirstVertex, true);


		Vector3[] ver = vertices;
		// Arrays are reallocated only when the vertex count grows; shrinking reuses the larger
		// arrays.
		bool newTriangles = ver == null || vertexCount > ver.Length;
		// 新しいトライアングル情報か
		if ( newTriangles )
		{
			// First run, we need to create new meshes.
			vertices = ver = new Vector3[vertexCount];
			colors = new Color32[vertexCount];
			uvs = new Vector2[vertexCount];

			mesh1.Clear();
			mesh2.Clear();

			Debug_MeshClearCount++;
		}
		else
		{
			// Not first run, clear old triangles that might stay if the mesh shrunk.

			// Gizmo表示しているとき、#define UNITY_EDITORとなり5フレームに一度はUpdateModifiedMesh()で、
			// 1秒に一度はSetAllDirty()になるみたい
			//
			// ポリゴン数を減らしながら同時に描画してたりするとラインの名残が残ることがある。
			// 減らしたことで描かれない部分の座標を0,0,0で再設定してあげることで上記の名残を消す
			Vector3 zero = Vector3.zero;
			// Only positions beyond the new count are zeroed, up to the previous count; colours
			// and UVs there keep old values.
			for ( int i=vertexCount, n=lastVertexCount; i<n; i++ )
			{
				ver[i] = zero;
			}
		}
		lastVertexCount = vertexCount;

		int vertexIndex = 0, tempVertexIndex;
		Vector2[] updUvs = uvs;
		Color32[] cols = colors;

		// One Color32 is reused for every vertex; each slot and layer overwrites all four channels
		// before writing.
		Color32 color = new Color32();

		float zspace = zSpacing;

		// Skeleton colour scaled to 0..255 once. Per-vertex channels multiply it by the slot,
		// attachment and tint (or dye) factors, and the cast to byte truncates: 255 * 1 * 0.5 * 1
		// = 127.5 becomes 127.
		float a = skeleton.a * 255;
		float pr = skeleton.r * 255;
		float pg = skeleton.g * 255;
		float pb = skeleton.b * 255;

		// Reassigned for every drawn slot below; this starting value is the tint.
		Color vertexSlotsColor = TintColor;	// Application.isPlaying false にした時
		Color[] CalcLayerColors = null;
		Color LayerColor = Color.white;

		// slotVertIndex sets depth. It rises by one per slot, including skipped ones, and by one
		// more per layer, so layers shift later slots too. With zSpacing 0.01, slot 3 with 2
		// layers uses z 0.03, 0.04 and 0.05, and slot 4 lands at 0.06.
		for ( int slotIndex=0, slotVertIndex = 0; slotIndex<slotCount; slotIndex++, slotVertIndex++ )
		{
			Slot slot = drawOrder[slotIndex];

			Attachment attachment = slot.attachment;

			// 影は描画しない
			if ( slot.IsDot == true )
			{
				continue;
			}

			if ( attachment == null )
			{
				continue;
			}

			Material ObjMat = attachment.RendererMaterial;
			// Uses the CurrentMaterial set in the counting pass, so a slot dropped there is also
			// dropped here.
			if ( ObjMat == null || attachment.CurrentMaterial == null )
			{
				continue;
			}

			// GetDyeingInfo returns non-null for every valid kind, so the else branch here is
			// reached when the type maps to no kind (Max) and the tint is used.
			if ( attachment != null && ColorTable != null )
			{
				RsSkeletonDyeingInfo dyeingInfo  = GetDyeingInfo ( attachment.layerDyeingType, attachment.ItemName );

				// 染まる部分
				if ( dyeingInfo != null )
				{
					// Index 0 of the computed colours tints the base image, and layers read their
					// own index below.
					CalcLayerColors = dyeingInfo.CalculateLayerColors;
					if ( CalcLayerColors != null && CalcLayerColors.Length > 0 )
					{
						vertexSlotsColor = CalcLayerColors[0];
					}
					else
					{
						vertexSlotsColor = TintColor;
					}
				}
				else
				{
					vertexSlotsColor = TintColor;
					CalcLayerColors = null;
				}
			}
			else
			{
				// 染まらない部分
				vertexSlotsColor = TintColor;
				CalcLayerColors = null;
			}


			if ( attachment is RegionAttachment )
			{
				RegionAttachment regionAttachment = (RegionAttachment)attachment;

				try
				{
					// Fills tempVertices with four x,y pairs.
					regionAttachment.ComputeWorldVertices(slot.bone, tempVertices);
				}
				catch ( Exception )
				{
				}

				// Vertices are written in the order 0, 6, 2, 4 of the corner pairs, and
				// AddSubmesh's index pattern (0,2,1)(2,3,1) depends on that order.
				float zLayer = slotVertIndex * zspace;
				ver[vertexIndex].x = tempVertices[0];
				ver[vertexIndex].y = tempVertices[1];
				ver[vertexIndex].z = zLayer;

				ver[vertexIndex + 1].x = tempVertices[6];
				ver[vertexIndex + 1].y = tempVertices[7];
				ver[vertexIndex + 1].z = zLayer;

				ver[vertexIndex + 2].x = tempVertices[2];
				ver[vertexIndex + 2].y = tempVertices[3];
				ver[vertexIndex + 2].z = zLayer;

				ver[vertexIndex + 3].x = tempVertices[4];
				ver[vertexIndex + 3].y = tempVertices[5];
				ver[vertexIndex + 3].z = zLayer;

				color.a = (byte)( a * slot.a * regionAttachment.a * vertexSlotsColor.a );
				color.r = (byte)( pr * slot.r * regionAttachment.r * vertexSlotsColor.r );
				color.g = (byte)( pg * slot.g * regionAttachment.g * vertexSlotsColor.g );
				color.b = (byte)( pb * slot.b * regionAttachment.b * vertexSlotsColor.b );

				// Slots with additive blending get alpha 0 on every vertex.
				if ( slot.data.additiveBlending )
				{
					color.a = 0;
				}

				cols[vertexIndex] = color;
				cols[vertexIndex + 1] = color;
				cols[vertexIndex + 2] = color;
				cols[vertexIndex + 3] = color;

				float[] regionUVs = regionAttachment.uvs;
				// UVs use the same corner order as the positions so each UV stays with its vertex.
				updUvs[vertexIndex].x = regionUVs[0];
				updUvs[vertexIndex].y = regionUVs[1];
				updUvs[vertexIndex + 1].x = regionUVs[6];
				updUvs[vertexIndex + 1].y = regionUVs[7];
				updUvs[vertexIndex + 2].x = regionUVs[2];
				updUvs[vertexIndex + 2].y = regionUVs[3];
				updUvs[vertexIndex + 3].x = regionUVs[4];
				updUvs[vertexIndex + 3].y = regionUVs[5];

				vertexIndex += 4;

				// レイヤー持ち部位の処理
				if ( regionAttachment.layerRenderInfos != null && 0 < regionAttachment.layerRenderInfos.Length )
				{
					int layerIndex = -1;
					RsCharLayerRenderData layerInfo = null;

					// Each layer repeats the same world quad with its own UVs and colour, one
					// depth step further along.
					for ( int i=0; i<regionAttachment.layerRenderInfos.Length; i++ )
					{
						layerIndex = regionAttachment.layerRenderInfos[i].layerIndex;
						layerInfo = regionAttachment.layerRenderInfos[i];

						// ここに来る頭は染色しているので、インデックスは０～
						// レイヤーの染色の色取得
						if ( CalcLayerColors != null && 0 <= layerIndex && layerIndex < CalcLayerColors.Length )
						{
							// A layer index outside the computed colours, or an undyed attachment,
							// draws the layer in white.
							LayerColor = CalcLayerColors[layerIndex];
						}
						else
						{
							LayerColor = Color.white;
						}

						// Z軸法線方向に少し前に押し出す
						slotVertIndex++;
						{
							// slotVertIndex was already advanced for this layer, so each layer
							// sits one zSpacing step past the previous one.
							float zLayer2 = ( slotVertIndex ) * zspace;

							float[] layerUVs = layerInfo.uvs;

							ver[vertexIndex].x = tempVertices[0];
							ver[vertexIndex].y = tempVertices[1];
							ver[vertexIndex].z = zLayer2;

							ver[vertexIndex + 1].x = tempVertices[6];
							ver[vertexIndex + 1].y = tempVertices[7];
							ver[vertexIndex + 1].z = zLayer2;

							ver[vertexIndex + 2].x = tempVertices[2];
							ver[vertexIndex + 2].y = tempVertices[3];
							ver[vertexIndex + 2].z = zLayer2;

							ver[vertexIndex + 3].x = tempVertices[4];
							ver[vertexIndex + 3].y = tempVertices[5];
							ver[vertexIndex + 3].z = zLayer2;


							// Layer colour leaves out the attachment colour and the tint, using
							// only the skeleton, slot and layer colour.
							color.a = (byte)( a * slot.a * LayerColor.a );
							color.r = (byte)( pr * slot.r * LayerColor.r );
							color.g = (byte)( pg * slot.g * LayerColor.g );
							color.b = (byte)( pb * slot.b * LayerColor.b );

							if ( slot.data.additiveBlending )
							{
								color.a = 0;
							}

							cols[vertexIndex] = color;
							cols[vertexIndex + 1] = color;
							cols[vertexIndex + 2] = color;
							cols[vertexIndex + 3] = color;

							updUvs[vertexIndex].x = layerUVs[0];
							updUvs[vertexIndex].y = layerUVs[1];
							updUvs[vertexIndex + 1].x = layerUVs[6];
							updUvs[vertexIndex + 1].y = layerUVs[7];
							updUvs[vertexIndex + 2].x = layerUVs[2];
							updUvs[vertexIndex + 2].y = layerUVs[3];
							updUvs[vertexIndex + 3].x = layerUVs[4];
							updUvs[vertexIndex + 3].y = layerUVs[5];

							vertexIndex += 4;
						}
					}
				}

			}

			else
			// ここからは　Mesh
			{
				if ( isRenderMesh == false )
				{
					continue;
				}

				if ( attachment is MeshAttachment )
				{
					MeshAttachment meshAttachment = (MeshAttachment)attachment;

					// Float count, i.e. twice the vertex count; the loops below step by 2 through
					// it.
					tempVertexIndex = meshAttachment.vertices.Length;
					if ( tempVertices.Length < tempVertexIndex )
					{
						tempVertices = new float[tempVertexIndex];
					}
					// World positions are computed once per attachment and reused for every layer
					// below.
					meshAttachment.ComputeWorldVertices(slot, tempVertices);

					color.a = (byte)( a * slot.a * meshAttachment.a * vertexSlotsColor.a );
					color.r = (byte)( pr * slot.r * meshAttachment.r * vertexSlotsColor.r );
					color.g = (byte)( pg * slot.g * meshAttachment.g * vertexSlotsColor.g );
					color.b = (byte)( pb * slot.b * meshAttachment.b * vertexSlotsColor.b );

					if ( slot.data.additiveBlending )
					{
						color.a = 0;
					}

					float[] meshUVs = meshAttachment.uvs;
					float vz = slotVertIndex * zspace;
					// Every vertex of a mesh attachment gets the same colour and the same depth.
					for ( int ii = 0; ii < tempVertexIndex; ii += 2 )
					{
						ver[vertexIndex].x = tempVertices[ii];
						ver[vertexIndex].y = tempVertices[ii + 1];
						ver[vertexIndex].z = vz;
						cols[vertexIndex] = color;

						updUvs[vertexIndex].x = meshUVs[ii];
						updUvs[vertexIndex].y = meshUVs[ii + 1];

						vertexIndex++;
					}


					// レイヤー持ち部位の処理
					if ( meshAttachment.layerRenderInfos != null && 0 < meshAttachment.layerRenderInfos.Length )
					{
						int layerIndex = -1;
						RsCharLayerRenderData layerInfo = null;
						// Layers copy the base positions, replacing only UVs, colour and depth, so
						// vertex counts match the counting pass.
						for ( int i=0; i<meshAttachment.layerRenderInfos.Length; i++ )
						{
							layerIndex = meshAttachment.layerRenderInfos[i].layerIndex;
							layerInfo = meshAttachment.layerRenderInfos[i];

							// ここに来る頭は染色しているので、インデックスは０～
							// レイヤーの染色の色取得
							if ( CalcLayerColors != null && 0 <= layerIndex && layerIndex < CalcLayerColors.Length )
							{
								LayerColor = CalcLayerColors[layerIndex];
							}
							else
							{
								LayerColor = Color.white;
							}


							// Z軸法線方向に少し前に押し出す
							slotVertIndex++;
							{
								vz = slotVertIndex * zspace;

								// Layer UVs are read with the same indices as the base UVs.
								meshUVs = layerInfo.uvs;

								color.a = (byte)( a * slot.a * LayerColor.a );
								color.r = (byte)( pr * slot.r * LayerColor.r );
								color.g = (byte)( pg * slot.g * LayerColor.g );
								color.b = (byte)( pb * slot.b * LayerColor.b );

								if ( slot.data.additiveBlending )
								{
									color.a = 0;
								}

								for ( int ii = 0; ii < tempVertexIndex; ii += 2 )
								{
									ver[vertexIndex].x = tempVertices[ii];
									ver[vertexIndex].y = tempVertices[ii + 1];
									ver[vertexIndex].z = vz;
									cols[vertexIndex] = color;

									updUvs[vertexIndex].x = meshUVs[ii];
									updUvs[vertexIndex].y = meshUVs[ii + 1];

									vertexIndex++;
								}
							}
						}
					}
				}
				else if ( attachment is SkinnedMeshAttachment )
				{
					// skeleton.special.csの移植箇所
					SkinnedMeshAttachment meshAttachment = (SkinnedMeshAttachment)attachment;

					// The float count comes from the UV array, matching the vertex count used in
					// the counting pass.
					tempVertexIndex = meshAttachment.uvs.Length;
					if ( tempVertices.Length < tempVertexIndex )
					{
						tempVertices = new float[tempVertexIndex];
					}

					// Fills the first uvs.Length floats of tempVertices with world x,y pairs.
					meshAttachment.ComputeWorldVertices(slot, tempVertices);

					color.a = (byte)( a * slot.a * meshAttachment.a * vertexSlotsColor.a );
					color.r = (byte)( pr * slot.r * meshAttachment.r * vertexSlotsColor.r );
					color.g = (byte)( pg * slot.g * meshAttachment.g * vertexSlotsColor.g );
					color.b = (byte)( pb * slot.b * meshAttachment.b * vertexSlotsColor.b );
					if ( slot.data.additiveBlending )
					{
						color.a = 0;
					}

					float[] meshUVs = meshAttachment.uvs;
					float vz = slotVertIndex * zspace;
					// 理由はわからないがこっちのメソッドを外すとＧＣ化
					for ( int ii = 0; ii < tempVertexIndex; ii += 2 )
					{
						ver[vertexIndex].x = tempVertices[ii];
						ver[vertexIndex].y = tempVertices[ii + 1];
						ver[vertexIndex].z = vz;
						cols[vertexIndex] = color;

						updUvs[vertexIndex].x = meshUVs[ii];
						updUvs[vertexIndex].y = meshUVs[ii + 1];

						vertexIndex++;
					}

					// レイヤー持ち部位の処理
					if ( meshAttachment.layerRenderInfos != null && 0 < meshAttachment.layerRenderInfos.Length )
					{
						int layerIndex = -1;
						RsCharLayerRenderData layerInfo = null;
						for ( int i=0; i<meshAttachment.layerRenderInfos.Length; i++ )
						{
							layerIndex = meshAttachment.layerRenderInfos[i].layerIndex;
							layerInfo = meshAttachment.layerRenderInfos[i];

							// ここに来る頭は染色しているので、インデックスは０～
							// レイヤーの染色の色取得
							if ( CalcLayerColors != null && 0 <= layerIndex && layerIndex < CalcLayerColors.Length )
							{
								LayerColor = CalcLayerColors[layerIndex];
							}
							else
							{
								LayerColor = Color.white;
							}


							// Z軸法線方向に少し前に押し出す
							slotVertIndex++;
							{
								vz = slotVertIndex * zspace;

								meshUVs = layerInfo.uvs;

								color.a = (byte)( a * slot.a * LayerColor.a );
								color.r = (byte)( pr * slot.r * LayerColor.r );
								color.g = (byte)( pg * slot.g * LayerColor.g );
								color.b = (byte)( pb * slot.b * LayerColor.b );

								if ( slot.data.additiveBlending )
								{
									color.a = 0;
								}

								for ( int ii = 0; ii < tempVertexIndex; ii += 2 )
								{
									ver[vertexIndex].x = tempVertices[ii];
									ver[vertexIndex].y = tempVertices[ii + 1];
									ver[vertexIndex].z = vz;

									cols[vertexIndex] = color;

									updUvs[vertexIndex].x = meshUVs[ii];
									updUvs[vertexIndex].y = meshUVs[ii + 1];

									vertexIndex++;
								}
							}
						}
					}
				}
			}


		}


		// Stores this frame's build under its cache key. If the manager accepts it, the buffers
		// are handed over and the mesh is set from the stored entry, which keeps this renderer
		// from writing into the cached arrays on later frames.
		if ( IsCreateCashing && IsNGUIClipping == false )
		{
			// クリッピングONは今のところキャッシュ化はやめておく

			RsSkeletonMeshInfo cachingInfo = new RsSkeletonMeshInfo( ver, cols, updUvs, submeshMaterials, submeshes );

			// Must use the same frame choice as the lookup so a later lookup finds this entry.
			int cashingFrame = ( IsCashingDebugMode ) ? CashingDebugFrame : CashingFrame;

			// When the manager refuses the entry, the build is applied directly below as in
			// uncached mode.
			if ( RsSkeletonMeshCashingMgr.AddMeshCashingInfo( CashingKind, CashingInstID, CashingAnimID, cashingFrame, CashingMaxFrame, cachingInfo ) )
			{
				// ここでこのフレームを描く際に直接参照されなくなる代わりに
				// RsSkeleton側でキャッシュを保持される頭になる
				vertices = new Vector3[0];
				colors = new Color32[0];
				uvs = new Vector2[0];
				submeshMaterials.Clear();
				submeshes.Clear();

				ApplyCashingInfo( cachingInfo );

				return;
			}
		}

		// Buffers may be larger than vertexCount; the extra vertices were zeroed and no triangle
		// refers to them.
		ApplyLateUpdate ( newTriangles, ver, cols, updUvs, submeshMaterials, submeshes );


		// NGUIクリップ渡し用
		if ( IsNGUIClipping )
		{
			ClippingByNGUI.SettingClipping( MyMatPropBlock );
		}

		// 描画色変更の確認
		LastTintColor = TintColor;

		// マテリアルが設定されているか？ または、色が変わっているか？
		if ( IsSettingFailed == false && IsChangedTintColor == false )
		{
			// 更新チェック用の比較カウント
			LateUpdateCheckCount++;
		}
	}


	// ここからメッシュ描画に必要な情報を個々に反映させていく
	private void ApplyLateUpdate( bool newTri, Vector3[] ver, Color32[] col, Vector2[] uv, List<Material> mats, List<Submesh> tris )
	{
		// Copies into the existing array when the size matches, avoiding a new array per frame.
		if ( mats.Count == sharedMaterials.Length )
		{
			mats.CopyTo(sharedMaterials);
		}
		else
		{
			sharedMaterials = mats.ToArray();
		}
		MyRenderer.sharedMaterials = sharedMaterials;

		// Writes into the mesh not used last frame and then flips useMesh1 at the end.
		Mesh mesh = useMesh1 ? mesh1 : mesh2;
		meshFilter.sharedMesh = mesh;

		mesh.vertices = ver;
		mesh.colors32 = col;
		mesh.uv = uv;

		// Only the first mats.Count submeshes are used; extra Submesh objects from earlier frames
		// are ignored.
		int submeshCount = mats.Count;
		mesh.subMeshCount = submeshCount;
		for (int i = 0; i < submeshCount; i++)
		{
			mesh.SetTriangles(tris[i].triangles, i);
		}

		mesh.RecalculateBounds();

		// Normals are set only when the buffers were reallocated, because their length has to
		// follow the vertex count. All normals face -z.
		if (newTri && calculateNormals)
		{
			Vector3[] normals = new Vector3[ver.Length];
			Vector3 n = new Vector3(0, 0, -1);
			for (int i = 0; i < ver.Length; ++i)
				normals[i] = n;

			// 描画してないほうのメッシュからクリア
			(useMesh1 ? mesh2 : mesh1).vertices = vertices;

			// The mesh not drawn this frame has just been given the same vertex array, so both
			// meshes take normals (and tangents) of the same length.
			mesh1.normals = normals;
			mesh2.normals = normals;

			if (calculateTangents)
			{
				Vector4[] tangents = new Vector4[ver.Length];
				Vector3 t = new Vector3(0, 0, 1);
				for (int i = 0; i < ver.Length; ++i)
					tangents[i] = t;

				mesh1.tangents = tangents;
				mesh2.tangents = tangents;
			}
		}

		// Alternating the meshes means the next build writes into the one not shown now.
		useMesh1 = !useMesh1;
	}

	// 保持しているメッシュ情報から描画するメッシュ情報を適用させる
	private void ApplyCashingInfo( RsSkeletonMeshInfo info )
	{
		// Same material handling as ApplyLateUpdate, using the stored entry's lists.
		if ( info.submeshMaterials.Count == sharedMaterials.Length )
		{
			info.submeshMaterials.CopyTo(sharedMaterials);
		}
		else
		{
			sharedMaterials = info.submeshMaterials.ToArray();
		}
		MyRenderer.sharedMaterials = sharedMaterials;

		Mesh mesh = useMesh1 ? mesh1 : mesh2;
		meshFilter.sharedMesh = mesh;

		// キャッシュ差し替え時は同じMeshを使い回すことが多くなるため、予めClearを挟んでおく
		// このClearを挟むことで、Meshの内容が変わったことをUnityに予め教えることができる
		// （挟まないことで、予期しない挙動になり、頂点色がおかしくなるなどの不具合になる）
		mesh.Clear();

		// The cached arrays are assigned as they are, so the mesh takes the cached sizes.
		mesh.vertices = info.vertices;
		mesh.colors32 = info.colors;
		mesh.uv = info.uvs;

		int submeshCount = info.submeshMaterials.Count;
		mesh.subMeshCount = submeshCount;
		for (int i = 0; i < submeshCount; i++)
		{
			mesh.SetTriangles(info.submeshes[i].triangles, i);
		}

		mesh.RecalculateBounds();

		// Flips the mesh choice as the direct path does, so alternation continues whichever path
		// ran.
		useMesh1 = !useMesh1;
	}



	/// <summary>
	/// Records one submesh's material and writes its triangle indices for the drawn slots from
	/// startSlot up to endSlot, starting at vertex firstVertex. It must skip slots exactly as
	/// LateUpdate's passes do.
	/// </summary>
	private void AddSubmesh(Material material, int startSlot, int endSlot, int triangleCount, int firstVertex, bool lastSubmesh)
	{
		// The submesh index is the number of materials added so far in this frame's build.
		int submeshIndex = submeshMaterials.Count;
		submeshMaterials.Add(material);
		// A new Submesh is always filled; an existing one is left as it is when immutableTriangles
		// is set.
		if (submeshes.Count <= submeshIndex)
		{
			submeshes.Add(new Submesh());
		}
		else if (immutableTriangles)
		{
			return;
		}


		Submesh submesh = submeshes[submeshIndex];
		int[] triangles = submesh.triangles;
		int oldTriangleCount = triangles.Length;
		// For the last submesh, a larger old array is kept and its tail set to 0, so leftover
		// indices become degenerate triangles on vertex 0 instead of forcing a new array.
		if (lastSubmesh && oldTriangleCount > triangleCount)
		{
			for (int i = triangleCount; i < oldTriangleCount; i++)
			{
				triangles[i] = 0;
			}
			submesh.triangleCount = triangleCount;
		}
		else if (oldTriangleCount != triangleCount)
		{
			// Any other size mismatch allocates an array of the exact size.
			submesh.triangles = triangles = new int[triangleCount];
			submesh.triangleCount = 0;
		}

		// With meshes off, every slot is a quad, so indices are written in blocks of 6 per 4
		// vertices without looking at slots. They are rewritten only when the start vertex moves
		// or the count grows.
		if (!renderMeshes)
		{
			if (submesh.firstVertex != firstVertex || submesh.triangleCount < triangleCount)
			{
				submesh.triangleCount = triangleCount;
				submesh.firstVertex = firstVertex;
				// For example, firstVertex 8 and 12 indices give (8,10,9,10,11,9) and
				// (12,14,13,14,15,13).
				for (int i = 0; i < triangleCount; i += 6, firstVertex += 4)
				{
					triangles[i    ] = firstVertex;
					triangles[i + 1] = firstVertex + 2;
					triangles[i + 2] = firstVertex + 1;
					triangles[i + 3] = firstVertex + 2;
					triangles[i + 4] = firstVertex + 3;
					triangles[i + 5] = firstVertex + 1;
				}
			}
			return;
		}


		// Slot walk for the normal case; firstVertex advances exactly as vertexIndex did in the
		// fill pass.
		List<Slot> drawOrder = skeleton.DrawOrder;

		int triangleIndex = 0;
		for ( int i = startSlot; i < endSlot; ++i )
		{
			Slot s = drawOrder[i];

			Attachment attachment = s.attachment;

			// 影は描画しない
			if ( s.IsDot == true )
			{
				continue;
			}

			if ( attachment == null )
			{
				continue;
			}

			// Tested the same way as in the fill pass; a slot dropped there must add no indices
			// here.
			Material objMat = attachment.RendererMaterial;
			if ( objMat == null || attachment.CurrentMaterial == null )
			{
				continue;
			}

			// Triangles (0,2,1) and (2,3,1) over the quad, in the vertex order the fill pass
			// wrote.
			if ( attachment is RegionAttachment )
			{
				triangles[triangleIndex]     = firstVertex;
				triangles[triangleIndex + 1] = firstVertex + 2;
				triangles[triangleIndex + 2] = firstVertex + 1;
				triangles[triangleIndex + 3] = firstVertex + 2;
				triangles[triangleIndex + 4] = firstVertex + 3;
				triangles[triangleIndex + 5] = firstVertex + 1;
				triangleIndex += 6;
				firstVertex += 4;

				var castAttachment = attachment as RegionAttachment;
				// Each layer gets its own 6 indices over its own 4 vertices.
				if ( castAttachment.layerRenderInfos != null && 0 < castAttachment.layerRenderInfos.Length )
				{
					for ( int li=0; li<castAttachment.layerRenderInfos.Length; li++ )
					{
						triangles[triangleIndex]     = firstVertex;
						triangles[triangleIndex + 1] = firstVertex + 2;
						triangles[triangleIndex + 2] = firstVertex + 1;
						triangles[triangleIndex + 3] = firstVertex + 2;
						triangles[triangleIndex + 4] = firstVertex + 3;
						triangles[triangleIndex + 5] = firstVertex + 1;
						triangleIndex += 6;
						firstVertex += 4;
					}
				}

			}
			else
			{
				// layerCount includes the base copy, so one layer gives 2 copies of the triangles.
				int[] attachmentTriangles;
				int vertexCount;
				int layerCount = 1;
				if ( attachment is MeshAttachment )
				{
					MeshAttachment castAttachment = (MeshAttachment)attachment;
					vertexCount = castAttachment.vertices.Length >> 1;
					attachmentTriangles = castAttachment.triangles;

					if ( castAttachment.layerRenderInfos != null && 0 < castAttachment.layerRenderInfos.Length )
					{
						layerCount = castAttachment.layerRenderInfos.Length + 1;
					}
				}
				else if (attachment is SkinnedMeshAttachment)
				{
					SkinnedMeshAttachment castAttachment = (SkinnedMeshAttachment)attachment;
					vertexCount = castAttachment.uvs.Length >> 1;
					attachmentTriangles = castAttachment.triangles;

					if ( castAttachment.layerRenderInfos != null && 0 < castAttachment.layerRenderInfos.Length )
					{
						layerCount = castAttachment.layerRenderInfos.Length + 1;
					}
				}
				else
				{
					continue;
				}

				// ２レイヤー以上だったら３角にレイヤー数分のｆｉｒｓｔｖｅｒｔｅｘを足していけば容易に追加できる
				for ( int li=0; li<layerCount; li++ )
				{
					// Each copy adds the current firstVertex to the attachment's indices. For
					// example, with 5 vertices the base copy maps index 0 to firstVertex and the
					// layer copy maps it to firstVertex + 5.
					int ii = 0, nn = attachmentTriangles.Length;
					while ( ii < nn )
					{
						triangles [triangleIndex] = firstVertex + attachmentTriangles[ii];
						ii++;
						triangleIndex++;
					}
					// Advances by one copy's vertices so the next copy or slot starts after it.
					firstVertex += vertexCount;
				}
			}
		}
	}


	// ターゲットスロットの中心位置を返す。頂点オフセットなどじゃないので、ワールド空間になっていると思われ
	Vector3 tempSlotCenterPos = Vector3.zero;
	/// <summary>
	/// Returns a point for the target slot: the mean of its attachment's world vertices, or its
	/// bone's world position for no attachment or other types. Returns zero when the skeleton, slot
	/// or bone is null or the slot is not in the draw order.
	/// </summary>
	public Vector3 GetSlotCenter( Slot targetSlot )
	{
		tempSlotCenterPos = Vector3.zero;

		if ( skeleton == null ) { return tempSlotCenterPos; }
		if ( targetSlot == null ) { return tempSlotCenterPos; }
		if ( targetSlot.bone == null ) { return tempSlotCenterPos; }

		float zspace = zSpacing;
		List<Slot> drawOrder = skeleton.DrawOrder;
		// Counts only the non-IsDot slots before the target. Layers are not counted, so this depth
		// can differ from the z LateUpdate gives the same slot.
		int SlotVertIndex = 0;
		for ( int i=0; i<drawOrder.Count; i++ )
		{
			Slot slot = drawOrder[i];
			if ( slot == targetSlot )
			{
				if ( slot.attachment == null )
				{
					// アタッチメントがないときは、そこにボーンがある前提
					tempSlotCenterPos.x = slot.bone.WorldX;
					tempSlotCenterPos.y = slot.bone.WorldY;
					tempSlotCenterPos.z = zspace * SlotVertIndex;
				}
				else if ( slot.attachment is RegionAttachment )
				{
					RegionAttachment regionAttachment = (RegionAttachment)slot.attachment;

					// 回転があるのでボーンからの位置ではＮＧ
					regionAttachment.ComputeWorldVertices ( slot.bone, tempVertices );

					// Mean of the four quad corners.
					tempSlotCenterPos.x = ( tempVertices[0] + tempVertices[2]
										+ tempVertices[4] + tempVertices[6] ) / 4f;
					tempSlotCenterPos.y = ( tempVertices[1] + tempVertices[3]
										+ tempVertices[5] + tempVertices[7] ) / 4f;
					tempSlotCenterPos.z = zspace * SlotVertIndex;
				}
				else if ( slot.attachment is MeshAttachment )
				{
					MeshAttachment meshAttachment = (MeshAttachment)slot.attachment;
					// Float count; halved below to get the vertex count. For example, 6 floats is
					// 3 vertices, so the summed x and y are divided by 3.
					int vertexCount = meshAttachment.vertices.Length;

					if ( 0 < vertexCount )
					{
						if ( tempVertices.Length < vertexCount )
						{
							tempVertices = new float[vertexCount];
						}

						meshAttachment.ComputeWorldVertices( slot, tempVertices );

						for ( int vi=0; vi<vertexCount; vi+=2 )
						{
							tempSlotCenterPos.x += tempVertices[vi];
							tempSlotCenterPos.y += tempVertices[vi + 1];
						}

						// A mesh with no vertices returns zero for all three components because
						// this block is skipped.
						tempSlotCenterPos.x /= vertexCount * 0.5f;
						tempSlotCenterPos.y /= vertexCount * 0.5f;
						tempSlotCenterPos.z = zspace * SlotVertIndex;
					}
				}
				else if ( slot.attachment is SkinnedMeshAttachment )
				{
					SkinnedMeshAttachment meshAttachment = (SkinnedMeshAttachment)slot.attachment;
					// Float count from the UV array, halved for the divisor as in the mesh branch.
					int vertexCount = meshAttachment.uvs.Length;

					if ( 0 < vertexCount )
					{
						if ( tempVertices.Length < vertexCount )
						{
							tempVertices = new float[vertexCount];
						}

						meshAttachment.ComputeWorldVertices( slot, tempVertices );

						for ( int vi=0; vi<vertexCount; vi+=2 )
						{
							tempSlotCenterPos.x += tempVertices[vi];
							tempSlotCenterPos.y += tempVertices[vi + 1];
						}

						tempSlotCenterPos.x /= vertexCount * 0.5f;
						tempSlotCenterPos.y /= vertexCount * 0.5f;
						tempSlotCenterPos.z = zspace * SlotVertIndex;
					}
				}
				else
				{
					// アタッチメントがないときは、そこにボーンがある前提
					tempSlotCenterPos.x = slot.bone.WorldX;
					tempSlotCenterPos.y = slot.bone.WorldY;
					tempSlotCenterPos.z = zspace * SlotVertIndex;
				}

				return tempSlotCenterPos;
			}

			if ( slot.IsDot == false )
			{
				SlotVertIndex++;
			}
		}

		return tempSlotCenterPos;
	}



	/// <summary>
	/// Meshのキャッシングがあれば、それを削除する
	/// </summary>
	public void ClearMeshCashingInfo()
	{
		// Drops every cached frame for this renderer's kind and instance ID; does nothing unless
		// caching is on.
		if ( IsCashingMode )
		{
			RsSkeletonMeshCashingMgr.ClearMeshCashingInfo( CashingKind, CashingInstID );
		}
	}

	/// <summary>
	/// Enables or disables caching and sets the first two parts of the cache key.
	/// </summary>
	public void SetMeshCashingInfo( bool useCashing, int kind, int instID )
	{
		IsCashingMode = useCashing;

		CashingKind = kind;
		CashingInstID = instID;
	}


	/// <summary>
	/// The material user name is the GameObject's name.
	/// </summary>
	public string GetMeterialUserName()
	{
		return name;
	}

	/// <summary>
	/// Forwards the collection's material assignment for a sprite to the skeleton.
	/// </summary>
	public void OnMaterialSetting( tk2dSpriteCollectionData collection, string spriteName, RsTk2dMaterialInfo info )
	{
		if ( skeleton != null )
		{
			skeleton.OnMaterialSetting ( collection, spriteName, info );
		}
	}


	/// <summary>
	/// Forwards the load to the skeleton, then resets the update limit so the new materials are
	/// drawn even if rebuilding had stopped.
	/// </summary>
	public void OnMaterialLoaded( tk2dSpriteCollectionData collection, RsTk2dMaterialInfo info )
	{
		if ( skeleton != null )
		{
			skeleton.OnMaterialLoaded ( collection, info );

			if ( UseLateUpdateLimit )
			{
				InitLateUpdateCheckCount();
			}
		}
	}

	/// <summary>
	/// When LastMaxDuration is exactly 0 the limit becomes 1 and the count restarts, so the next
	/// frame rebuilds and later ones reuse that mesh. Any other value sets -1, which turns the
	/// limit off.
	/// </summary>
	protected void InitLateUpdateCheckCount()
	{
		if ( LastMaxDuration == 0 )
		{
			LateUpdateLimitCount = 1;
			LateUpdateCheckCount = 0;
		}
		else
		{
			LateUpdateLimitCount = -1;
		}
	}

	public bool IsDebug()
	{
		return IsDebugMode;
	}

	/// <summary>
	/// Stores the values so Reset can apply them again, then applies them now when a renderer
	/// exists.
	/// </summary>
	public void SetSpriteDepth( string sortinglayerName, int depth )
	{
		MyLastSortingLayerName = sortinglayerName;
		MyLastSortingOrder = depth;

		if ( MyRenderer != null )
		{
			MyRenderer.sortingLayerName = sortinglayerName;
			MyRenderer.sortingOrder = depth;
		}
	}


	/// <summary>
	/// Makes PartsSkinInfos hold one entry per part of the given skeleton type, in Char_Parts or
	/// Pet_Parts order. Returns true when the array was replaced or cleared.
	/// </summary>
	public bool SettingPartsSkinInfo( eSkeleton skeletonType )
	{
		eParts[] tgtParts = null;
		if ( skeletonType == eSkeleton.Character )
		{
			tgtParts = Char_Parts;
		}
		else if ( skeletonType == eSkeleton.Pet )
		{
			tgtParts = Pet_Parts;
		}
		else
		{
			// For None, the array is cleared, and true is returned only when there was something
			// to clear.
			if ( PartsSkinInfos != null )
			{
				PartsSkinInfos = null;
				return true;
			}

			return false;
		}

		bool isSetting = false;

		// If every required part already has an entry the array is left as it is, even when it
		// also holds extra entries.
		for ( int i=0; i<tgtParts.Length; i++ )
		{
			RsPartsSkinInfo info = GetPartsSkinInfo ( tgtParts[i] );
			if ( info == null )
			{
				isSetting = true;
			}
		}

		// The rebuild keeps existing entries with their skin names, creates missing ones, and
		// drops entries for parts outside the list.
		if ( isSetting )
		{
			List<RsPartsSkinInfo> tgtInfos = new List<RsPartsSkinInfo>();
			for ( int i=0; i<tgtParts.Length; i++ )
			{
				RsPartsSkinInfo info = GetPartsSkinInfo ( tgtParts[i] );
				if ( info == null )
				{
					info = new RsPartsSkinInfo();
					info.PartsKind = tgtParts[i];
				}

				tgtInfos.Add ( info );
			}

			PartsSkinInfos = tgtInfos.ToArray();
			return true;
		}

		return false;
	}

	#endregion // 毎フレーム計算部分

}
