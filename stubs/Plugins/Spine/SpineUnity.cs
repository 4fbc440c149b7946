// Stand-in for the Spine Unity side used beside the first commit's src/SkeletonRenderer.cs: the
// skeleton data asset (its sprite collections and skeleton JSON, read once into SkeletonData), the
// attachment loader that takes attachments' regions from tk2d sprite collections, and the submesh
// record the renderer fills. The project's own additions to the asset are in src/SkeletonDataAsset.cs.
using System.Collections.Generic;
using System.IO;
using LansaNex;
using UnityEngine;

public partial class SkeletonDataAsset : ScriptableObject
{
    public enum eDataKind
    {
        Normal,
    }

    public tk2dSpriteCollectionData spriteCollection;
    public tk2dSpriteCollectionData[] spriteCollectionDataList;
    public TextAsset skeletonJSON;

    private SkeletonData skeletonData;

    /// Reads the skeleton JSON the first time; null (with an error logged unless quiet) when the
    /// asset lacks its JSON or sprite collection, or the JSON does not read.
    public SkeletonData GetSkeletonData(bool quiet)
    {
        if (skeletonData != null) return skeletonData;
        if (skeletonJSON == null || spriteCollection == null)
        {
            if (!quiet) Debug.LogError("Skeleton JSON or sprite collection not set for SkeletonData asset: " + name, this);
            return null;
        }
        SkeletonJson json = new SkeletonJson(new SpriteCollectionAttachmentLoader(spriteCollection, spriteCollectionDataList));
        json.Scale = 1 / (spriteCollection.invOrthoSize * spriteCollection.halfTargetHeight);
        try
        {
            skeletonData = json.ReadSkeletonData(new StringReader(skeletonJSON.text), eDataKind.Normal, string.Empty, string.Empty);
        }
        catch (System.Exception e)
        {
            if (!quiet) Debug.LogError("Error reading skeleton JSON file for SkeletonData asset: " + name + "\n" + e.Message, this);
        }
        return skeletonData;
    }
}

/// Finds each attachment's sprite by its path in the asset's sprite collections and takes the
/// sprite's uvs and material from there.
public class SpriteCollectionAttachmentLoader : AttachmentLoader
{
    private readonly List<tk2dSpriteCollectionData> collections = new List<tk2dSpriteCollectionData>();

    public SpriteCollectionAttachmentLoader(tk2dSpriteCollectionData collection, tk2dSpriteCollectionData[] collectionList)
    {
        if (collection != null) collections.Add(collection);
        if (collectionList != null)
        {
            foreach (tk2dSpriteCollectionData c in collectionList)
            {
                if (c != null && !collections.Contains(c)) collections.Add(c);
            }
        }
    }

    private tk2dSpriteDefinition Find(string path, out tk2dSpriteCollectionData found)
    {
        foreach (tk2dSpriteCollectionData c in collections)
        {
            int id = c.GetSpriteIdByName(path, -1);
            if (id >= 0)
            {
                found = c;
                return c.spriteDefinitions[id];
            }
        }
        found = null;
        return null;
    }

    /// The sprite's uv rectangle (u, v, u2, v2) and whether it is stored rotated in the atlas.
    private static void UVRect(tk2dSpriteDefinition def, out float u, out float v, out float u2, out float v2, out bool rotated)
    {
        u = v = 0; u2 = v2 = 1; rotated = false;
        if (def.uvs == null || def.uvs.Length < 4) return;
        u = u2 = def.uvs[0].x; v = v2 = def.uvs[0].y;
        foreach (Vector2 uv in def.uvs)
        {
            u = Mathf.Min(u, uv.x); u2 = Mathf.Max(u2, uv.x);
            v = Mathf.Min(v, uv.y); v2 = Mathf.Max(v2, uv.y);
        }
        // tk2d stores an unrotated quad's corners left-bottom, right-bottom, left-top, right-top.
        rotated = def.uvs[0].x != def.uvs[2].x;
    }

    private void Link(Attachment attachment, string path, out float u, out float v, out float u2, out float v2, out bool rotated)
    {
        tk2dSpriteCollectionData collection;
        tk2dSpriteDefinition def = Find(path, out collection);
        u = v = 0; u2 = v2 = 1; rotated = false;
        if (def == null) return;
        attachment.SpriteCollection = collection;
        attachment.SpriteName = def.name;
        attachment.MaterialId = def.materialId;
        attachment.RendererMaterial = def.materialInst != null ? def.materialInst : def.material;
        attachment.RendererObject = attachment.RendererMaterial;
        UVRect(def, out u, out v, out u2, out v2, out rotated);
    }

    public RegionAttachment NewRegionAttachment(Skin skin, string name, string path)
    {
        RegionAttachment attachment = new RegionAttachment(name);
        float u, v, u2, v2; bool rotated;
        Link(attachment, path, out u, out v, out u2, out v2, out rotated);
        attachment.SetUVs(u, v, u2, v2, rotated);
        return attachment;
    }

    public MeshAttachment NewMeshAttachment(Skin skin, string name, string path)
    {
        MeshAttachment attachment = new MeshAttachment(name);
        Link(attachment, path, out attachment.regionU, out attachment.regionV, out attachment.regionU2, out attachment.regionV2, out attachment.regionRotate);
        return attachment;
    }

    public SkinnedMeshAttachment NewSkinnedMeshAttachment(Skin skin, string name, string path)
    {
        SkinnedMeshAttachment attachment = new SkinnedMeshAttachment(name);
        Link(attachment, path, out attachment.regionU, out attachment.regionV, out attachment.regionU2, out attachment.regionV2, out attachment.regionRotate);
        return attachment;
    }

    public BoundingBoxAttachment NewBoundingBoxAttachment(Skin skin, string name)
    {
        return new BoundingBoxAttachment(name);
    }
}

public class Submesh
{
    public int[] triangles = new int[0];
    public int triangleCount;
    public int firstVertex = -1;
}
