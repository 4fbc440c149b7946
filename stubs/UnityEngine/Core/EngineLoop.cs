// Stand-in for the Unity engine (the player loop): one frame = time, async work and scene loads, FixedUpdate, Start, Update,
// Invoke timers, coroutines, LateUpdate, Destroy, end-of-frame coroutines. The player program and tests drive it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine.Internal
{
	public static class EngineLoop
	{
		static readonly Queue<Action> s_MainThread = new Queue<Action>();
		static float s_FixedAccumulator;
		static bool s_Quitting;

		public static float DefaultDeltaTime = 1f / 60f;

		// exceptions thrown by scripts (the engine logs them and goes on); tests may look at them
		public static readonly List<Exception> Errors = new List<Exception>();

		public static bool QuitRequested { get; private set; }

		public static void ReportException(Exception e)
		{
			lock (Errors)
				Errors.Add(e);
			Debug.LogException(e);
		}

		// work from other threads (network replies) run at the start of the next frame
		public static void Post(Action action)
		{
			lock (s_MainThread)
				s_MainThread.Enqueue(action);
		}

		static void RunPosted()
		{
			while (true)
			{
				Action a;
				lock (s_MainThread)
				{
					if (s_MainThread.Count == 0) return;
					a = s_MainThread.Dequeue();
				}
				try { a(); }
				catch (Exception e) { ReportException(e); }
			}
		}

		static MonoBehaviour[] Snapshot() { return Lifetime.s_Behaviours.ToArray(); }

		static bool Runs(MonoBehaviour mb) { return !mb.m_Destroyed && mb.m_Enabled && mb.m_Awoken && mb.m_GameObject.activeInHierarchy; }

		public static void Tick() { Tick(DefaultDeltaTime); }

		public static void Tick(float dt)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			RuntimeInitialize.BeforeFirstScene();
			RunPosted();
			AsyncOperation.RunPhase();
			RuntimeInitialize.AfterFirstScene();

			s_FixedAccumulator += Time.deltaTime;
			int steps = 0;
			while (s_FixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f && steps < 5)
			{
				s_FixedAccumulator -= Time.fixedDeltaTime;
				Time.s_FixedTime += Time.fixedDeltaTime;
				steps++;
				foreach (MonoBehaviour mb in Snapshot())
					if (Runs(mb) && mb.m_Started)
						Messages.CallLifecycle(mb, "FixedUpdate");
				Coroutines.RunFixedPhase();
			}
			if (steps == 5)
				s_FixedAccumulator = 0f;
			Physics.SendTriggers();

			foreach (MonoBehaviour mb in Snapshot())
				if (Runs(mb) && !mb.m_Started)
				{
					mb.m_Started = true;
					Messages.CallLifecycle(mb, "Start");
				}
			foreach (MonoBehaviour mb in Snapshot())
				if (Runs(mb) && mb.m_Started)
					Messages.CallLifecycle(mb, "Update");
			Invoker.RunPhase();
			Coroutines.RunUpdatePhase();
			foreach (MonoBehaviour mb in Snapshot())
				if (Runs(mb) && mb.m_Started)
					Messages.CallLifecycle(mb, "LateUpdate");
			Lifetime.ProcessPendingDestroys();
			Coroutines.RunEndOfFramePhase();
			Lifetime.ProcessPendingDestroys();
			if (QuitRequested && !s_Quitting)
				SendQuit();
		}

		public static void RunFrames(int count) { RunFrames(count, DefaultDeltaTime); }

		public static void RunFrames(int count, float dt)
		{
			for (int i = 0; i < count; i++)
				Tick(dt);
		}

		// game time advancing by dt per frame without waiting
		public static void RunSeconds(float seconds) { RunSeconds(seconds, DefaultDeltaTime); }

		public static void RunSeconds(float seconds, float dt)
		{
			float end = Time.time + seconds;
			while (Time.time < end && !QuitRequested)
				Tick(dt);
		}

		// frames paced to the wall clock (game time follows real time), until the condition holds or timeout real seconds pass
		public static bool RunUntil(Func<bool> condition, float timeoutSeconds)
		{
			Stopwatch sw = Stopwatch.StartNew();
			double last = 0;
			while (!condition())
			{
				if (sw.Elapsed.TotalSeconds >= timeoutSeconds || QuitRequested)
					return condition();
				double now = sw.Elapsed.TotalSeconds;
				double wait = DefaultDeltaTime - (now - last);
				if (wait > 0)
					Thread.Sleep(TimeSpan.FromSeconds(wait));
				now = sw.Elapsed.TotalSeconds;
				Tick((float)(now - last));
				last = now;
			}
			return true;
		}

		// frames paced to the wall clock for that many real seconds
		public static void RunRealTime(float seconds)
		{
			RunUntil(() => false, seconds);
		}

		// the coroutines now running, one line each (diagnostics)
		public static IEnumerable<string> RunningCoroutines() { return Coroutines.Describe(); }

		internal static void RequestQuit() { QuitRequested = true; }

		static void SendQuit()
		{
			s_Quitting = true;
			foreach (MonoBehaviour mb in Snapshot())
				if (!mb.m_Destroyed && mb.m_Awoken)
					Messages.CallLifecycle(mb, "OnApplicationQuit");
		}

		// the application going to/returning from background
		public static void SendPause(bool paused)
		{
			foreach (MonoBehaviour mb in Snapshot())
				if (Runs(mb))
					Messages.CallLifecycle(mb, "OnApplicationPause", paused);
		}

		public static void SendFocus(bool focused)
		{
			Application.isFocused = focused;
			foreach (MonoBehaviour mb in Snapshot())
				if (Runs(mb))
					Messages.CallLifecycle(mb, "OnApplicationFocus", focused);
		}

		// quit: OnApplicationQuit, then every object is destroyed (OnDisable, OnDestroy)
		public static void Shutdown()
		{
			if (Environment.GetEnvironmentVariable("UNITY_DEBUG_COROUTINES") == "1")
				foreach (string line in Coroutines.Describe())
					Console.Error.WriteLine("[coroutine] " + line);
			if (!s_Quitting)
				SendQuit();
			Lifetime.Reset();
		}

		// a fresh engine: no objects, clock at zero (tests)
		public static void Reset()
		{
			Lifetime.Reset();
			Coroutines.Reset();
			Invoker.Reset();
			AsyncOperation.Reset();
			UnityEngine.SceneManagement.SceneManager.Reset();
			Time.Reset();
			lock (s_MainThread) s_MainThread.Clear();
			lock (Errors) Errors.Clear();
			s_FixedAccumulator = 0f;
			QuitRequested = false;
			s_Quitting = false;
		}
	}
}
