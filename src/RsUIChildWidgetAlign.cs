using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 자식 위젯 정렬 - 켜져 있는 자식들을 크기대로 한 줄(또는 여러 줄)로 늘어놓고,
/// 묶음 전체를 align(피벗) 기준으로 이 오브젝트 위치에 맞춘다.
/// </summary>
public class RsUIChildWidgetAlign : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;

	/// <summary>
	/// 묶음의 기준점
	/// </summary>
	public UIWidget.Pivot align = UIWidget.Pivot.Center;

	/// <summary>
	/// 칸 크기, 0 이면 자식 위젯 크기를 쓴다
	/// </summary>
	public float cellWidth = 0f;
	public float cellHeight = 0f;

	/// <summary>
	/// 한 줄 최대 개수, 0 이면 한 줄
	/// </summary>
	public int maxPerLine = 0;

	public bool realignOnEnable = true;

	void OnEnable()
	{
		if (realignOnEnable)
			ReAlign();
	}

	private class Entry
	{
		public Transform trans;
		public Vector2 min;   // 자식 위젯 박스 (자식 로컬)
		public Vector2 size;
	}

	/// <summary>
	/// 자식들을 다시 정렬한다
	/// </summary>
	public void ReAlign()
	{
		List<Entry> entries = new List<Entry>();
		Transform trans = transform;
		for (int i = 0; i < trans.childCount; ++i)
		{
			Transform child = trans.GetChild(i);
			if (child == null || !child.gameObject.activeSelf)
				continue;

			Entry e = new Entry();
			e.trans = child;
			UIWidget w = child.GetComponent<UIWidget>();
			if (w != null)
			{
				Vector3[] c = w.localCorners;
				e.min = new Vector2(c[0].x, c[0].y);
				e.size = new Vector2(c[2].x - c[0].x, c[2].y - c[0].y);
			}
			if (cellWidth > 0f) e.size.x = cellWidth;
			if (cellHeight > 0f) e.size.y = cellHeight;
			entries.Add(e);
		}
		if (entries.Count == 0)
			return;

		bool horizontal = arrangement == Arrangement.Horizontal;
		int perLine = maxPerLine > 0 ? maxPerLine : entries.Count;

		// 줄 단위로 자리 계산 (왼쪽 위 기준, y 는 아래로 음수)
		Vector2[] pos = new Vector2[entries.Count];
		float lineMain = 0f, lineCross = 0f, crossOffset = 0f;
		float totalW = 0f, totalH = 0f;
		for (int i = 0; i < entries.Count; ++i)
		{
			if (i > 0 && i % perLine == 0)
			{
				crossOffset += lineCross;
				lineMain = 0f;
				lineCross = 0f;
			}
			Vector2 size = entries[i].size;
			if (horizontal)
			{
				pos[i] = new Vector2(lineMain, -crossOffset);
				lineMain += size.x;
				lineCross = Mathf.Max(lineCross, size.y);
				totalW = Mathf.Max(totalW, lineMain);
				totalH = crossOffset + lineCross;
			}
			else
			{
				pos[i] = new Vector2(crossOffset, -lineMain);
				lineMain += size.y;
				lineCross = Mathf.Max(lineCross, size.x);
				totalH = Mathf.Max(totalH, lineMain);
				totalW = crossOffset + lineCross;
			}
		}

		Vector2 pivot = NGUIMath.GetPivotOffset(align);
		float originX = -totalW * pivot.x;
		float originY = totalH * (1f - pivot.y);

		for (int i = 0; i < entries.Count; ++i)
		{
			Entry e = entries[i];
			// 자식 박스의 왼쪽 위가 자리에 오도록
			float left = originX + pos[i].x;
			float top = originY + pos[i].y;
			float x = left - e.min.x;
			float y = top - (e.min.y + e.size.y);
			Vector3 lp = e.trans.localPosition;
			e.trans.localPosition = new Vector3(Mathf.Round(x), Mathf.Round(y), lp.z);
		}
	}
}
