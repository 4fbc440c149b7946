// The typed commands: click PATH, type PATH TEXT, touch PATH [SECONDS], drag PATH X Y, show [PATH], wait SECONDS, quit.
// PATH is an object's path in the hierarchy ("UI Root/Camera/Panel/Button"), or a name found anywhere;
// PATH=TEXT picks, of the same-named objects, the one holding a label showing TEXT.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace GamePlayer
{
	public sealed class Commands
	{
		readonly Settings m_Settings;
		readonly Action m_Frame;
		readonly TextWriter m_Out;

		public Commands(Settings settings, Action frame, TextWriter output)
		{
			m_Settings = settings;
			m_Frame = frame;
			m_Out = output;
		}

		// false: quit
		public bool Run(string line)
		{
			string verb = line, rest = "";
			int sp = line.IndexOf(' ');
			if (sp > 0)
			{
				verb = line.Substring(0, sp);
				rest = line.Substring(sp + 1).Trim();
			}
			switch (verb.ToLowerInvariant())
			{
				case "click": Click(rest); return true;
				case "type": Type(rest); return true;
				case "touch": Touch(rest); return true;
				case "drag": Drag(rest); return true;
				case "show": Show(rest); return true;
				case "wait": Wait(rest); return true;
				case "quit":
				case "exit":
					Application.Quit();
					return false;
				default:
					m_Out.WriteLine("unknown command: " + verb + " (click PATH | type PATH TEXT | touch PATH [SECONDS] | drag PATH X Y | show [PATH] | wait SECONDS | quit)");
					return true;
			}
		}

		// active objects only, like a finger on the screen
		GameObject Find(string path)
		{
			if (string.IsNullOrEmpty(path))
				return null;
			int eq = path.IndexOf('=');	// PATH=TEXT[/CHILD]: of the objects at PATH, the one holding a label showing TEXT (or its child)
			int slash = eq > 0 ? path.IndexOf('/', eq) : -1;
			string text = eq <= 0 ? null : slash > 0 ? path.Substring(eq + 1, slash - eq - 1) : path.Substring(eq + 1);
			foreach (GameObject root in eq > 0 ? SceneRoots() : new List<GameObject>())
				foreach (Transform t in root.GetComponentsInChildren<Transform>())
					if (t.gameObject.activeInHierarchy && ("/" + PathOf(t)).EndsWith("/" + path.Substring(0, eq).TrimStart('/'))
						&& Array.Exists(t.GetComponentsInChildren<UILabel>(), l => UILabel.StripSymbols(l.text ?? "") == text))
						return slash > 0 ? t.Find(path.Substring(slash + 1))?.gameObject : t.gameObject;
			GameObject go = eq > 0 ? null : GameObject.Find(path);
			if (go == null && !path.StartsWith("/"))
				go = GameObject.Find("/" + path);
			foreach (GameObject root in go == null ? SceneRoots() : new List<GameObject>())
				foreach (Transform t in root.GetComponentsInChildren<Transform>())
					if (go == null && PathOf(t) == path.TrimStart('/'))
						go = t.gameObject; // a same-named sibling before it may be inactive
			if (go == null)
				m_Out.WriteLine("no active object " + path);
			return go;
		}

		void Click(string path)
		{
			GameObject go = Find(path);
			if (go == null)
				return;
			if (UICamera.SimulateClick(go))
				m_Out.WriteLine("clicked " + PathOf(go.transform));
			else
				m_Out.WriteLine("not clickable (no enabled collider): " + PathOf(go.transform));
		}

		// type PATH TEXT: the path ends where an object is found (paths may hold spaces)
		void Type(string rest)
		{
			string[] words = rest.Split(' ');
			for (int n = words.Length - 1; n >= 1; n--)
			{
				string path = string.Join(" ", words, 0, n);
				GameObject go = GameObject.Find(path) ?? GameObject.Find("/" + path);
				if (go == null)
					continue;
				string text = string.Join(" ", words, n, words.Length - n);
				if (UICamera.SimulateType(go, text, true))
					m_Out.WriteLine("typed into " + PathOf(go.transform));
				else
					m_Out.WriteLine("no input at " + PathOf(go.transform));
				return;
			}
			m_Out.WriteLine("usage: type PATH TEXT (PATH an active object holding an input)");
		}

		// touch PATH [SECONDS]: a finger pressed where the main camera draws the object, held (default 0.1 s), lifted
		void Touch(string rest)
		{
			float[] n;
			GameObject go = FindWithNumbers(rest, 0, 1, out n);
			Vector2 at;
			if (go == null || !ScreenPoint(go, out at))
			{
				m_Out.WriteLine("usage: touch PATH [SECONDS] (PATH an active object the main camera draws)");
				return;
			}
			m_Out.WriteLine("touch " + PathOf(go.transform) + " at screen " + at);
			Press(at, TouchPhase.Began);
			ReportPress();
			Hold(n.Length > 0 ? n[0] : 0.1f);
			Press(at, TouchPhase.Ended);
		}

		// drag PATH X Y [SECONDS]: a finger pressed on the object, moved X, Y screen pixels over SECONDS (0.5), lifted; a widget without SECONDS: dragged in one step
		void Drag(string rest)
		{
			float[] n;
			GameObject go = FindWithNumbers(rest, 2, 3, out n);
			Vector2 at;
			if (go != null && n.Length == 2 && NGUITools.FindInParents<UIRoot>(go) != null)
			{
				// the engine's pointer (Input.mousePosition) follows the finger to where the drag ends
				UIWidget w = go.GetComponent<UIWidget>();
				Camera cam = UICamera.CameraOf(go);
				Vector3 sp = cam.WorldToScreenPoint(w != null ? (w.worldCorners[0] + w.worldCorners[2]) * 0.5f : go.transform.position);
				Press(new Vector2(sp.x + n[0], sp.y + n[1]), TouchPhase.Ended);
				UICamera.SimulateDrag(go, new Vector2(n[0], n[1]));
				m_Out.WriteLine("dragged " + PathOf(go.transform));
				return;
			}
			if (go == null || !ScreenPoint(go, out at))
			{
				m_Out.WriteLine("usage: drag PATH X Y [SECONDS] (screen pixels; PATH an active object a camera draws)");
				return;
			}
			Vector2 to = at + new Vector2(n[0], n[1]);
			m_Out.WriteLine("drag " + PathOf(go.transform) + " from screen " + at + " to " + to);
			Press(at, TouchPhase.Began);
			ReportPress();
			const int steps = 10;
			for (int i = 1; i <= steps; i++)
			{
				Press(Vector2.Lerp(at, to, i / (float)steps), TouchPhase.Moved);
				Hold(n.Length > 2 ? n[2] / steps : 0.05f);
			}
			Press(to, TouchPhase.Ended);
		}

		// the object named by the words before the last few numbers (min..max of them)
		GameObject FindWithNumbers(string rest, int min, int max, out float[] numbers)
		{
			string[] words = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			for (int k = Math.Min(max, words.Length - 1); k >= min; k--)
			{
				numbers = new float[k];
				bool ok = true;
				for (int i = 0; i < k; i++)
					ok &= float.TryParse(words[words.Length - k + i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i]);
				if (ok && words.Length > k)
				{
					GameObject go = Find(string.Join(" ", words, 0, words.Length - k));
					if (go != null)
						return go;
				}
			}
			numbers = new float[0];
			return null;
		}

		// where the main camera draws the object: its collider's centre, else its position
		bool ScreenPoint(GameObject go, out Vector2 at)
		{
			at = Vector2.zero;
			Camera cam = NGUITools.FindInParents<UIRoot>(go) != null ? UICamera.CameraOf(go) : Camera.main;   // a widget: where its UI camera draws it
			if (cam == null)
				return false;
			Vector3 world = go.transform.position;
			Collider c3 = go.GetComponentInChildren<Collider>();
			Collider2D c2 = go.GetComponentInChildren<Collider2D>();
			if (c3 != null)
				world = c3.bounds.center;
			else if (c2 != null)
				world = c2.bounds.center;
			Vector3 sp = cam.WorldToScreenPoint(world);
			// a field object whose centre a UI widget covers (the HUD): pressed near its lower, else upper, edge where it shows
			for (int i = 0; c3 != null && cam == Camera.main && i < 2 && UICamera.Raycast(sp) != UICamera.fallThrough; i++)
				sp = cam.WorldToScreenPoint(world + new Vector3(0f, (i == 0 ? -0.9f : 0.9f) * c3.bounds.extents.y, 0f));
			at = new Vector2(sp.x, sp.y);
			return (sp.z > 0f || cam != Camera.main) && cam.pixelRect.Contains(at);
		}

		// what the field's input (RsInputManager) took the press for
		void ReportPress()
		{
			RsInputManager input = RsInputManager.instance;
			if (input == null)
				m_Out.WriteLine("field: no input manager");
			else if (input.selectDepthChecker != null)
				m_Out.WriteLine("field pressed " + PathOf(input.selectDepthChecker.transform) + " (" + input.selectDepthChecker.GetType().Name + ")");
			else
				m_Out.WriteLine(input.IsOverUI() ? "field: press over the UI" : "field pressed the ground");
		}

		void Press(Vector2 at, TouchPhase phase)
		{
			InputFeed.Finger(at, phase);
			m_Frame();
		}

		void Hold(float seconds)
		{
			DateTime end = DateTime.UtcNow.AddSeconds(seconds);
			do
				m_Frame();
			while (DateTime.UtcNow < end && !UnityEngine.Internal.EngineLoop.QuitRequested);
		}

		void Wait(string arg)
		{
			float seconds;
			if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0f)
			{
				m_Out.WriteLine("usage: wait SECONDS");
				return;
			}
			DateTime end = DateTime.UtcNow.AddSeconds(seconds);
			while (DateTime.UtcNow < end && !UnityEngine.Internal.EngineLoop.QuitRequested)
				m_Frame();
		}

		void Show(string path)
		{
			List<Transform> roots = new List<Transform>();
			if (path.Length > 0)
			{
				GameObject go = Find(path);
				if (go == null)
					return;
				roots.Add(go.transform);
			}
			else
			{
				foreach (GameObject go in SceneRoots())
					roots.Add(go.transform);
			}
			int count = 0;
			foreach (Transform t in roots)
				count += ShowTree(t);
			m_Out.WriteLine("(" + count + " active objects)");
		}

		static IEnumerable<GameObject> SceneRoots()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
				if (go.transform.parent == null)
					roots.Add(go);
			return roots;
		}

		int ShowTree(Transform t)
		{
			if (!t.gameObject.activeInHierarchy)
				return 0;
			m_Out.WriteLine(Describe(t));
			int n = 1;
			for (int i = 0; i < t.childCount; i++)
				n += ShowTree(t.GetChild(i));
			return n;
		}

		static string PathOf(Transform t)
		{
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}

		static string Describe(Transform t)
		{
			string line = PathOf(t);
			UILabel label = t.GetComponent<UILabel>();
			if (label != null && label.enabled)
				line += "  \"" + UILabel.StripSymbols(label.text ?? "").Replace("\n", "\\n") + "\"";
			UIInput input = t.GetComponent<UIInput>();
			if (input != null)
				line += "  [input \"" + (input.value ?? "") + "\"]";
			else if (t.GetComponent<UIButton>() != null || t.GetComponent<UIEventListener>() != null || t.GetComponent<Collider>() != null || t.GetComponent<Collider2D>() != null)
				line += "  [click]";
			RsUISwipeToggle swipe = t.GetComponent<RsUISwipeToggle>();
			UIToggle toggle = t.GetComponent<UIToggle>();
			if (swipe != null || toggle != null)
				line += (swipe != null ? swipe.value : toggle.value) ? "  [on]" : "  [off]";
			return line;
		}
	}
}
