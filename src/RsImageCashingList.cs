/*
 * XML-serializable record of the on-disk image cache. It holds a list of entries, each linking an
 * image URL to a saved file name and a last-use time; the loaded texture is kept in memory only.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

[Serializable]
[XmlInclude(typeof(RsImageCashingFileInfo))]
public class RsImageCashingList
{
    [XmlElement()]
    public List<RsImageCashingFileInfo> CashingFileInfo = new List<RsImageCashingFileInfo>();
}

public class RsImageCashingFileInfo
{
    [XmlElement()]
    public string ImageUrl;
    [XmlElement()]
    public string FilePath;
    [XmlElement()]
    public DateTime LastUseTime;

    /// <summary>
    /// Excluded from XML, so only the URL, file name and time are persisted.
    /// </summary>
    [XmlIgnore()]
    protected Texture2D mTexture;
    [XmlIgnore()]
    public Texture2D Tex
    {
        get
        {
            return mTexture;
        }
        set
        {
            if (mTexture == null)
            {
                mTexture = value;
            }

            mTexture = value;
        }
    }
}
