/*
 * Holds loading-screen state in one lazily created shared instance. This covers progress values,
 * the current tip text, connection and version text, two URLs, and image and article lists
 * supplied from outside. Tips come from three collections. They either load lazily from the
 * DBC_LoadingData table once asset bundles are available, or SettingTipInfo rebuilds them from
 * ArticleInfos. SetTipStringByPriority picks a start-up tip by progress, and SetTipStringByRandom
 * picks a field-visit tip. GetRandomImageUrl returns a shuffled, filtered copy of ImageInfos.
 */
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZenteDex.GameContext
{
    public class CDLoading : Context
    {
        /// <summary>
        /// Backing field for Get; the shared instance is built on first access.
        /// </summary>
        private static CDLoading instance;
        /// <summary>
        /// Assigned from outside and null until then; while it is null, GetRandomImageUrl returns
        /// null.
        /// </summary>
        public List<LoadingImage> ImageInfos = null;
        public List<LoadingArticle> ArticleInfos = null;
        /// <summary>
        /// Maps a progress threshold to tip text; SetTipStringByPriority relies on the sorted key
        /// order.
        /// </summary>
        private SortedDictionary<int, String> m_TipStringStartAppDic = null;
        private List<String> m_TipStringVisitField = null;
        private List<String> m_TipStringOpening1 = null;
        private readonly PropertyFloat _privateCurPercentProperty = new PropertyFloat();
        private readonly PropertyFloat _privateMaxPercentProperty = new PropertyFloat();
        private readonly PropertyString _privateTipDescProperty = new PropertyString();
        private readonly PropertyString _privateNetworkConnectionTypeProperty = new PropertyString();
        private readonly PropertyString _privateVersionTextProperty = new PropertyString();
        private readonly PropertyString _privateNGWordURLProperty = new PropertyString(string.Empty);
        private readonly PropertyString _privateLuckyBoxGuideUrlProperty = new PropertyString();

        public static CDLoading Get
        {
            get
            {
                if (instance == null)
                {
                    instance = new CDLoading();
                }

                return instance;
            }
        }

        #region PropertyDefine
        public PropertyFloat CurPercentProperty
        {
            get
            {
                return _privateCurPercentProperty;
                #line hidden
            }
        }

        /// <summary>
        /// CurPercent and MaxPercent are stored exactly as given; nothing in this class ties them
        /// to SetTipStringByPriority's argument.
        /// </summary>
        public Single CurPercent
        {
            get
            {
                return CurPercentProperty.GetValue();
            }
            set
            {
                CurPercentProperty.SetValue(value);
            }

        }
        public PropertyFloat MaxPercentProperty
        {
            get
            {
                return _privateMaxPercentProperty;
                #line hidden
            }
        }

        public Single MaxPercent
        {
            get
            {
                return MaxPercentProperty.GetValue();
            }
            set
            {
                MaxPercentProperty.SetValue(value);
            }

        }
        public PropertyString TipDescProperty
        {
            get
            {
                return _privateTipDescProperty;
                #line hidden
            }
        }

        public String TipDesc
        {
            get
            {
                return TipDescProperty.GetValue();
            }
            set
            {
                TipDescProperty.SetValue(value);
            }

        }
        public PropertyString NetworkConnectionTypeProperty
        {
            get
            {
                return _privateNetworkConnectionTypeProperty;
                #line hidden
            }
        }

        public String NetworkConnectionType
        {
            get
            {
                return NetworkConnectionTypeProperty.GetValue();
            }
            set
            {
                NetworkConnectionTypeProperty.SetValue(value);
            }

        }
        public PropertyString VersionTextProperty
        {
            get
            {
                return _privateVersionTextProperty;
                #line hidden
            }
        }

        public String VersionText
        {
            get
            {
                return VersionTextProperty.GetValue();
            }
            set
            {
                VersionTextProperty.SetValue(value);
            }

        }
        public PropertyString NGWordURLProperty
        {
            get
            {
                return _privateNGWordURLProperty;
                #line hidden
            }
        }

        public String NGWordURL
        {
            get
            {
                return NGWordURLProperty.GetValue();
            }
            set
            {
                NGWordURLProperty.SetValue(value);
            }
        }

        public PropertyString LuckyBoxGuideUrlProperty
        {
            get
            {
                return _privateLuckyBoxGuideUrlProperty;
                #line hidden
            }
        }

        public String LuckyBoxGuideUrl
        {
            get
            {
                return LuckyBoxGuideUrlProperty.GetValue();
            }
            set
            {
                LuckyBoxGuideUrlProperty.SetValue(value);
            }

        }


        #endregion

        /// <summary>
        /// Loads from the table only while the field is null and the game status is past
        /// asset-bundle loading. Before that it returns null without caching anything, so a later
        /// read tries again. Once built, even an empty dictionary stays, and the table is not read
        /// again.
        /// </summary>
        public SortedDictionary<int, String> TipStringStartAppDic
        {
            get
            {
                if (m_TipStringStartAppDic == null)
                {
                    if (RsGlobalGameStatusMgr.Get.CurrentStatusIsAssetBundleAfter == true)
                    {
                        m_TipStringStartAppDic = new SortedDictionary<int, String>();
                        List<DBC_LoadingData> listLoadingData = DBC_LoadingData.GetAll();

                        if (listLoadingData != null)
                        {
                            for (int i = 0; i < listLoadingData.Count; ++i)
                            {
                                if (listLoadingData[i].LoadingType == Type_LoadingType.STARTAPP)
                                {
                                    // Rows with the same ProcessMax overwrite each other, so the
                                    // last one in table order wins.
                                    m_TipStringStartAppDic[listLoadingData[i].ProcessMax] = listLoadingData[i].Desc;
                                }
                            }
                        }
                    }
                }
                return m_TipStringStartAppDic;
            }
            set
            {
                m_TipStringStartAppDic = value;
            }
        }

        /// <summary>
        /// Same lazy rule as TipStringStartAppDic, keeping the text of VISITFILED rows in table
        /// order.
        /// </summary>
        public List<String> TipStringVisitField
        {
            get
            {
                if (m_TipStringVisitField == null)
                {
                    if (RsGlobalGameStatusMgr.Get.CurrentStatusIsAssetBundleAfter == true)
                    {
                        m_TipStringVisitField = new List<String>();
                        List<DBC_LoadingData> listLoadingData = DBC_LoadingData.GetAll();

                        if (listLoadingData != null)
                        {
                            for (int i = 0; i < listLoadingData.Count; ++i)
                            {
                                if (listLoadingData[i].LoadingType == Type_LoadingType.VISITFILED)
                                {
                                    m_TipStringVisitField.Add(listLoadingData[i].Desc);
                                }
                            }
                        }
                    }
                }
                return m_TipStringVisitField;
            }
            set
            {
                m_TipStringVisitField = value;
            }
        }

        /// <summary>
        /// Same lazy rule, for OPENING1 rows.
        /// </summary>
        public List<String> TipStringOpening1
        {
            get
            {
                if (m_TipStringOpening1 == null)
                {
                    if (RsGlobalGameStatusMgr.Get.CurrentStatusIsAssetBundleAfter == true)
                    {
                        m_TipStringOpening1 = new List<String>();
                        List<DBC_LoadingData> listLoadingData = DBC_LoadingData.GetAll();

                        if (listLoadingData != null)
                        {
                            for (int i = 0; i < listLoadingData.Count; ++i)
                            {
                                if (listLoadingData[i].LoadingType == Type_LoadingType.OPENING1)
                                {
                                    m_TipStringOpening1.Add(listLoadingData[i].Desc);
                                }
                            }
                        }
                    }
                }
                return m_TipStringOpening1;
            }
            set
            {
                m_TipStringOpening1 = value;
            }
        }

        /// <summary>
        /// Replaces all three tip collections with server articles when ArticleInfos has entries; a
        /// null or empty list leaves the current collections untouched. Because it assigns new
        /// non-null collections, the lazy getters will not fall back to the table afterwards, even
        /// if no article matched a type.
        /// </summary>
        public void SettingTipInfo()
        {
            if (ArticleInfos != null && ArticleInfos.Count > 0)
            {
                List<LoadingArticle> Article_Opening1 = new List<LoadingArticle>();
                m_TipStringStartAppDic = new SortedDictionary<int, String>();
                m_TipStringVisitField = new List<String>();
                m_TipStringOpening1 = new List<String>();

                for (int i = 0; i < ArticleInfos.Count; ++i)
                {
                    // Hidden articles are skipped, and loadingType values other than 0, 1 and 2
                    // are ignored.
                    if (ArticleInfos[i].isShow)
                    {
                        switch (ArticleInfos[i].loadingType)
                        {
                            case 0: // StartApp
                                // Keyed by progress, so a duplicate progress value keeps the later
                                // article.
                                m_TipStringStartAppDic[ArticleInfos[i].progress] = ArticleInfos[i].article;
                                break;
                            case 1: // VisitField
                                m_TipStringVisitField.Add(ArticleInfos[i].article);
                                break;
                            case 2: // Opening1
                                // Opening articles are collected first so they can be ordered by
                                // id before their text is added.
                                Article_Opening1.Add(ArticleInfos[i]);
                                break;
                        }
                    }
                }

                if (Article_Opening1 != null && Article_Opening1.Count > 0)
                {
                    // Sorts by ascending id, so ids 5, 2 and 9 give the text order 2, 5, 9.
                    Article_Opening1.Sort(delegate (LoadingArticle lhs, LoadingArticle rhs) { return lhs.id.CompareTo(rhs.id); });

                    for (int i = 0; i < Article_Opening1.Count; ++i)
                    {
                        m_TipStringOpening1.Add(Article_Opening1[i].article);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the getter, which can trigger the lazy table load. With no tips available, TipDesc
        /// keeps its old text. The random bounds passed are 0 and Count.
        /// </summary>
        public void SetTipStringByRandom()
        {
            // Random Number Setting
            if (TipStringVisitField != null && TipStringVisitField.Count > 0)
            {
                TipDesc = TipStringVisitField[RsNetRandom.CreateRandomNumber(0, TipStringVisitField.Count)];
            }
        }

        /// <summary>
        /// Walks the keys in ascending order and takes the first one above percentage*100, so
        /// percentage is a fraction from 0 to 1. With keys 30, 70 and 100, a percentage of 0.5
        /// gives 50 and picks the tip at 70. A percentage of 1.0 matches no key, and TipDesc keeps
        /// its previous text.
        /// </summary>
        public void SetTipStringByPriority(float percentage)
        {
            if (TipStringStartAppDic != null && TipStringStartAppDic.Count > 0)
            {
                IDictionaryEnumerator enumerator = TipStringStartAppDic.GetEnumerator();

                while (enumerator.MoveNext())
                {
                    int dicKey = (int)enumerator.Key;

                    if (percentage * 100 < dicKey)
                    {
                        // The key and value come from the non-generic enumerator, which is why
                        // both need casts.
                        TipDesc = (string)enumerator.Value;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null only when ImageInfos is null. STARTAPP keeps shown images flagged isApp,
        /// VISITFILED keeps shown images flagged isResource, and any other type produces an empty
        /// array.
        /// </summary>
        public LoadingImage[] GetRandomImageUrl(Type_LoadingType loadingType)
        {
            if (ImageInfos != null)
            {
                List<LoadingImage> temp_ImageInfos = new List<LoadingImage>();
                switch (loadingType)
                {
                    case Type_LoadingType.STARTAPP:
                        for (int i = 0; i < ImageInfos.Count; ++i)
                        {
                            // isShow must also be true in both branches, so hidden images never
                            // appear.
                            if (ImageInfos[i].isShow && ImageInfos[i].isApp == true)
                            {
                                temp_ImageInfos.Add(ImageInfos[i]);
                            }
                        }
                        break;

                    case Type_LoadingType.VISITFILED:
                        for (int i = 0; i < ImageInfos.Count; ++i)
                        {
                            if (ImageInfos[i].isShow && ImageInfos[i].isResource == true)
                            {
                                temp_ImageInfos.Add(ImageInfos[i]);
                            }
                        }
                        break;
                }

                if (temp_ImageInfos != null)
                {
                    LoadingImage[] tempArray = temp_ImageInfos.ToArray();

                    // Shuffles by swapping Length random pairs; for example, three images get
                    // three swaps. Arrays of 0 or 1 element are returned as they are.
                    if (tempArray.Length > 1)
                    {
                        for (int i = 0; i < tempArray.Length; ++i)
                        {
                            int indexA = RsNetRandom.CreateRandomNumber(0, tempArray.Length);
                            int indexB = RsNetRandom.CreateRandomNumber(0, tempArray.Length);
                            LoadingImage tempLoading = tempArray[indexA];
                            tempArray[indexA] = tempArray[indexB];
                            tempArray[indexB] = tempLoading;
                        }
                    }

                    // A fresh array is returned on each call, so reordering it does not touch
                    // ImageInfos.
                    return tempArray;
                }
            }

            return null;

        }

        /// <summary>
        /// Formats five dot-separated fields: build version, revision number, patch version, total
        /// device memory and scripting backend. It writes through Get, so the shared instance's
        /// VersionText changes whichever instance the method is called on.
        /// </summary>
        public void UpdateVersoinText()
        {
            Get.VersionText = String.Format("Version : {0}.{1}.{2}.{3}.{4}", RsBuildVersion.BuildVersion, RsBuildVersion.RevisionNumber, RsPatcher.PatchVersionNum, RsGlobalGameStatusMgr.Get.deviceMemTotal, RsBuildVersion.BuildScriptingBackend);
        }
    }
}
