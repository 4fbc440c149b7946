/*
 * Shows a popup of hashtag labels backed by a reusable pool of list items. On awake every child
 * under the attach node is destroyed, so the pool starts empty. SetTagList tops the pool up to the
 * tag count, hides every pooled item, then writes each tag into the item at the same index and
 * shows it. Surplus items stay hidden, and the window is shown and its update event raised last.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.Network;
using ZenteDex.GameContext;

/// <summary>
/// 타임라인 검색 결과 해시태그 팝업
/// </summary>
public class RsUIWindowTimelinePopupHashTag : RsUIWindow
{
    public GameObject hashtagListItem = null;

    public UIScrollBar ScrollBar = null;

    public Transform AttachNode = null;
    public RsUILayoutScrollView HashTagScrollView = null;

    List<RsUILayoutItem> LayoutItemList = new List<RsUILayoutItem>();
    List<RsUIListViewHashtag> TagItemList = new List<RsUIListViewHashtag>();

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        // attach 안의 것 지워준다.
        List<Transform> destroyNodeList = new List<Transform>();

        // Children are collected first and destroyed in a second loop, because DestroyImmediate
        // detaches a child at once and would shift the indices this loop walks.
        for (int i = 0; i < AttachNode.childCount; ++i)
        {
            Transform child = AttachNode.GetChild(i);

            if (child == null) continue;

            destroyNodeList.Add(child);
        }

        for (int i = 0; i < destroyNodeList.Count; ++i)
        {
            var child = destroyNodeList[i];
            GameObject.DestroyImmediate(child.gameObject);
        }
    }

    public void SetTagList(List<string> tags)
    {
        // 리스트의 차이 만큼 추가
        int remainItemCount = tags.Count - TagItemList.Count;

        // Only the shortfall is instantiated, so the pool grows but never shrinks; 5 tags with 3
        // pooled items creates 2, while 2 tags with 3 pooled creates none.
        for (int i = 0; i < remainItemCount; ++i)
        {
            GameObject Item = RsUtil.PrefabToGameObject(hashtagListItem, true, "RsUIWindowTimelinePopupHashTag.SetTagList");
            Item.SetActive(true);

            RsUIListViewHashtag tag = null;
            tag = Item.GetComponent<RsUIListViewHashtag>();

            tag.transform.parent = AttachNode;
            tag.transform.localPosition = Vector3.zero;
            tag.transform.localRotation = Quaternion.identity;
            tag.transform.localScale = Vector3.one;

            TagItemList.Add(tag);

        }

        // 리스트의 해당 데이터를 넣어준다.

        // 전부 끈다.
        for (int i = 0; i < TagItemList.Count; ++i)
        {
            RsUIListViewHashtag item = TagItemList[i];
            item.gameObject.SetActive(false);

        }

        // 해당 태그 카운트 만큼 켠다.
        for (int i = 0; i < tags.Count; ++i)
        {
            // After the growth loop the pool holds at least tags.Count items, so this index is
            // always in range.
            TagItemList[i].laTag.text = tags[i];
            TagItemList[i].gameObject.SetActive(true);

        }

        ShowWindow();

        EventExecuteUpdateInfo();
    }
}
