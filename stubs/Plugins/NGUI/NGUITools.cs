// Stand-in for the NGUI plugin: NGUITools (object helpers: active state, children, parents, cameras),
// NGUIMath (pivots, bounds of widgets, rectangle constraints, springs) and RealTime (time that ignores
// the time scale).
using System;
using System.Collections.Generic;
using UnityEngine;

static public class NGUITools
{
	static public bool GetActive(GameObject go)
	{
		return go && go.activeInHierarchy;
	}

	static public bool GetActive(Behaviour mb)
	{
		return mb && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	static public void SetActive(GameObject go, bool state)
	{
		if (go) go.SetActive(state);
	}

	/// <summary>
	/// The camera that draws the layer: a UICamera's first, then any camera whose culling mask has it.
	/// </summary>
	static public Camera FindCameraForLayer(int layer)
	{
		int layerMask = 1 << layer;
		for (int i = 0; i < UICamera.list.size; ++i)
		{
			UICamera uc = UICamera.list.buffer[i];
			Camera cam = uc != null ? uc.cachedCamera : null;
			if (cam != null && (cam.cullingMask & layerMask) != 0) return cam;
		}
		Camera main = Camera.main;
		if (main != null && (main.cullingMask & layerMask) != 0) return main;
		Camera[] cameras = UnityEngine.Object.FindObjectsOfType<Camera>();
		for (int i = 0; i < cameras.Length; ++i)
		{
			Camera cam = cameras[i];
			if (cam && cam.enabled && (cam.cullingMask & layerMask) != 0) return cam;
		}
		return null;
	}

	/// <summary>
	/// A new empty child object on the parent's layer.
	/// </summary>
	static public GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>
	/// A copy of the prefab placed under the parent at the parent's origin, on the parent's layer.
	/// </summary>
	static public GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>
	/// Every active, enabled component of that type.
	/// </summary>
	static public T[] FindActive<T>() where T : Component
	{
		T[] all = UnityEngine.Object.FindObjectsOfType<T>();
		List<T> result = new List<T>(all.Length);
		for (int i = 0; i < all.Length; ++i)
		{
			T c = all[i];
			if (c == null || !c.gameObject.activeInHierarchy) continue;
			Behaviour b = c as Behaviour;
			if (b != null && !b.enabled) continue;
			result.Add(c);
		}
		return result.ToArray();
	}

	static public T FindInParents<T>(this GameObject go) where T : Component
	{
		if (go == null) return null;
		return FindInParents<T>(go.transform);
	}

	static public T FindInParents<T>(Transform trans) where T : Component
	{
		while (trans != null)
		{
			T comp = trans.GetComponent<T>();
			if (comp != null) return comp;
			trans = trans.parent;
		}
		return null;
	}

	/// <summary>
	/// Tells the rectangles under go that their parent changed.
	/// </summary>
	static public void MarkParentAsChanged(GameObject go)
	{
		if (go == null) return;
		UIRect[] rects = go.GetComponentsInChildren<UIRect>();
		for (int i = 0; i < rects.Length; ++i) rects[i].ParentHasChanged();
	}

	/// <summary>
	/// Destroys at the end of the frame; a game object is taken out of its parent at once.
	/// </summary>
	static public void Destroy(UnityEngine.Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		UnityEngine.Object.Destroy(obj);
	}

	static public void DestroyImmediate(UnityEngine.Object obj)
	{
		if (obj == null) return;
		UnityEngine.Object.DestroyImmediate(obj);
	}
}

/// <summary>
/// Time and frame time that do not follow Time.timeScale.
/// </summary>
static public class RealTime
{
	static public float time { get { return Time.unscaledTime; } }
	static public float deltaTime { get { return Time.unscaledDeltaTime; } }
}

static public class NGUIMath
{
	/// <summary>
	/// Where the pivot lies in the rectangle: (0,0) bottom-left to (1,1) top-right.
	/// </summary>
	static public Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		else v.x = 0f;

		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		else v.y = 0f;
		return v;
	}

	/// <summary>
	/// The offset that moves the rectangle (minRect..maxRect) inside the area (minArea..maxArea). A
	/// rectangle larger than the area is moved until it covers the area.
	/// </summary>
	static public Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		Vector2 offset = Vector2.zero;

		float contentX = maxRect.x - minRect.x;
		float contentY = maxRect.y - minRect.y;
		float areaX = maxArea.x - minArea.x;
		float areaY = maxArea.y - minArea.y;

		if (contentX > areaX)
		{
			float diff = contentX - areaX;
			minArea.x -= diff;
			maxArea.x += diff;
		}

		if (contentY > areaY)
		{
			float diff = contentY - areaY;
			minArea.y -= diff;
			maxArea.y += diff;
		}

		if (minRect.x < minArea.x) offset.x += minArea.x - minRect.x;
		if (maxRect.x > maxArea.x) offset.x -= maxRect.x - maxArea.x;
		if (minRect.y < minArea.y) offset.y += minArea.y - minRect.y;
		if (maxRect.y > maxArea.y) offset.y -= maxRect.y - maxArea.y;

		return offset;
	}

	/// <summary>
	/// Bounds in world space of the widgets under trans (active ones only).
	/// </summary>
	static public Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		if (trans == null) return new Bounds(Vector3.zero, Vector3.zero);
		UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(trans.position, Vector3.zero);

		bool any = false;
		Bounds b = new Bounds(trans.position, Vector3.zero);
		for (int i = 0; i < widgets.Length; ++i)
		{
			UIWidget w = widgets[i];
			if (!w.enabled) continue;
			Vector3[] corners = w.worldCorners;
			for (int j = 0; j < 4; ++j)
			{
				if (!any) { b = new Bounds(corners[j], Vector3.zero); any = true; }
				else b.Encapsulate(corners[j]);
			}
		}
		return b;
	}

	static public Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, trans, false, true);
	}

	static public Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		return CalculateRelativeWidgetBounds(relativeTo, content, false, true);
	}

	static public Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive, bool considerChildren = true)
	{
		return Calculate(relativeTo, content, considerInactive, considerChildren, false);
	}

	/// <summary>
	/// Like CalculateRelativeWidgetBounds, leaving out the widget on content itself.
	/// </summary>
	static public Bounds CalculateRelativeWidgetBoundsIgnoreRoot(Transform relativeTo, Transform content, bool considerInactive = false)
	{
		return Calculate(relativeTo, content, considerInactive, true, true);
	}

	/// <summary>
	/// Bounds of the widgets under content, in relativeTo's space. With no widget it is a zero box at
	/// content's position.
	/// </summary>
	static Bounds Calculate(Transform relativeTo, Transform content, bool considerInactive, bool considerChildren, bool ignoreRoot)
	{
		if (content == null || relativeTo == null) return new Bounds(Vector3.zero, Vector3.zero);
		List<UIWidget> widgets = new List<UIWidget>();
		if (considerChildren) widgets.AddRange(content.GetComponentsInChildren<UIWidget>(considerInactive));
		else
		{
			UIWidget w = content.GetComponent<UIWidget>();
			if (w != null) widgets.Add(w);
		}

		bool any = false;
		Vector3 vMin = Vector3.zero, vMax = Vector3.zero;
		for (int i = 0; i < widgets.Count; ++i)
		{
			UIWidget w = widgets[i];
			if (ignoreRoot && w.transform == content) continue;
			if (!considerInactive && !w.enabled) continue;
			Vector3[] corners = w.worldCorners;
			for (int j = 0; j < 4; ++j)
			{
				Vector3 v = relativeTo.InverseTransformPoint(corners[j]);
				if (!any) { vMin = v; vMax = v; any = true; }
				else
				{
					vMin = Vector3.Min(vMin, v);
					vMax = Vector3.Max(vMax, v);
				}
			}
		}
		if (!any)
		{
			Vector3 p = relativeTo.InverseTransformPoint(content.position);
			return new Bounds(p, Vector3.zero);
		}
		Bounds b = new Bounds(vMin, Vector3.zero);
		b.Encapsulate(vMax);
		return b;
	}

	/// <summary>
	/// The share of the way a spring of this strength covers in deltaTime.
	/// </summary>
	static public float SpringLerp(float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		return Mathf.Clamp01(1f - Mathf.Exp(-strength * deltaTime));
	}

	static public float SpringLerp(float from, float to, float strength, float deltaTime)
	{
		return Mathf.Lerp(from, to, SpringLerp(strength, deltaTime));
	}

	static public Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
	}

	/// <summary>
	/// Slows the velocity down and returns the distance it covered in deltaTime.
	/// </summary>
	static public Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		float keep = Mathf.Exp(-strength * deltaTime);
		Vector3 before = velocity;
		velocity = velocity * keep;
		// distance of an exponentially slowing motion over the step, velocity taken as units per 1/60 s
		float k = strength > 0f ? (1f - keep) / strength : deltaTime;
		return before * (k * 60f);
	}

	static public Vector2 SpringDampen(ref Vector2 velocity, float strength, float deltaTime)
	{
		Vector3 v = velocity;
		Vector3 moved = SpringDampen(ref v, strength, deltaTime);
		velocity = v;
		return moved;
	}
}
