/*
 * Shows RsDebug messages in an on-screen IMGUI window. Once SetEnable creates it, the component
 * subscribes to RsDebug.OnAddConsoleLog and keeps a colored, newest-first list of at most 150
 * lines. DebugLogWindow draws either that list or a grid of toggles that edit RsDebug.BaseDrawMask
 * directly, and a Show/Hide button collapses the content.
 */
using UnityEngine;
using System.Collections.Generic;

public class RsDebugOutput : MonoBehaviour
{
	static RsDebugOutput m_instance = null;
	/// <summary>
	/// Creates the single instance on the first call, on a GameObject kept across scene loads.
	/// AddComponent runs Awake at once, so the log subscription exists before Init. The object is
	/// active only when state is true.
	/// </summary>
	public static void SetEnable(bool state)
	{
		bool releaseMode = true;
		if (null == m_instance)
		{
			GameObject temp = new GameObject("RsDebugOutput");
			DontDestroyOnLoad(temp);
			m_instance = temp.AddComponent<RsDebugOutput>();
			m_instance.Init();
		}

		if (null != m_instance)
			m_instance.gameObject.SetActive(releaseMode == state);
	}

	int m_MaxLength = 150;
	string m_log = string.Empty;
	
	class LogData
	{
		public Color textColor;			//< 텍스트 칼라
		public string message;			//< 텍스트 내용	
	}
	List<LogData> m_logs = new List<LogData>();

	Rect m_rcHide;					//< 숨어있을 때 윈도우 
	Rect m_rcShow;					//< 보이고 있을 때 윈도우 
	void Init()
	{
		// Both rects use the screen size at creation and are not recomputed. The shown window
		// spans the width minus 10-pixel margins, from 35% down for 60% of the height; the hidden
		// one is 200 by 70 at the same spot.
		m_rcShow = new Rect(10, Screen.height * 0.35f, Screen.width - 20, Screen.height * 0.6f);
		m_rcHide = new Rect(10, Screen.height * 0.35f, 200, 70);
		m_rc = m_bHide ? m_rcHide : m_rcShow;

		m_prevHide = m_bHide;
	}

	bool m_prevHide = true;
	bool m_bHide = true;		//< 숨어있는가?
	bool m_bLog = true;			//< Log 보여주기, 발동 조건 보여주기
	Rect m_rc = new Rect(0,0, 400,400);
	int m_LogFontSize = 20;

	Vector2 scrollPosition;
	void DebugLogWindow(int id)
	{
		if(m_bHide == false)
		{
			GUILayout.BeginHorizontal();
			// 로그 창
			if (false == m_bLog)
			{
				if (GUILayout.Button("Log Output", GUILayout.Width(150), GUILayout.Height(50)))
				{
					m_bLog = true;
				}
			}
			else
			{
				GUILayout.Box("\nLog Output", GUILayout.Width(150), GUILayout.Height(50));
			}

			GUILayout.Space(2);

			// 체크 상자
			if (true == m_bLog)
			{
				if (GUILayout.Button("Draw Mask", GUILayout.Width(150), GUILayout.Height(50)))
				{
					m_bLog = false;
				}
			}
			else
			{
				GUILayout.Box("\nDraw Mask", GUILayout.Width(150), GUILayout.Height(50));
			}

			GUILayout.Space(30);

			GUIStyle styleLabel = new GUIStyle(GUI.skin.label);
			styleLabel.alignment = TextAnchor.MiddleCenter;
			GUILayout.Label( "Font Size", styleLabel, GUILayout.Width(80), GUILayout.Height(50));
			GUILayout.Space(2);
			if (GUILayout.Button("Up", GUILayout.Width(80), GUILayout.Height(50)))
			{
				m_LogFontSize++;
			}
			if (GUILayout.Button("Down", GUILayout.Width(80), GUILayout.Height(50)))
			{
				m_LogFontSize--;
			}
			// The font size has a lower bound of 10 and no upper bound.
			if (m_LogFontSize < 10)
				m_LogFontSize = 10;
			GUILayout.Space(2);

			GUILayout.EndHorizontal();
		
			scrollPosition = GUILayout.BeginScrollView(scrollPosition);
			if (m_bLog)
			{
				GUIStyle labelStyle = new GUIStyle(GUI.skin.label);
				labelStyle.fontSize = m_LogFontSize;
			
				// 로그 뿌리기
				for(int i = 0; i < m_logs.Count; ++i)
				{
					LogData data = m_logs[i];
					GUI.contentColor = data.textColor;
					GUILayout.Label( data.message, labelStyle );
				}
			}
			else
			{
				GUIStyle togglerStyle = new GUIStyle(GUI.skin.toggle);
				togglerStyle.fontSize = m_LogFontSize;
				togglerStyle.fontStyle = FontStyle.Bold;

				eRsDebug[] debugValues = System.Enum.GetValues(typeof(eRsDebug)) as eRsDebug[];

				eRsDebug currentMask = RsDebug.BaseDrawMask; 

				int count = 0;
				foreach (eRsDebug drawMask in debugValues)
				{
					// Toggles go two per row: a row opens at an even index and closes after every
					// second toggle or after the last. With 5 values, the last row holds a single
					// toggle.
					if (count % 2 == 0)
					{
						GUILayout.BeginHorizontal();
					}

					bool prevOn = (currentMask & drawMask) == drawMask;					

					bool on = GUILayout.Toggle(prevOn, string.Format("  {0}", drawMask), togglerStyle, GUILayout.Width(200));

					// Each change is written to BaseDrawMask at once, and currentMask carries it
					// to the remaining toggles in the same pass.
					if (on != prevOn)
					{
						if (on)
						{
							currentMask = currentMask | drawMask;
						}
						else
						{
							currentMask = currentMask & ~drawMask;
						}

						RsDebug.BaseDrawMask = currentMask;
					}

					count++;

					if (count % 2 == 0 || debugValues.Length <= count)
					{
						GUILayout.EndHorizontal();
					}
				}
			}
			GUILayout.EndScrollView();

			// Resetting contentColor keeps the last log line's color from tinting the controls
			// drawn after it.
			GUI.contentColor = Color.white;
		}

		GUILayout.BeginHorizontal();
		if(GUILayout.Button(m_bHide?"Show":"Hide", GUILayout.Height(50), m_bHide?GUILayout.Width(150):GUILayout.ExpandWidth(true)))
		{
			m_bHide = !m_bHide;
		}
		GUILayout.EndHorizontal();

		Rect tapRect = new Rect(0, 0, m_rc.width, 60);
		// Only a 60-pixel strip across the top of the window acts as the drag handle.
		GUI.DragWindow(tapRect);
	}

	void Awake()
	{
		RsDebug.OnAddConsoleLog += OnAddConsoleLog;
	}

	void OnDestroy()
	{
		// Unsubscribing keeps the static delegate from holding and calling a destroyed component.
		RsDebug.OnAddConsoleLog -= OnAddConsoleLog;
	}

	void OnAddConsoleLog( eRsDebug debugType, string log )
	{
		Color textColor = Color.white;
		// Matches exact values only: a combined or other category stays white, and only exactly
		// Warning, Error or Critical turn yellow or red.
		switch ( debugType ) 
		{
			case eRsDebug.Normal:
			{
				textColor = Color.white;
			}
			break;

			case eRsDebug.Warning:
			{
				textColor = Color.yellow;
			}
			break;

			case eRsDebug.Error:
			case eRsDebug.Critical:
			{
				textColor = Color.red;
			}
			break;
		}
		AddLogData(string.Format("<{0}>  {1}", debugType, log), textColor);
	}

	void AddLogData(string message, Color cr)
	{
		LogData logData = new LogData();
		logData.message = message;
		logData.textColor = cr;
		// New entries go to the front. Each call adds one entry, so removing the last item holds
		// the list at 150 and drops the oldest.
		m_logs.Insert(0, logData);
		if (m_MaxLength < m_logs.Count)
			m_logs.RemoveAt(m_logs.Count-1);
	}
}
