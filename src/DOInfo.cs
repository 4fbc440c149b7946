/*
 * Counts, per numbered pass, how many instances of each component type and each object type were
 * seen, and collects descriptions of textures and text assets. During a pass, callers feed
 * IncreaseComponent, IncreaseObject, AddTexture and AddTextAsset. Sorting then orders every list,
 * fills each entry's OutputString display line and advances InputIndex, so the next pass counts
 * into a new slot. Component and object entries keep one count per pass, so their lines show a
 * type's history across passes. The texture and text asset lists keep growing across passes.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

public class DOInfo
{
    /// <summary>
    /// Zero-based number of the pass being counted. It indexes countArray slots, and Sorting raises
    /// it by one after formatting.
    /// </summary>
    [XmlElement()]
    public int InputIndex;

    [XmlElement()]
    public List<DOData> ComponentList = new List<DOData>();

    [XmlElement()]
    public List<DOData> ObjectList = new List<DOData>();
    
    [XmlElement()]
    public List<DOTex> TexList = new List<DOTex>();

    [XmlElement()]
    public List<DOTextAsset> TextAssetList = new List<DOTextAsset>();

    /// <summary>
    /// Entries are matched by Type.Name, so two types with the same short name in different
    /// namespaces share one entry. Before the increment, the array is grown to InputIndex + 1 with
    /// zeros in the new slots. For example, a type first seen in pass 2 starts from the default
    /// one-slot array [0] and ends as [0, 0, 1].
    /// </summary>
    public void IncreaseComponent(Type compType)
    {
        DOData data = ComponentList.Find(d => d.objTypeName == compType.Name);
        if (data == null)
        {
            data = new DOData();
            data.objTypeName = compType.Name;
            data.objType = compType;
            ComponentList.Add(data);
        }

        if (data.countArray == null)
        {
            data.countArray = new int[InputIndex + 1];
        }
        else if (data.countArray.Length < (InputIndex + 1))
        {
            Array.Resize<int>(ref data.countArray, InputIndex + 1);
        }

        data.countArray[InputIndex]++;
    }

    /// <summary>
    /// Follows the same counting rules as IncreaseComponent, but writes into ObjectList so the two
    /// tallies stay separate.
    /// </summary>
    public void IncreaseObject(Type compType)
    {
        DOData data = ObjectList.Find(d => d.objTypeName == compType.Name);
        if (data == null)
        {
            data = new DOData();
            data.objTypeName = compType.Name;
            data.objType = compType;
            ObjectList.Add(data);
        }

        if (data.countArray == null)
        {
            data.countArray = new int[InputIndex + 1];
        }
        else if (data.countArray.Length < (InputIndex + 1))
        {
            Array.Resize<int>(ref data.countArray, InputIndex + 1);
        }

        data.countArray[InputIndex]++;
    }

    /// <summary>
    /// A null texture still gets an entry, named "null" with zero width and height and no type or
    /// format, so its area of 0 sorts it among the smallest.
    /// </summary>
    public void AddTexture(Texture tex)
    {
        DOTex dotex = new DOTex();
        if (tex != null)
        {
            dotex.texName = tex.name;
            dotex.width = tex.width;
            dotex.height = tex.height;
            dotex.texType = tex.GetType();
            // The format is recorded only for Texture2D; any other texture type gets an empty
            // string.
            if (tex is Texture2D)
            {
                dotex.format = ((Texture2D)tex).format.ToString();
            }
            else
            {
                dotex.format = string.Empty;
            }
        }
        else
        {
            dotex.texName = "null";
        }
        TexList.Add(dotex);
    }

    public void AddTextAsset(TextAsset asset)
    {
        DOTextAsset doAsset = new DOTextAsset();
        doAsset.assetName = asset.name;
        // Size is the asset's byte length, or 0 when bytes is null.
        doAsset.size = asset.bytes != null ? asset.bytes.Length : 0;
        TextAssetList.Add(doAsset);
    }

    /// <summary>
    /// Call this once at the end of each pass. It sorts by the counts at the current InputIndex and
    /// only then increments it, so any count added after this call belongs to the next pass.
    /// </summary>
    public void Sorting()
    {
        ComponentList.Sort(delegate(DOData lhs, DOData rhs)
        {
            // An entry whose array is shorter than InputIndex + 1 was not seen this pass and
            // counts as 0. Negating CompareTo gives descending order: with i = 5 and j = 3,
            // CompareTo is positive, the negation is negative, and lhs comes first.
            int i = lhs.countArray.Length > InputIndex ? lhs.countArray[InputIndex] : 0;
            int j = rhs.countArray.Length > InputIndex ? rhs.countArray[InputIndex] : 0;
            return -i.CompareTo(j);
        });

        ObjectList.Sort(delegate(DOData lhs, DOData rhs)
        {
            int i = lhs.countArray.Length > InputIndex ? lhs.countArray[InputIndex] : 0;
            int j = rhs.countArray.Length > InputIndex ? rhs.countArray[InputIndex] : 0;
            return -i.CompareTo(j);
        });

        TexList.Sort(delegate(DOTex lhs, DOTex rhs)
        {
            // Largest pixel area comes first and ties fall back to ascending name. For example,
            // 512x512 (262144) precedes 1024x128 (131072).
            int i = lhs.width * lhs.height;
            int j = rhs.width * rhs.height;
            if (i != j)
            {
                return -i.CompareTo(j);
            }

            return lhs.texName.CompareTo(rhs.texName);
        });

        TextAssetList.Sort(delegate(DOTextAsset lhs, DOTextAsset rhs)
        {
            // Larger assets come first; equal sizes are ordered by name.
            if (lhs.size != rhs.size)
            {
                return -lhs.size.CompareTo(rhs.size);
            }

            return lhs.assetName.CompareTo(rhs.assetName);
        });

        // One builder is reused for every line and is emptied with Remove before each use.
        StringBuilder sb = new StringBuilder();
        int index = 0;
        foreach (DOData data in ComponentList)
        {
            if (data == null)
            {
                continue;
            }

            sb.Remove(0, sb.Length);
            // Builds lines such as "0 : Camera [ 3->5->2 ]". The leading number is the position
            // after sorting, and the counts run from pass 0 to the latest pass. A null entry is
            // skipped without using up a position.
            sb.Append(string.Format("{0} : {1} [ ", index, data.objTypeName));

            for (int i = 0; i < data.countArray.Length; i++)
            {
                if (i != 0)
                {
                    sb.Append("->");
                }
                sb.Append(data.countArray[i].ToString());
            }

            sb.Append(" ]");
            index++;

            data.OutputString = sb.ToString();
        }

        index = 0;
        foreach (DOData data in ObjectList)
        {
            if (data == null)
            {
                continue;
            }

            sb.Remove(0, sb.Length);
            sb.Append(string.Format("{0} : {1} [ ", index, data.objTypeName));

            for (int i = 0; i < data.countArray.Length; i++)
            {
                if (i != 0)
                {
                    sb.Append("->");
                }
                sb.Append(data.countArray[i].ToString());
            }

            sb.Append(" ]");
            index++;

            data.OutputString = sb.ToString();
        }

        index = 0;
        foreach (DOTex tex in TexList)
        {
            if (tex == null)
            {
                continue;
            }

            // Gives lines such as "0 tex [ 256 x 128, UnityEngine.Texture2D, RGBA32 ]". The type
            // is printed by its full name.
            tex.OutputString = string.Format("{0} {1} [ {2} x {3}, {4}, {5} ]", index, tex.texName, tex.width, tex.height, tex.texType, tex.format);
            index++;
        }

        index = 0;
        foreach (DOTextAsset asset in TextAssetList)
        {
            if (asset == null)
            {
                continue;
            }

            asset.OutputString = string.Format("{0} {1} [ {2} bytes ]", index, asset.assetName, asset.size);
            index++;
        }

        // Incrementing here is what starts the next pass, and it also means the next Sorting ranks
        // by the new slot.
        InputIndex++;
    }
}

public class DOData
{
    public Type objType;

    [XmlElement()]
    public string objTypeName;

    /// <summary>
    /// Display line filled by Sorting.
    /// </summary>
    [NonSerialized]
    public string OutputString;

    /// <summary>
    /// Holds one count per pass, indexed by pass number. It starts as a single zero slot and is
    /// grown by IncreaseComponent or IncreaseObject.
    /// </summary>
    [XmlElement()]
    public int[] countArray = new int[1];

    [XmlElement()]
    public List<string> nameList = new List<string>();
}

public class DOTex
{
    [XmlElement()]
    public string texName;

    [XmlElement()]
    public int width;

    [XmlElement()]
    public int height;

    /// <summary>
    /// Runtime type taken from the texture object itself, so subclasses keep their own type here.
    /// </summary>
    public Type texType;

    /// <summary>
    /// Holds the Texture2D format member name, or an empty string for other textures.
    /// </summary>
    [XmlElement]
    public string format;

    [NonSerialized]
    public string OutputString;
}

public class DOTextAsset
{
    [XmlElement()]
    public string assetName;

    [XmlElement()]
    public int size;

    /// <summary>
    /// Holds the line Sorting writes, formatted as position, name and byte count.
    /// </summary>
    [NonSerialized]
    public string OutputString;
}
