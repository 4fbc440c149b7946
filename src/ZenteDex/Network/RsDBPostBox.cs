/*
 * Keeps a player's posts in one dictionary keyed by each post's unique key. The item overloads of
 * AddPost ask RsKeyGenerator for a key seeded with the item ID and a fixed tag, insert a new post
 * under it, then write that key back into the post so that the dictionary key and Post_UniqueKey
 * match. Clone replaces the dictionary with a copy made by RsNetFunction.DeepCopyDictionary.
 */
using System;
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
	[Version(1)]
	public class RsDBPostBox : RsDBVersion, ICloneable
	{
		public Dictionary<long, RsDBPost>               PostDict = new Dictionary<long, RsDBPost>();
		public object Clone()
		{
			RsDBPostBox _RsDBPostBox = (RsDBPostBox)base.MemberwiseClone();
			_RsDBPostBox.PostDict            = RsNetFunction.DeepCopyDictionary <long, RsDBPost>(this.PostDict, null);
			return _RsDBPostBox;
		}

		public void AddPost() { }
		public void ReceicePost() { }
		public void RemovePost() { }

        public void AddPost(Ref_MailBox RefMailBox, RsDBUniqItem Uniqitem)
        {
            long _key = RsKeyGenerator.Instance.NewKey(Uniqitem.Item_ID.ToString(), "postAdd");
            PostDict.Add(_key, new RsDBPost(RefMailBox, Uniqitem));
            // The post constructors leave the key at 0, so it is set after insertion;
            // Dictionary.Add throws before this line if the generated key is already present.
            PostDict[_key].Post_UniqueKey = _key;
        }
		public void AddPost(Ref_MailBox RefMailBox, RsDBItem Stackitem, int nCount)
        {
			long _key = RsKeyGenerator.Instance.NewKey(Stackitem.Item_ID.ToString(), "postAdd");

			PostDict.Add(_key, new RsDBPost (RefMailBox, Stackitem, nCount));
			PostDict[_key].Post_UniqueKey = _key;
        }
		public void AddPost(long Post_UniqueKey, RsDBPost post)
        {
            // The caller's key is used as given and is not written into the post.
            PostDict.Add(Post_UniqueKey, post);
        }
	}
	
}
