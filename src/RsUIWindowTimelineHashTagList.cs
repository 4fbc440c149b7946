/*
 * Lists recommended hashtags. Waking the window destroys whatever children sit under AttachNode,
 * and each show requests the tags from the server. SetTagList then reuses a pool of item objects,
 * growing it as needed, hides every item and shows one per tag.
 */
using UnityEngine;
using System.Collections.Generic;

public class RsUIWindowTimelineHashTagList : RsUIWindow 
{
	public GameObject hashtagListItem;
	public Transform AttachNode;
	List<RsUIListViewHashtag> TagItemList = new List<RsUIListViewHashtag>();

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		// Children are gathered first and destroyed afterwards, so destroying does not shift the
		// indices of the loop that walks them.
		var ClearItems = new List<Transform>();
		for (int i = 0; i < AttachNode.childCount; i++)
		{
			Transform t = AttachNode.GetChild(i);
			if (t == null)
				continue;
			ClearItems.Add(t);
		}
		for (int i = 0; i < ClearItems.Count; i++)
		{
			Transform t = ClearItems[i];
			DestroyImmediate(t.gameObject);
		}
	}
	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		RsTask.Get.Request(RsRequest._Timeline_GetRecommendHashTagsReq());
	}
	//해쉬태그 리스트 노출하기
	public void SetTagList(List<string> tags)
	{
		// The pool only grows: with 3 items and 5 tags, 2 are created; with 5 items and 2 tags,
		// none are, and the 3 extras stay hidden.
		int addCount = tags.Count - TagItemList.Count;
		for (int i = 0; i < addCount; i++)
		{
			GameObject goItem = RsUtil.PrefabToGameObject(hashtagListItem, true, "RsUIWindowTimelineHashTagList.SetTagList");
			goItem.SetActive(true);
			RsUIListViewHashtag tagItem = null;
			tagItem = goItem.GetComponent<RsUIListViewHashtag>();

			tagItem.transform.parent = AttachNode;
			tagItem.transform.localPosition = Vector3.zero;
			tagItem.transform.localRotation = Quaternion.identity;
			tagItem.transform.localScale = Vector3.one;

			TagItemList.Add(tagItem);
		}

		for (int i = 0; i < TagItemList.Count; i++)
		{
			RsUIListViewHashtag TagItem = TagItemList[i];
			TagItem.gameObject.SetActive(false);
		}

		for (int i = 0; i < tags.Count; i++)
		{
			string tagStr = tags[i];
			// Adds a leading '#' when missing: "cat" becomes "#cat" and "#cat" stays as is.
			if (tagStr[0] != '#')
				tagStr = string.Format("#{0}", tagStr);

			TagItemList[i].laTag.text = tagStr;
			TagItemList[i].gameObject.SetActive(true);
		}
		EventExecuteUpdateInfo();
	}
}
