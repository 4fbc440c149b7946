/*
 * Holds one attachment's sprite source, dyeing category and per-layer UV data, plus static helpers
 * that parse layer and skin names. The Set methods build per-layer data in the non-serialized
 * dictionaries, keyed by layer index, and DicToArray copies it into the serialized arrays. The
 * Clear methods empty only the dictionaries, so the arrays keep their old contents until
 * DicToArray runs again. The clone methods copy the arrays, not the dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace LansaNex {
    //アタッチメント定義
    [Serializable]
    public class Attachment {
        /// <summary>
        /// Max is not a dyeing category; it gives MaxDyeingType its count of 8 and is the unset
        /// value of layerDyeingType.
        /// </summary>
        public enum eDyeingType {
            Eye,            //eye
            Hair,           //hair
            Body,           //body
            CA,             //アクセサリーA
            CB,             //アクセサリーB
            Zacca,          //背後かざり
            Zaccb,          //椅子背後かざり
            Hacc,           //髪かざり

            Max,
        }
        /// <summary>
        /// Max likewise gives the count of six layer kinds and is what IsLayerKindNameEndsWidth
        /// returns when no suffix matches.
        /// </summary>
        public enum eLayerKind {
            Base,
            Layer1,
            Layer2,
            Layer3,
            Layer4,
            Layer5,

            Max,
        }

        public const int MaxDyeingType = (int)eDyeingType.Max;
        public const int MaxLayerKind = (int)eLayerKind.Max;

        //頂点インデックスの定義は unity 座標系を基準 {左下、左上、右上、右下}
        public const int X1 = 0;	//x1
        public const int Y1 = 1;	//y1
        public const int X2 = 2;	//x2
        public const int Y2 = 3;	//y2
        public const int X3 = 4;	//x3
        public const int Y3 = 5;	//y3
        public const int X4 = 6;	//x4
        public const int Y4 = 7;	//y4

        public string Path;
        public string Name;
        public string ItemName;
        public tk2dSpriteCollectionData SpriteCollection;
        public string SpriteName;
        public int MaterialId = -1;
        public eDyeingType layerDyeingType = eDyeingType.Max;
        //以下シリアライズしない(configシート)
        [NonSerialized] public Dictionary<int, RsCharLayerRenderData> layerRenderInfoDic = new Dictionary<int, RsCharLayerRenderData>();
        [NonSerialized] public Dictionary<int, RsCharLayerSpriteData> layerRegionDic = new Dictionary<int, RsCharLayerSpriteData>();
        public RsCharLayerRenderData[] layerRenderInfos = new RsCharLayerRenderData[] { };
        public RsCharLayerSpriteData[] layerRegions = new RsCharLayerSpriteData[] { };

        public Attachment(string name) {
            if (name == null) throw new ArgumentNullException("name cannot be null.");
            Name = name;
        }

        public UnityEngine.Object RendererObject { get; set; }
        public Material RendererMaterial { get; set; }

        /// <summary>
        /// 勢い任せ、参照しているマテリアルのプロパティに変更を加えると、プロファイラがリークしていると出力する。
        /// </summary>
        public Material CurrentMaterial { get; set; }

        /// <summary>
        /// Returns the first kind, checked in declaration order, whose lowercased name follows an
        /// underscore at the end of name, e.g. "hair_layer2" gives Layer2 and "hair" gives Max.
        /// Because the enum names are lowercased, with useLower false only a lowercase suffix can
        /// match, and a "_max" suffix gives the same Max as no match.
        /// </summary>
        public static eLayerKind IsLayerKindNameEndsWidth(string name, bool useLower=true) {
            var ret = System.Enum.GetNames(typeof(eLayerKind));
            var eKinds=System.Enum.GetValues(typeof(eLayerKind)) as eLayerKind[];            
            string targetName=name;
            if (useLower) targetName = name.ToLower();
            for (int i = 0; i < ret.Length; ++i) {
                if (targetName.EndsWith(string.Format("_{0}", ret[i].ToLower()))) {
                    return (eKinds[i]);
                }
            }
            return (eLayerKind.Max);
        }

        /// <summary>
        /// Removes as many trailing characters as the matched kind name has, e.g. 6 for Layer3;
        /// without a match the name comes back unchanged.
        /// </summary>
        public static string RenameWithoutLayerKindName(string name,bool useLower=true) {
            var idx = IsLayerKindNameEndsWidth(name, useLower);
            if (idx != eLayerKind.Max) {
                int cutSize = idx.ToString().Length;
                return name.Remove(name.Length - cutSize, cutSize);
            }
            return name;
        }

        /// <summary>
        /// Returns the text before the first separator, lowercased when useLower is set, e.g.
        /// "Body_Red" with '_' gives "body"; a name without the separator comes back whole.
        /// </summary>
        public static string GetSkinName(string name, char seperator, bool useLower=true) {
            string[] names=null;
            if (useLower) {
                names = name.ToLower().Split(seperator);
            } else {
                names = name.Split(seperator);
            }

            if (names.Length > 0) {
                return names[0];
            }
            return name;
        }

        //追加情報
        //configシートのような情報を追加する
        //単一より複数で扱うような使い方がにている

        /// <summary>
        /// layerRenderInfoをクリアする
        /// </summary>
        public void ClearLayerUVs() {
            layerRenderInfoDic.Clear();
        }
        /// <summary>
        /// configから取得して設定するようの場合
        /// </summary>
        public void SetLayerUVs(int layer, float u, float v, float u2, float v2, bool rotate) {
            // Stores four corners in the order of the X1..Y4 constants: bottom-left, top-left,
            // top-right, bottom-right. Unrotated, u,v is the top-left and u2,v2 the bottom-right,
            // so u=0, v=0, u2=0.5, v2=0.25 gives {0,0.25, 0,0, 0.5,0, 0.5,0.25}.
            var info = new RsCharLayerRenderData();
            info.layerIndex = layer;
            info.uvs = new float[8];
            // Rotated, each corner takes the coordinate of the corner before it in the unrotated
            // layout: bottom-left gets the bottom-right u2,v2, top-left the bottom-left u,v2, and
            // so on.
            if (rotate) {
                info.uvs[0] = u2; //x1 
                info.uvs[1] = v2; //y1
                info.uvs[2] = u;
                info.uvs[3] = v2;
                info.uvs[4] = u;
                info.uvs[5] = v; 
                info.uvs[6] = u2; 
                info.uvs[7] = v;
            } else {
                info.uvs[0] = u;   //x1 左下基準
                info.uvs[1] = v2;   //y1
                info.uvs[2] = u;   //x2 左上 
                info.uvs[3] = v;    //y2
                info.uvs[4] = u2;   //x3 右上
                info.uvs[5] = v;    //y3
                info.uvs[6] = u2;  //x4 右下 
                info.uvs[7] = v2;   //y4
            }
            // Assigning through the indexer replaces an earlier entry for the same layer instead
            // of throwing.
            layerRenderInfoDic[layer] = info;
        }

        /// <summary>
        /// layerRegionをクリアする、rotate用の定義
        /// </summary>
        public void ClearLayerRegionUVs() {
            layerRegionDic.Clear();
        }
        /// <summary>
        /// configから取得して設定するようの場合
        /// </summary>
        public void SetLayerRegionUVs(int layer, float u, float v, float u2, float v2, bool rotate) {
            // Unlike SetLayerUVs, this keeps the rectangle and rotate flag as given and computes
            // no corners.
            var info = new RsCharLayerSpriteData();
            info.layerIndex = layer;
            info.RegionU = u;
            info.RegionV = v;
            info.RegionU2 = u2;
            info.RegionV2 = v2;
            info.RegionRotate = rotate;
            layerRegionDic[layer] = info;
        }

        /// <summary>
        /// Must run after the Set or Clear calls for their changes to reach the serialized arrays.
        /// An empty or null dictionary yields an empty array, never null. Array order follows
        /// dictionary enumeration, and each entry keeps its own layerIndex.
        /// </summary>
        public void DicToArray() {
            if (layerRenderInfoDic != null && layerRenderInfoDic.Count > 0) {
                layerRenderInfos = layerRenderInfoDic.Values.ToArray();
            }else {
                layerRenderInfos = new RsCharLayerRenderData[] { };
            }
            if (layerRegionDic != null && layerRegionDic.Count > 0) {
                layerRegions = layerRegionDic.Values.ToArray();
            }else {
                layerRegions = new RsCharLayerSpriteData[] { };
            }
        }

        //コピー
        public RsCharLayerRenderData[] MakeCloneLayerRenderInfo() {
            // A null array gives null and null entries stay null; every other entry is replaced by
            // its own MakeClone result.
            if (layerRenderInfos == null) return null;
            var copy = new RsCharLayerRenderData[layerRenderInfos.Length];
            for (int i = 0; i < copy.Length; ++i) {
                if (layerRenderInfos[i] != null) {
                    copy[i] = layerRenderInfos[i].MakeClone();
                }
            }
            return copy;
        }

        public RsCharLayerSpriteData[] MakeCloneLayerSpriteInfo() {
            if (layerRegions == null) return null;
            var copy = new RsCharLayerSpriteData[layerRegions.Length];
            for (int i = 0; i < copy.Length; ++i) {
                if (layerRegions[i] != null) {
                    copy[i] = layerRegions[i].MakeClone();
                }
            }
            return copy;
        }

        public override string ToString() {
            return Name;
        }
    }
}
