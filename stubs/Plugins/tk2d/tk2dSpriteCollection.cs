// Stand-in for 2D Toolkit (tk2d) sprite collections, with the material-link additions this project
// made to them: a collection holds its sprite definitions (geometry, uvs, material) and per-material
// link info whose loaded materials the project's material manager fills in. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollection
{
    public enum eRsMaterialLinkType
    {
        None,
        PathName,
        PathName_EachFile
    }
}

public class tk2dSpriteCollectionDefinition
{
    public enum PolygonColliderCap
    {
        None,
        FrontAndBack
    }
}

public class tk2dCollider2DData
{
}

public class tk2dSpriteDefinition
{
    public string name = string.Empty;
    public Vector3[] boundsData = new Vector3[] { Vector3.zero, Vector3.zero };
    public Vector3[] positions = new Vector3[0];
    public Vector3[] normals = new Vector3[0];
    public Vector4[] tangents = new Vector4[0];
    public Vector2[] uvs = new Vector2[0];
    public int[] indices = new int[0];
    public Material material;
    public Material materialInst;
    public int materialId;

    // Sub geometry: a second mesh some sprites carry beside the base quad.
    public Vector3[] subPositions;
    public Vector2[] subUvs;
    public int[] subIndices;
    public Material subGeometryMaterial;

    public bool IsHaveSubGeometry { get { return subPositions != null && subPositions.Length > 0; } }
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
    public enum eShaderType
    {
        Normal,
        Additive
    }

    public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
    public Material[] materials = new Material[0];
    public Material[] materialInsts = new Material[0];
    public float invOrthoSize = 1f;
    public float halfTargetHeight = 1f;
    public bool premultipliedAlpha;
    public eShaderType ShaderType = eShaderType.Normal;
    public tk2dSpriteCollection.eRsMaterialLinkType MaterialLink = tk2dSpriteCollection.eRsMaterialLinkType.None;
    public RsTk2dMaterialInfo[] MaterialInfo = new RsTk2dMaterialInfo[0];

    private readonly List<ITk2dMaterialUser> materialUsers = new List<ITk2dMaterialUser>();
    private Dictionary<string, int> spriteNameLookup;

    /// The collection actually used at run time (platform variants are not kept apart here).
    public tk2dSpriteCollectionData inst { get { return this; } }

    public int GetSpriteIdByName(string spriteName, int defaultValue)
    {
        if (spriteNameLookup == null || spriteNameLookup.Count != spriteDefinitions.Length)
        {
            spriteNameLookup = new Dictionary<string, int>();
            for (int i = 0; i < spriteDefinitions.Length; i++)
            {
                if (spriteDefinitions[i] != null && !spriteNameLookup.ContainsKey(spriteDefinitions[i].name))
                {
                    spriteNameLookup.Add(spriteDefinitions[i].name, i);
                }
            }
        }
        int id;
        return spriteName != null && spriteNameLookup.TryGetValue(spriteName, out id) ? id : defaultValue;
    }

    public RsTk2dMaterialInfo GetMaterialLinkInfo(int materialId)
    {
        if (MaterialInfo == null || materialId < 0 || materialId >= MaterialInfo.Length) return null;
        return MaterialInfo[materialId];
    }

    /// Stores a material loaded for the given material id in the collection's instance materials and
    /// in the sprite definitions that use it, then tells the registered users.
    public void SetLoadedMaterial(int materialId, Material material, bool callOnLoaded, RsTk2dMaterialInfo.eLoadType loadType)
    {
        RsTk2dMaterialInfo info = GetMaterialLinkInfo(materialId);
        if (info != null)
        {
            info.LoadedMaterial = material;
            info.LoadType = loadType;
        }
        if (materialInsts == null || materialInsts.Length <= materialId)
        {
            Material[] grown = new Material[materialId + 1];
            if (materialInsts != null) System.Array.Copy(materialInsts, grown, materialInsts.Length);
            materialInsts = grown;
        }
        materialInsts[materialId] = material;
        foreach (tk2dSpriteDefinition def in spriteDefinitions)
        {
            if (def != null && def.materialId == materialId) def.materialInst = material;
        }
        if (callOnLoaded && info != null)
        {
            foreach (ITk2dMaterialUser user in materialUsers.ToArray()) user.OnMaterialLoaded(this, info);
        }
    }

    public void RegisterMaterialUser(ITk2dMaterialUser user)
    {
        if (user != null && !materialUsers.Contains(user)) materialUsers.Add(user);
    }

    public void UnRegisterMaterialUser(ITk2dMaterialUser user)
    {
        materialUsers.Remove(user);
    }

    /// Drops the meshes shared between this collection's sprites. Here every sprite builds its own
    /// mesh, so the collection holds none and there is nothing to free.
    public void DestroyCommonMesh()
    {
    }
}
