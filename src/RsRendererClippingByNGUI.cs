/*
 * Feeds NGUI clip rectangles into shader properties and keeps shared, cached material copies whose
 * shader variants take zero, one or two clip regions. Static lookups cache Shader.Find results,
 * whether a shader family has working clip variants, and per-material copies keyed by the source
 * material's instance ID. FindSharedMaterial picks the copy for a clip count and builds it with
 * MakeMaterial on first use; RemoveInfo destroys an entry's copies. SettingClipping writes centre,
 * inverse half-size, softness and rotation for each clipping rect into a material or property
 * block, filling slot 0 before slot 1. InitRenderer must have run before SetClipping, since it
 * builds the property-ID arrays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


// 유니티 MaterialPropertyBlock 클래스에서 Material에 ShaderProperty 값을 셋팅할 수 있다.
// 값 설정 작업이 코드로 일어나기 때문에 Material에 설정값이 저장되지 않는다.
// NGUI의 ClippingMatPropBlock.cs를 참고.
[ExecuteInEditMode]
public class RsRendererClippingByNGUI : MonoBehaviour
{
	/// <summary>
	/// Shader property IDs for _ClipRange0 and _ClipRange1, indexed by clip slot; the first
	/// InitRenderer builds them, and while they are null CheckClippingShaderProperty skips its
	/// property checks.
	/// </summary>
	private static int[] ClipRange = null;

	/// <summary>
	/// Paired slot by slot with ClipRange; SetClipping checks only ClipRange.Length before indexing
	/// both, so the two arrays must keep the same length.
	/// </summary>
	private static int[] ClipArgs = null;

	/// <summary>
	/// Holds null for names that were not found as well, so each name is looked up only once.
	/// </summary>
	public static Dictionary<string, Shader> NameToShaderDic = new Dictionary<string, Shader>();

	/// <summary>
	/// Per-shader result of CheckClippingShaderProperty; false answers are cached too.
	/// </summary>
	private static Dictionary<Shader, bool> ClippingShaderDic = new Dictionary<Shader, bool>();

	public static Dictionary<int, RsClipping_MatData> SharedMatDataDic = new Dictionary<int, RsClipping_MatData>();

	public UIRect FirstRect;

	public UIRect SecondRect;

	/// <summary>
	/// Used only when FirstRect is a widget; a clipping panel's own clipSoftness replaces it in
	/// SetClipping.
	/// </summary>
	[RsDisplayAttribute("FirstRect", typeof(UIPanel), false)]
	public Vector2 FirstSoftness = new Vector2(0.0f, 0.0f);

	[RsDisplayAttribute("SecondRect", typeof(UIPanel), false)]
	public Vector2 SecondSoftness = new Vector2(0.0f, 0.0f);

	private Renderer MyRenderer;

	/// <summary>
	/// Ranges from 0 to MaxClippingCount: a clipping panel in FirstRect and any widget in
	/// SecondRect give 2, and a disabled or inactive component reports 0.
	/// </summary>
	public int ClipCount
	{
		get
		{
			if (isActiveAndEnabled == true)
			{
				int result = 0;
				if (IsClippingRect(FirstRect) == true)
				{
					result = result + 1;
				}
				if (IsClippingRect(SecondRect) == true)
				{
					result = result + 1;
				}
				return result;
			}
			return 0;
		}
	}

	public const int MaxClippingCount = 2;

	// This flag can be set from NGUI panel.
	[NonSerialized]
	public bool IsAllowUpdateMaterial = true;

	private MaterialPropertyBlock MyMatPropBlock = null;

	private tk2dSprite MySprite = null; // tk2dSprite도 HasMaterialBlock 값이 true 설정되어 있지만 실제 적용하면 안된다.
	private static string strClipRangeTag = "_ClipRange";

	private static string strClipArgsTag = "_ClipArgs";

	/// <summary>
	/// A tk2dSprite with HasMaterialBlock or a SkeletonRenderer turns off IsAllowUpdateMaterial,
	/// after which UpdateMaterial only asks the remembered sprite, if any, to refresh its clipping
	/// material.
	/// </summary>
	private void Awake()
	{
		InitRenderer();

		tk2dSprite sprite = GetComponent<tk2dSprite>();
		if (sprite != null && sprite.HasMaterialBlock == true)
		{
			IsAllowUpdateMaterial = false;
			MySprite = sprite;
		}

		SkeletonRenderer skeletonRenderer = GetComponent<SkeletonRenderer>();
		if (skeletonRenderer != null)
		{
			IsAllowUpdateMaterial = false;
		}

		MyMatPropBlock = new MaterialPropertyBlock();
	}

	private void InitRenderer()
	{
		if (MyRenderer == null)
		{
			MyRenderer = GetComponent<Renderer>();
		}

		// Only the first instance builds the shared arrays; each name is the tag plus the slot
		// number, so slot 1 reads _ClipRange1 and _ClipArgs1.
		if (ClipRange == null)
		{
			ClipRange = new int[]
				{
				Shader.PropertyToID(string.Format("{0}{1}",
				strClipRangeTag, 0)),
				Shader.PropertyToID(string.Format("{0}{1}",
				strClipRangeTag, 1)),
				};
		}

		if (ClipArgs == null)
		{
			ClipArgs = new int[]
					{
					Shader.PropertyToID(string.Format("{0}{1}",
					strClipArgsTag, 0)),
					Shader.PropertyToID(string.Format("{0}{1}",
					strClipArgsTag, 1)),
					};
		}

		if (MyRenderer != null)
		{
			MyRenderer.SetPropertyBlock(MyMatPropBlock);
		}
	}

	private void OnEnable()
	{
		UpdateMaterial();
	}

	/// <summary>
	/// Clearing the block stops the renderer using clip values set while enabled; OnEnable runs
	/// UpdateMaterial again.
	/// </summary>
	private void OnDisable()
	{
		if (MyRenderer != null)
		{
			MyRenderer.SetPropertyBlock(null);
		}
	}

	private void OnDestroy()
	{
		if (MyRenderer != null)
		{
			MyRenderer.SetPropertyBlock(null);
		}
	}

	public void OnDespawned()
	{
	}

	/// <summary>
	/// Reads a single digit 1 to 9 after a final space: "Foo 2" gives 2, while "Foo 0", "Foo 12"
	/// and "Foo" give -1.
	/// </summary>
	private static int GetShaderNameNumber(string shaderName)
	{
		// name 1 ~ 9 parsing
		if (shaderName.Length > 2 && shaderName[shaderName.Length - 2] == ' ')
		{
			int clipCount = shaderName[shaderName.Length - 1];
			const int zero = '0';
			if (clipCount > zero && clipCount <= zero + 9)
			{
				return clipCount - zero;
			}
		}
		return -1;
	}

	/// <summary>
	/// Strips the same 1-9 suffix first and then a leading Hidden/, so "Hidden/Foo 2" becomes
	/// "Foo"; a name with neither comes back unchanged.
	/// </summary>
	private static string RemoveShaderNameNumber(string shaderName)
	{
		if (shaderName.Length > 2 && shaderName[shaderName.Length - 2] == ' ')
		{
			int clipCount = shaderName[shaderName.Length - 1];
			const int zero = '0';
			if (clipCount > zero && clipCount <= zero + 9)
			{
				shaderName = shaderName.Substring(0, shaderName.Length - 2);
			}
		}

		// hidden 제거
		if (shaderName.StartsWith("Hidden/") == true)
		{
			shaderName = shaderName.Substring(7);
		}
		return shaderName;
	}

	/// <summary>
	/// Destroys the cached copies for one source material and removes its entry; a slot holding the
	/// key's own material is skipped, so the source survives. An unknown ID does nothing.
	/// </summary>
	public static void RemoveInfo(int instanceID)
	{
		RsClipping_MatData matData;
		if (SharedMatDataDic.Count > 0 &&
					SharedMatDataDic.TryGetValue(instanceID, out matData) == true)
		{
			// 본인일 때 사용안함.
			if (matData.original != null &&
				instanceID != matData.original.GetInstanceID())
			{
				RsUtil.DestroyMaterial(ref matData.original);
			}
			if (matData.clipMaterial0 != null &&
				instanceID != matData.clipMaterial0.GetInstanceID())
			{
				RsUtil.DestroyMaterial(ref matData.clipMaterial0);
			}
			if (matData.clipMaterial1 != null &&
				instanceID != matData.clipMaterial1.GetInstanceID())
			{
				RsUtil.DestroyMaterial(ref matData.clipMaterial1);
			}

			if (matData.clipMaterial2 != null &&
				instanceID != matData.clipMaterial2.GetInstanceID())
			{
				RsUtil.DestroyMaterial(ref matData.clipMaterial2);
			}
			
			SharedMatDataDic.Remove(instanceID);
		}
	}
	/// <summary>
	/// Returns at once while the GameObject is inactive in the hierarchy.
	/// </summary>
	public void UpdateMaterial()
	{
		if (gameObject.activeInHierarchy == false)
		{
			return;
		}

		if (IsAllowUpdateMaterial == false)
		{
			// 재설정
			if (MySprite != null)
			{
				MySprite.UpdateClippingMaterial();
			}
			return;
		}
	}
	
	/// <summary>
	/// Computes once per shader whether its family supports clipping: the base name from
	/// RemoveShaderNameNumber must exist, and for i = 1 and 2 the variant "Base i" (Hidden/ first,
	/// then plain) must exist and declare _ClipRange and _ClipArgs for slots 0 to i-1. For example,
	/// variant 2 needs _ClipRange0, _ClipRange1, _ClipArgs0 and _ClipArgs1.
	/// </summary>
	private static bool CheckClippingShaderProperty(Shader shader)
	{
		if (shader != null)
		{
			bool checkValue = false;
			if (ClippingShaderDic.TryGetValue(shader, out checkValue) == false)
			{
				string searchShaderName = RemoveShaderNameNumber(shader.name);
				List<Shader> allClipShaderList = new List<Shader>();
				Shader originalShader = Shader.Find(searchShaderName);
				if (originalShader == null)
				{
					ClippingShaderDic.Add(shader, false);
					return false;
				}

				bool success = true;
				allClipShaderList.Add(originalShader);
				for (int i = 1; i <= MaxClippingCount; ++i)
				{
					// Clip 1, Clip 2 ...
					string clipShaderName = string.Format("{0} {1}", searchShaderName, i);

					// Hidden Shader 나 NGUI만 지원.
					// 나머지 Shader 지원은 Hidden Shader 작성시 가능.
					originalShader = Shader.Find("Hidden/" + clipShaderName);
					if (originalShader == null)
					{
						originalShader = Shader.Find(clipShaderName);
					}
					else
					{
						// Only the base shader and Hidden/ variants go into the cache list; a
						// plain-named variant counts toward success but is not cached.
						allClipShaderList.Add(originalShader);
					}

					if (originalShader == null)
					{
						success = false;
					}
					else
					{
						// Material Property 체크하기.
						// Clip "ex. 1" -> 1개
						bool clipSuccess = true;
						Material tempMaterial = new Material(originalShader);
						if (ClipRange != null)
						{
							for (int j = 0; j < i; ++j)
							{
								if (tempMaterial.HasProperty(ClipRange[j]) == false)
								{
									clipSuccess = false;
									break;
								}
							}
						}

						if (ClipArgs != null)
						{
							for (int j = 0; j < i; ++j)
							{
								if (tempMaterial.HasProperty(ClipArgs[j]) == false)
								{
									clipSuccess = false;
									break;
								}
							}
						}

						if (clipSuccess == false)
						{
							success = false;
						}
						else
						{
						}
					}
				}

				// The combined result is stored for each shader found; shaders already cached keep
				// their earlier answer.
				for (int i = 0; i < allClipShaderList.Count; ++i)
				{
					Shader shaderKey = allClipShaderList[i];
					if (ClippingShaderDic.ContainsKey(shaderKey))
					{
						continue;
					}
					ClippingShaderDic.Add(shaderKey, success);
				}
				return success;
			}
			else
			{
				return checkValue;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the copy of current for a clip count, creating the entry and copy on demand; counts
	/// above MaxClippingCount or below 0 become 0, so 3 selects the unclipped copy. A null current
	/// gives null.
	/// </summary>
	public static Material FindSharedMaterial(Material current, int newClipCount)
	{
		if (current == null)
		{
			return null;
		}

		if (newClipCount > MaxClippingCount)
		{
			newClipCount = 0;
		}
		else if (newClipCount < 0)
		{
			newClipCount = 0;
		}

		if (newClipCount == 0 ||
			newClipCount == 1 ||
			newClipCount == 2)
		{
			RsClipping_MatData matData = null;
			if (SharedMatDataDic.TryGetValue(current.GetInstanceID(),
				out matData) == false)
			{
				// Shader 관리 NameToShaderDic.
				Shader tempShader = null;
				// When Shader.Find returns a different object with the same name, it is assigned
				// to current, so the passed material itself changes.
				if (NameToShaderDic.TryGetValue(current.shader.name, out tempShader) == false)
				{
					tempShader = Shader.Find(current.shader.name);
					NameToShaderDic[current.shader.name] = tempShader;
				}

				if (tempShader != null &&
					tempShader != current.shader)
				{
					current.shader = tempShader;
				}

				matData = new RsClipping_MatData();
				// For a family without working clip variants, all three slots share one unclipped
				// copy, so every count returns the same material; for supported families the slots
				// stay null and are built below on first request.
				if (CheckClippingShaderProperty(current.shader) == false)
				{
					matData.original = current;
					matData.clipMaterial0 = MakeMaterial(current, 0);
					matData.clipMaterial1 = matData.clipMaterial0;
					matData.clipMaterial2 = matData.clipMaterial0;
				}
				SharedMatDataDic[current.GetInstanceID()] = matData;
			}
			matData.original = current;

			// Caching 되어 있으면 재활용
		
			if (newClipCount == 0)
			{
				if (matData.clipMaterial0 == null)
				{
					matData.clipMaterial0 = MakeMaterial(current, 0);
				}
				return matData.clipMaterial0;
			}
			else if (newClipCount == 1)
			{
				if (matData.clipMaterial1 == null)
				{
					matData.clipMaterial1 = MakeMaterial(current, 1);
				}
				return matData.clipMaterial1;
			}
			else if (newClipCount == 2)
			{
				if (matData.clipMaterial2 == null)
				{
					matData.clipMaterial2 = MakeMaterial(current, 2);
				}
				return matData.clipMaterial2;
			}
		}
		return current;
	}

	/// <summary>
	/// Copies current with the shader variant for clipCount: with shader "Foo", count 2 tries
	/// "Hidden/Foo 2" then "Foo 2", and count 0 uses "Foo". Material "Mat" gives a copy named "Mat
	/// 2". Returns null when neither shader exists.
	/// </summary>
	private static Material MakeMaterial(Material current, int clipCount)
	{
		string shaderName = "ZenteDex/tk2d/BlendVertexColor_Mask";

		shaderName = RemoveShaderNameNumber(current.shader.name);
		string matName = current.name;
		matName = RemoveShaderNameNumber(matName);
		if (clipCount > 0)
		{
		    shaderName = string.Format("{0} {1}", shaderName, clipCount);
		}
		matName = string.Format("{0} {1}", matName, clipCount);

		Shader tempShader = Shader.Find(string.Format("Hidden/{0}", shaderName));
		if (tempShader == null)
		{
			tempShader = Shader.Find(shaderName);
		}
		
		if (tempShader != null)
		{
			Material tempMaterial = Instantiate(current);
			tempMaterial.name = matName;
			// DontSave keeps the copy out of saved scenes and assets, so it has to be destroyed
			// explicitly, as RemoveInfo does.
			tempMaterial.hideFlags = HideFlags.DontSave | HideFlags.NotEditable;
			tempMaterial.CopyPropertiesFromMaterial(current);
			string[] keyArray = current.shaderKeywords;
			for (int i = 0; i < keyArray.Length; ++i)
			{
				tempMaterial.EnableKeyword(keyArray[i]);
			}
			tempMaterial.shader = tempShader;
			return tempMaterial;
		}
		return null;
	}

	/// <summary>
	/// A panel counts only when its clipping mode is not None; any other widget always counts; null
	/// and other rects do not.
	/// </summary>
	private bool IsClippingRect(UIRect rect)
	{
		if (rect == null)
		{
			return false;
		}

		UIPanel rectPanel = rect as UIPanel;
		if (rectPanel != null)
		{
			if (rectPanel.clipping != UIDrawCall.Clipping.None)
			{
				return true;
			}
		}
		else
		{
			UIWidget rectWidget = rect as UIWidget;
			if (rectWidget != null)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Runs before each render of this renderer, once per camera, so a tk2d sprite can refresh its
	/// clip values.
	/// </summary>
	private void OnWillRenderObject()
	{
		if (MySprite != null)
		{
			MySprite.OnUpdateClippping();
		}
	}

	// Graphic SetMaterialDirty 함수 호출 할 UI 요소가 변경이 없으면 Clip 정보가 변경되지 않는다.
	public void SettingClipping(MaterialPropertyBlock matPropBlock)
	{
		if (matPropBlock != null)
		{
			// The slot index advances only when a rect writes, so if FirstRect does not clip,
			// SecondRect fills slot 0.
			int index = 0;
			SetClipping(ref index, matPropBlock, FirstRect, FirstSoftness);
			SetClipping(ref index, matPropBlock, SecondRect, SecondSoftness);
		}
	}

	public void SettingClipping(List<Material> matList)
	{
		for (int i = 0; i < matList.Count; ++i)
		{
			Material tempMaterial = matList[i];
			int index = 0;
			SetClipping(ref index, tempMaterial, FirstRect, FirstSoftness);
			SetClipping(ref index, tempMaterial, SecondRect, SecondSoftness);
		}
	}

	/// <summary>
	/// Range x,y is the centre, the midpoint of opposite corners 0 and 2; z,w are the reciprocal
	/// half width and half height from edges 0-3 and 0-1. Corners (0,0),(0,100),(200,100),(200,0)
	/// give (100, 50, 0.01, 0.02). Args x,y are size over softness, for example width 200 and
	/// softness 4 give 50, or 1000 when softness is 0; z,w are the sine and cosine of the negated z
	/// rotation.
	/// </summary>
	private void SetClipping(ref int index, Material material,
		UIRect rect, Vector2 soft)
	{
		if (material == null)
		{
			return;
		}

		float tempWidth = 1000.0f;
		float tempHeight = 1000.0f;

		UIPanel rectPanel = rect as UIPanel;
		if (rectPanel != null)
		{
			if (rectPanel.clipping != UIDrawCall.Clipping.None)
			{
				// A clipping panel uses its draw-call clip size and its own softness; a panel with
				// clipping None writes nothing and leaves the index unchanged.
				tempWidth = rectPanel.drawCallClipRange.z;
				tempHeight = rectPanel.drawCallClipRange.w;
				soft = rectPanel.clipSoftness;
			}
			else
			{
				return;
			}
		}
		else
		{
			UIWidget rectWidget = rect as UIWidget;
			if (rectWidget != null)
			{
				tempWidth = rectWidget.width;
				tempHeight = rectWidget.height;
			}
			else
			{
				return;
			}
		}

		Vector4 new_clipRange = new Vector4();
		float new_rotation = rect.transform.eulerAngles.z;

		Vector3[] all_worldCorners = rect.worldCorners;
		new_clipRange.x = (all_worldCorners[0].x + all_worldCorners[2].x) * 0.5f;
		new_clipRange.y = (all_worldCorners[0].y + all_worldCorners[2].y) * 0.5f;
		new_clipRange.z = ((all_worldCorners[3] - all_worldCorners[0]).magnitude) * 0.5f;
		new_clipRange.w = ((all_worldCorners[1] - all_worldCorners[0]).magnitude) * 0.5f;

		new_rotation *= -Mathf.Deg2Rad;

		Vector2 new_soft = new Vector2(1000.0f, 1000.0f);
		if (soft.x > 0.0f)
		{
			new_soft.x = tempWidth / soft.x;
		}

		if (soft.y > 0.0f)
		{
			new_soft.y = tempHeight / soft.y;
		}

		// 2 sizeof(ClipRange) ClipRange int index
		if (index < ClipRange.Length)
		{
			material.SetVector(ClipRange[index], new Vector4(new_clipRange.x, new_clipRange.y, 1.0f / new_clipRange.z, 1.0f / new_clipRange.w));
			material.SetVector(ClipArgs[index], new Vector4(new_soft.x, new_soft.y, Mathf.Sin(new_rotation), Mathf.Cos(new_rotation)));
			++index;
		}
	}

	/// <summary>
	/// Repeats the Material overload's calculation for a property block; change both together to
	/// keep the results identical.
	/// </summary>
	private void SetClipping(ref int index, MaterialPropertyBlock matBlock,
		UIRect rect, Vector2 soft)
	{
		if (matBlock == null)
		{
			return;
		}

		float tempWidth = 1000.0f;
		float tempHeight = 1000.0f;

		UIPanel rectPanel = rect as UIPanel;
		if (rectPanel != null)
		{
			if (rectPanel.clipping != UIDrawCall.Clipping.None)
			{
				tempWidth = rectPanel.drawCallClipRange.z;
				tempHeight = rectPanel.drawCallClipRange.w;
				soft = rectPanel.clipSoftness;
			}
			else
			{
				return;
			}
		}
		else
		{
			UIWidget rectWidget = rect as UIWidget;
			if (rectWidget != null)
			{
				tempWidth = rectWidget.width;
				tempHeight = rectWidget.height;
			}
			else
			{
				return;
			}
		}

		Vector4 new_clipRange = new Vector4();
		float new_rotation = rect.transform.eulerAngles.z;

		Vector3[] all_worldCorners = rect.worldCorners;
		new_clipRange.x = (all_worldCorners[0].x + all_worldCorners[2].x) * 0.5f;
		new_clipRange.y = (all_worldCorners[0].y + all_worldCorners[2].y) * 0.5f;
		new_clipRange.z = ((all_worldCorners[3] - all_worldCorners[0]).magnitude) * 0.5f;
		new_clipRange.w = ((all_worldCorners[1] - all_worldCorners[0]).magnitude) * 0.5f;

		new_rotation *= -Mathf.Deg2Rad;

		Vector2 new_soft = new Vector2(1000.0f, 1000.0f);
		if (soft.x > 0.0f)
		{
			new_soft.x = tempWidth / soft.x;
		}

		if (soft.y > 0.0f)
		{
			new_soft.y = tempHeight / soft.y;
		}

		// 2 sizeof(ClipRange) ClipRange int index
		if (index < ClipRange.Length)
		{
			matBlock.SetVector(ClipRange[index], new Vector4(new_clipRange.x, new_clipRange.y, 1.0f / new_clipRange.z, 1.0f / new_clipRange.w));
			matBlock.SetVector(ClipArgs[index], new Vector4(new_soft.x, new_soft.y, Mathf.Sin(new_rotation), Mathf.Cos(new_rotation)));
			++index;
		}
	}

	/// <summary>
	/// Copies the main and mask textures into each cached copy of current; nothing happens for an
	/// uncached current.
	/// </summary>
	public static void ApplySharedMaterialProperties(Material current, Material newMat)
	{
		RsClipping_MatData matData = null;
		if (SharedMatDataDic.TryGetValue(current.GetInstanceID(), out matData) == true)
		{
			SettingTexture(matData.clipMaterial0, newMat);
			SettingTexture(matData.clipMaterial1, newMat);
			SettingTexture(matData.clipMaterial2, newMat);
		}
	}

	/// <summary>
	/// Only textures that newMat declares and that are not null are copied, so a missing mask
	/// leaves curMat's mask as it was.
	/// </summary>
	public static void SettingTexture(Material curMat, Material newMat)
	{
		if (curMat == null || newMat == null)
		{
			return;
		}

		Texture newTexture = null;
		Texture newTextureAA = null;

		if (newMat.HasProperty(RsUtil.PropertyID_MainTex) == true)
		{
			newTexture = newMat.GetTexture(RsUtil.PropertyID_MainTex);
		}
		else
		{
		}

		if (newMat.HasProperty(RsUtil.PropertyID_MaskTex))
		{
			newTextureAA = newMat.GetTexture(RsUtil.PropertyID_MaskTex);
		}
		else
		{
		}

		if (newTexture != null)
		{
			curMat.SetTexture(RsUtil.PropertyID_MainTex, newTexture);
		}

		if (newTextureAA != null)
		{
			curMat.SetTexture(RsUtil.PropertyID_MaskTex, newTextureAA);
		}
	}
}

/// <summary>
/// One SharedMatDataDic entry: the source material and its copies for 0, 1 and 2 clip rects; for
/// unsupported shaders, all three slots hold the same object.
/// </summary>
public class RsClipping_MatData
{
	public Material original = null;
	public Material clipMaterial0 = null;
	public Material clipMaterial1 = null;
	public Material clipMaterial2 = null;
}
