// Stand-in for the Unity engine (UnityEngine.Time): the clock the frame loop advances.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		static readonly Stopwatch s_Clock = Stopwatch.StartNew();
		static float s_TimeScale = 1f;

		internal static float s_Time, s_DeltaTime, s_UnscaledTime, s_UnscaledDeltaTime, s_SmoothDeltaTime = 1f / 60f;
		internal static float s_FixedTime, s_LevelLoadTime;
		internal static int s_FrameCount;

		/// <summary>
		/// In this stub this is the frame clock even inside FixedUpdate, while Unity returns
		/// fixedTime there.
		/// </summary>
		public static float time { get { return s_Time; } }
		/// <summary>
		/// In this stub this is the frame's scaled step even inside FixedUpdate, while Unity
		/// returns fixedDeltaTime there.
		/// </summary>
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float unscaledTime { get { return s_UnscaledTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		public static float smoothDeltaTime { get { return s_SmoothDeltaTime; } }
		public static float fixedTime { get { return s_FixedTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 1f / 3f;
		public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }
		public static int frameCount { get { return s_FrameCount; } }
		public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance(float dt)
		{
			if (dt > maximumDeltaTime) dt = maximumDeltaTime;
			if (dt < 0f) dt = 0f;
			s_FrameCount++;
			s_UnscaledDeltaTime = dt;
			s_UnscaledTime += dt;
			s_DeltaTime = dt * s_TimeScale;
			s_Time += s_DeltaTime;
			s_SmoothDeltaTime = s_SmoothDeltaTime * 0.8f + s_DeltaTime * 0.2f;
		}

		internal static void Reset()
		{
			s_Time = s_DeltaTime = s_UnscaledTime = s_UnscaledDeltaTime = s_FixedTime = s_LevelLoadTime = 0f;
			s_FrameCount = 0;
			s_TimeScale = 1f;
		}
	}
}
