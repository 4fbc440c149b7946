// Stand-in for the NGUI plugin: UICamera (the UI's event source: touches, selection, and the events it
// sends to the touched objects) and UIEventListener (per-object event delegates).
//
// Touch entry points (used by the player program and tests):
//   UICamera.SimulateClick(go)              press, release and click on go, as a finger tap does
//                                           (false when go is inactive or its collider is off)
//   UICamera.SimulatePress(go, pressed)     only the press or the release
//   UICamera.SimulateDrag(go, delta)        a drag on go by delta pixels (start, drag, end)
//   UICamera.SimulateType(go, text, submit) select the UIInput on go, type text (onChange), submit (onSubmit)
using System;
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ControlScheme
	{
		Mouse,
		Touch,
		Controller,
	}

	public enum ClickNotification
	{
		None,
		Always,
		BasedOnDelta,
	}

	/// <summary>
	/// What ClearAllTouch clears: the touches only, the selection only, or both.
	/// </summary>
	public enum eClear
	{
		All,
		Touch,
		Selection,
	}

	/// <summary>
	/// One finger (or the mouse): where it is and what it pressed and dragged.
	/// </summary>
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 lastPos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public Camera pressedCam;
		public GameObject current;
		public GameObject pressed;
		public float pressTime = 0f;
		public ClickNotification clickNotification = ClickNotification.Always;
		public bool dragStarted = false;
	}

	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	static public BetterList<UICamera> list = new BetterList<UICamera>();

	static public UICamera current = null;
	static public Camera currentCamera = null;
	static public ControlScheme currentScheme = ControlScheme.Touch;
	static public int currentTouchID = -100;
	static public MouseOrTouch currentTouch = null;
	static public Vector2 lastEventPosition = Vector2.zero;
	static public RaycastHit lastHit;
	static public GameObject fallThrough;

	static public VoidDelegate onClickEvent;
	static public BoolDelegate onPressEvent;
	static public VoidDelegate onDragStartEvent;
	static public VectorDelegate onDragEvent;
	static public VoidDelegate onDragEndEvent;

	static GameObject mHovered;
	static GameObject mSelected;
	static int mNotifying = 0;

	public bool useMouse = true;
	public float dragThreshold = 4f;

	Camera mCam;

	public Camera cachedCamera
	{
		get
		{
			if (mCam == null) mCam = GetComponent<Camera>();
			return mCam;
		}
	}

	static public UICamera first { get { return list.size > 0 ? list.buffer[0] : null; } }

	static public GameObject hoveredObject
	{
		get { return mHovered; }
		set
		{
			if (mHovered == value) return;
			if (mHovered != null) Notify(mHovered, "OnHover", false);
			mHovered = value;
			if (mHovered != null) Notify(mHovered, "OnHover", true);
		}
	}

	/// <summary>
	/// The object that has the focus. Changing it sends OnSelect(false) to the old one and
	/// OnSelect(true) to the new one.
	/// </summary>
	static public GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = null;
			if (old != null) Notify(old, "OnSelect", false);
			mSelected = value;
			if (mSelected != null) Notify(mSelected, "OnSelect", true);
		}
	}

	/// <summary>
	/// Whether go is under the pointer (hovered), or under the finger touching now.
	/// </summary>
	static public bool IsHighlighted(GameObject go)
	{
		if (go == null) return false;
		if (currentTouch != null) return currentTouch.current == go;
		return mHovered == go;
	}

	/// <summary>
	/// Sends an event to go (when active).
	/// </summary>
	static public void Notify(GameObject go, string funcName, object obj)
	{
		if (mNotifying > 10) return;
		if (go && go.activeInHierarchy)
		{
			++mNotifying;
			try
			{
				go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
			}
			finally
			{
				--mNotifying;
			}
		}
	}

	/// <summary>
	/// Drops the touches in progress and/or the selection.
	/// </summary>
	static public void ClearAllTouch(eClear clear)
	{
		if (clear == eClear.All || clear == eClear.Touch)
		{
			if (currentTouch != null && currentTouch.pressed != null)
			{
				GameObject pressed = currentTouch.pressed;
				currentTouch.pressed = null;
				Notify(pressed, "OnPress", false);
				if (onPressEvent != null) onPressEvent(pressed, false);
			}
			currentTouch = null;
			currentTouchID = -100;
			hoveredObject = null;
		}
		if (clear == eClear.All || clear == eClear.Selection)
		{
			selectedObject = null;
		}
	}

	/// <summary>
	/// Screen position of go's centre as seen by the camera that draws its layer (the last event
	/// position when there is no such camera).
	/// </summary>
	static Vector2 ScreenPositionOf(GameObject go)
	{
		if (go == null) return lastEventPosition;
		Camera cam = NGUITools.FindCameraForLayer(go.layer);
		if (cam == null) return lastEventPosition;
		Vector3 world = go.transform.position;
		UIWidget w = go.GetComponent<UIWidget>();
		if (w != null)
		{
			Vector3[] c = w.worldCorners;
			world = (c[0] + c[2]) * 0.5f;
		}
		Vector3 sp = cam.WorldToScreenPoint(world);
		return new Vector2(sp.x, sp.y);
	}

	static MouseOrTouch BeginTouch(GameObject go)
	{
		UICamera uc = go != null ? FindForLayer(go.layer) : first;
		current = uc != null ? uc : first;
		currentCamera = current != null ? current.cachedCamera : NGUITools.FindCameraForLayer(go != null ? go.layer : 0);
		currentScheme = ControlScheme.Touch;
		currentTouchID = 0;

		MouseOrTouch touch = new MouseOrTouch();
		touch.pos = ScreenPositionOf(go);
		touch.lastPos = touch.pos;
		touch.pressTime = Time.unscaledTime;
		touch.pressedCam = currentCamera;
		touch.current = go;
		currentTouch = touch;
		lastEventPosition = touch.pos;
		return touch;
	}

	static void EndTouch()
	{
		currentTouch = null;
		currentTouchID = -100;
		current = null;
	}

	static public UICamera FindForLayer(int layer)
	{
		int mask = 1 << layer;
		for (int i = 0; i < list.size; ++i)
		{
			UICamera uc = list.buffer[i];
			Camera cam = uc != null ? uc.cachedCamera : null;
			if (cam != null && (cam.cullingMask & mask) != 0) return uc;
		}
		return null;
	}

	static void Press(MouseOrTouch touch, GameObject go)
	{
		touch.pressed = go;
		touch.clickNotification = ClickNotification.Always;
		touch.totalDelta = Vector2.zero;
		if (currentScheme == ControlScheme.Mouse) hoveredObject = go;
		Notify(go, "OnPress", true);
		if (onPressEvent != null) onPressEvent(go, true);
		selectedObject = go;
	}

	static void Release(MouseOrTouch touch, GameObject go, bool click)
	{
		GameObject pressed = touch.pressed;
		if (pressed == null) pressed = go;
		Notify(pressed, "OnPress", false);
		if (onPressEvent != null) onPressEvent(pressed, false);

		if (click && touch.clickNotification != ClickNotification.None && pressed == touch.current)
		{
			if (onClickEvent != null) onClickEvent(pressed);
			Notify(pressed, "OnClick", null);
		}
		touch.pressed = null;
	}

	/// <summary>
	/// Whether a touch can land on go: it is active and its collider (if it has one) is enabled.
	/// </summary>
	static public bool IsTouchable(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider col = go.GetComponent<Collider>();
		if (col != null) return col.enabled;
		Collider2D c2d = go.GetComponent<Collider2D>();
		if (c2d != null) return c2d.enabled;
		return true;
	}

	/// <summary>
	/// Taps go: OnPress(true), selection, OnPress(false), OnClick, with the matching static events.
	/// Handlers see currentTouch, currentTouchID and lastEventPosition set as for a finger. False
	/// (and nothing sent) when go cannot be touched.
	/// </summary>
	static public bool SimulateClick(GameObject go)
	{
		if (!IsTouchable(go)) return false;
		MouseOrTouch touch = BeginTouch(go);
		try
		{
			Press(touch, go);
			Release(touch, go, true);
		}
		finally
		{
			EndTouch();
		}
		return true;
	}

	/// <summary>
	/// Only presses (true) or releases (false) go, without a click.
	/// </summary>
	static public void SimulatePress(GameObject go, bool pressed)
	{
		if (go == null) return;
		if (pressed)
		{
			MouseOrTouch touch = BeginTouch(go);
			Press(touch, go);
		}
		else
		{
			MouseOrTouch touch = currentTouch ?? BeginTouch(go);
			try
			{
				Release(touch, go, false);
			}
			finally
			{
				EndTouch();
			}
		}
	}

	/// <summary>
	/// Drags go by delta screen pixels: press, OnDragStart, OnDrag, OnDragEnd, release (no click).
	/// </summary>
	static public void SimulateDrag(GameObject go, Vector2 delta)
	{
		if (go == null) return;
		MouseOrTouch touch = BeginTouch(go);
		try
		{
			Press(touch, go);
			touch.clickNotification = ClickNotification.None;
			touch.dragStarted = true;
			Notify(go, "OnDragStart", null);
			if (onDragStartEvent != null) onDragStartEvent(go);

			touch.lastPos = touch.pos;
			touch.pos += delta;
			touch.delta = delta;
			touch.totalDelta += delta;
			lastEventPosition = touch.pos;
			Notify(go, "OnDrag", delta);
			if (onDragEvent != null) onDragEvent(go, delta);

			Notify(go, "OnDragEnd", null);
			if (onDragEndEvent != null) onDragEndEvent(go);
			touch.dragStarted = false;
			Release(touch, go, false);
		}
		finally
		{
			EndTouch();
		}
	}

	/// <summary>
	/// Types into the UIInput on go (or under it): selects it, sets its value (onChange) and, when
	/// submit is true, submits it (onSubmit) and takes the focus away, as the keyboard's Done key
	/// does. Returns false when go has no input field.
	/// </summary>
	static public bool SimulateType(GameObject go, string text, bool submit)
	{
		if (go == null) return false;
		UIInput input = go.GetComponent<UIInput>();
		if (input == null) input = go.GetComponentInChildren<UIInput>();
		if (input == null) return false;
		SimulateClick(input.gameObject);
		input.isSelected = true;
		input.value = text;
		if (submit)
		{
			input.Submit();
			input.isSelected = false;
		}
		return true;
	}

	/// <summary>
	/// Components of type T on the collider-bearing widgets under the screen point, or in their
	/// parents, nearest (highest depth) first.
	/// </summary>
	static public List<T> RaycastHitsHaveParent<T>(Vector3 inPos) where T : Component
	{
		List<T> result = new List<T>();
		List<UIWidget> hits = new List<UIWidget>();
		UIWidget[] widgets = NGUITools.FindActive<UIWidget>();
		for (int i = 0; i < widgets.Length; ++i)
		{
			UIWidget w = widgets[i];
			Collider col = w.GetComponent<Collider>();
			if (col == null || !col.enabled) continue;
			Camera cam = CameraOf(w.gameObject);
			if (cam == null) continue;
			Vector3[] c = w.worldCorners;
			Vector3 a = cam.WorldToScreenPoint(c[0]);
			Vector3 b = cam.WorldToScreenPoint(c[2]);
			if (inPos.x >= Mathf.Min(a.x, b.x) && inPos.x <= Mathf.Max(a.x, b.x) && inPos.y >= Mathf.Min(a.y, b.y) && inPos.y <= Mathf.Max(a.y, b.y))
				hits.Add(w);
		}
		hits.Sort((x, y) => y.raycastDepth.CompareTo(x.raycastDepth));
		for (int i = 0; i < hits.Count; ++i)
		{
			T comp = NGUITools.FindInParents<T>(hits[i].gameObject);
			if (comp != null && !result.Contains(comp)) result.Add(comp);
		}
		return result;
	}

	/// <summary>The camera under the widget's own UIRoot, else the one drawing its layer.</summary>
	static public Camera CameraOf(GameObject go)
	{
		UIRoot root = NGUITools.FindInParents<UIRoot>(go);
		Camera cam = root != null ? root.GetComponentInChildren<Camera>() : null;
		return cam != null ? cam : NGUITools.FindCameraForLayer(go.layer);
	}

	/// <summary>
	/// The touchable widget under a screen point: the one with an enabled collider and the highest
	/// depth whose screen rectangle holds the point (the fall-through object when none).
	/// </summary>
	static public GameObject Raycast(Vector3 inPos)
	{
		UIWidget best = null;
		UIWidget[] widgets = NGUITools.FindActive<UIWidget>();
		for (int i = 0; i < widgets.Length; ++i)
		{
			UIWidget w = widgets[i];
			if (w.GetComponent<Collider>() == null && w.GetComponent<Collider2D>() == null) continue;
			if (!IsTouchable(w.gameObject)) continue;
			Camera cam = CameraOf(w.gameObject);
			if (cam == null) continue;
			Vector3[] c = w.worldCorners;
			Vector3 a = cam.WorldToScreenPoint(c[0]);
			Vector3 b = cam.WorldToScreenPoint(c[2]);
			if (inPos.x < Mathf.Min(a.x, b.x) || inPos.x > Mathf.Max(a.x, b.x) || inPos.y < Mathf.Min(a.y, b.y) || inPos.y > Mathf.Max(a.y, b.y)) continue;
			if (best == null || w.raycastDepth > best.raycastDepth) best = w;
		}
		return best != null ? best.gameObject : fallThrough;
	}

	MouseOrTouch mMouse;

	/// <summary>
	/// The first UI camera turns the left mouse button into touches: press on the widget under the
	/// pointer, drag events while it moves, release and click (when it did not move much).
	/// </summary>
	protected virtual void Update()
	{
		if (!useMouse || list.size == 0 || list.buffer[0] != this) return;
		Vector2 pos = Input.mousePosition;
		bool down = Input.GetMouseButtonDown(0);
		bool up = Input.GetMouseButtonUp(0);
		if (!down && !up && mMouse == null) return;

		current = this;
		currentCamera = cachedCamera;
		currentScheme = ControlScheme.Mouse;
		currentTouchID = -1;
		lastEventPosition = pos;
		try
		{
			if (down)
			{
				GameObject go = Raycast(pos);
				mMouse = new MouseOrTouch();
				mMouse.pos = pos;
				mMouse.lastPos = pos;
				mMouse.pressTime = Time.unscaledTime;
				mMouse.pressedCam = currentCamera;
				mMouse.current = go;
				currentTouch = mMouse;
				if (go != null) Press(mMouse, go);
				else selectedObject = null;
			}
			else if (mMouse != null)
			{
				currentTouch = mMouse;
				mMouse.lastPos = mMouse.pos;
				mMouse.pos = pos;
				mMouse.delta = mMouse.pos - mMouse.lastPos;
				if (mMouse.delta.sqrMagnitude > 0f && mMouse.pressed != null)
				{
					mMouse.totalDelta += mMouse.delta;
					if (!mMouse.dragStarted && mMouse.totalDelta.magnitude > dragThreshold)
					{
						mMouse.dragStarted = true;
						if (mMouse.clickNotification == ClickNotification.Always) mMouse.clickNotification = ClickNotification.None;
						Notify(mMouse.pressed, "OnDragStart", null);
						if (onDragStartEvent != null) onDragStartEvent(mMouse.pressed);
					}
					if (mMouse.dragStarted)
					{
						Notify(mMouse.pressed, "OnDrag", mMouse.delta);
						if (onDragEvent != null) onDragEvent(mMouse.pressed, mMouse.delta);
					}
				}
				if (up)
				{
					mMouse.current = Raycast(pos);
					if (mMouse.dragStarted && mMouse.pressed != null)
					{
						Notify(mMouse.pressed, "OnDragEnd", null);
						if (onDragEndEvent != null) onDragEndEvent(mMouse.pressed);
					}
					if (mMouse.clickNotification == ClickNotification.BasedOnDelta && mMouse.totalDelta.magnitude > dragThreshold)
						mMouse.clickNotification = ClickNotification.None;
					if (mMouse.pressed != null) Release(mMouse, mMouse.pressed, true);
					mMouse = null;
				}
			}
		}
		finally
		{
			currentTouch = null;
			currentTouchID = -100;
			current = null;
		}
	}

	protected virtual void Awake()
	{
	}

	protected virtual void OnEnable()
	{
		if (!list.Contains(this)) list.Add(this);
		list.Sort((a, b) =>
		{
			float da = a != null && a.cachedCamera != null ? a.cachedCamera.depth : 0f;
			float db = b != null && b.cachedCamera != null ? b.cachedCamera.depth : 0f;
			return db.CompareTo(da);
		});
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}
}

/// <summary>
/// Turns the events UICamera sends to its object into delegate calls.
/// </summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

	static public UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
