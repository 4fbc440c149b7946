/*
 * Plain data holders: a list of content entries, each pairing an ID with a content type.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContentInfo
{
    public int ID;
    public Ref_OpenContentType Type;
}

public class GameFeed_OpenContent
{
    public List<ContentInfo> ContentInfoList;
}
