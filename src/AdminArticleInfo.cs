/*
 * Holds article id and registration-time pairs; XmlSerializer writes the list as repeated elements
 * without a wrapping element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlInclude(typeof(AdminArticleInfo))]
public class AdminArticleReadInfo
{
    [XmlElement]
    public List<AdminArticleInfo> Admininfolist = new List<AdminArticleInfo>();
}

public class AdminArticleInfo
{
    public string articleid;
    public long regTime;
}
