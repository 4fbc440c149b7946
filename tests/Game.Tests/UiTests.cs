/*
 * Four engine tests exercise UI code. Screen types are found by name through Script and driven by
 * reflection through Call. The remaining tests use the layout, spine handler and global-common
 * types directly. Each test resets EngineLoop before and after it runs. A test builds its objects
 * inactive, wires their fields, then activates them and runs frames, and most of them end by
 * requiring EngineLoop.Errors to be empty.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

namespace Game.Tests
{
	[Collection("Engine")]
	public class UiTests
	{
		// screens looked up by name, so this file builds while they are still left out of the build
		static Type Script(string name)
		{
			// Failing here, with the type's name, stops the test before a null type causes a less
			// clear failure later.
			Type t = TypeFinder.Find(name);
			Assert.True(t != null, name + " is not in the build");
			return t;
		}

		static void Call(object target, string method, params object[] args)
		{
			// A Type target means a static method; any other target means an instance method on
			// its runtime type.
			Type type = target as Type ?? target.GetType();
			// The arguments' runtime types select the overload, so no argument may be null.
			Type[] argTypes = Array.ConvertAll(args, a => a.GetType());
			MethodInfo m = type.GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static, null, argTypes, null);
			Assert.True(m != null, type.Name + "." + method + " not found");
			// Static methods are invoked with a null instance.
			m.Invoke(target is Type ? null : target, args);
		}

		[Fact]
		public void LevelUpResultWindowShowsTheLevelAndRewardOfItsContext()
		{
			EngineLoop.Reset();
			try
			{
				// The level-up result window as its prefab holds it: two labels it fills when shown.
				GameObject go = new GameObject("CHR_LevelUP_Result");
				// While the object is inactive, the window's Awake and OnEnable wait until the
				// object is activated below, and by then both label fields are set.
				go.SetActive(false);
				Component window = go.AddComponent(Script("RsUIWindowLevelUpResult"));
				UILabel level = NGUITools.AddChild(go).AddComponent<UILabel>();
				UILabel reward = NGUITools.AddChild(go).AddComponent<UILabel>();
				// The window's type is known only at run time, so its fields are set by
				// reflection.
				window.GetType().GetField("m_txtLevel").SetValue(window, level);
				window.GetType().GetField("m_txtReward").SetValue(window, reward);
				go.SetActive(true);
				EngineLoop.RunFrames(1);

				// The server's level-up info goes into the window's context (CDLevelUpResult), then
				// the window is shown the way the request code shows it.
				object info = Activator.CreateInstance(Script("ZenteDex.Network.ResLevelUpInfo"));
				// Level 7 and reward 30 are expected back as the label texts "7" and "30".
				info.GetType().GetField("Level").SetValue(info, 7);
				info.GetType().GetField("LevelUpRewardValue").SetValue(info, 30);
				Call(window, "SetLevelUpResultWindow", info);
				Call(Script("RsUIWindow"), "ShowWindow", window);
				EngineLoop.RunFrames(2);

				Assert.True((bool)window.GetType().GetProperty("IsShowWindow").GetValue(window));
				Assert.True(go.activeSelf);
				Assert.Equal("7", level.text);
				Assert.Equal("30", reward.text);
				Assert.Empty(EngineLoop.Errors);
			}
			finally
			{
				EngineLoop.Reset();
			}
		}

		/// <summary>
		/// The fixed key 7 is what layout.GetLayoutItem(7) looks up.
		/// </summary>
		class KeyedData : RsUILayoutItem.DrawData
		{
			public override long UniqueKey => 7;
		}

		[Fact]
		public void ALayoutItemMovedToAnotherGroupStaysRegisteredInItsLayout()
		{
			EngineLoop.Reset();
			try
			{
				GameObject go = new GameObject("Layout");
				go.SetActive(false);
				RsUILayout layout = go.AddComponent<RsUILayout>();
				RsUILayoutGroup from = new RsUILayoutGroup(layout, eRsLayoutDir.Vertical, "From", eRsLayoutAlign.TopLeft);
				RsUILayoutGroup to = new RsUILayoutGroup(layout, eRsLayoutDir.Vertical, "To", eRsLayoutAlign.TopLeft);
				RsUILayoutItem item = new RsUILayoutItem(layout, null, new KeyedData());
				from.AttachChild(item, -1);

				// The item is attached to the second group without first being detached from the
				// first group.
				to.AttachChild(item, -1);

				Assert.True(to.IsInChildren(item));
				Assert.False(from.IsInChildren(item));
				Assert.Contains(item, layout.GetLayoutItems());
				Assert.Same(item, layout.GetLayoutItem(7));
			}
			finally
			{
				EngineLoop.Reset();
			}
		}

		[Fact]
		public void TwoSpineEventHandlersOfOneNameBothEnableAndTheNameFindsOne()
		{
			EngineLoop.Reset();
			try
			{
				// Two clones of one prefab carry the same name.
				new GameObject("sui_fade(Clone)").AddComponent<RsUISpineEventHandler>();
				// Both handlers share one name; the lookup by that name is expected to return the
				// second one.
				RsUISpineEventHandler second = new GameObject("sui_fade(Clone)").AddComponent<RsUISpineEventHandler>();
				EngineLoop.RunFrames(1);

				Assert.Empty(EngineLoop.Errors);
				Assert.Same(second, RsUISpineEventHandler.GetHandler("sui_fade(Clone)"));
			}
			finally
			{
				EngineLoop.Reset();
			}
		}

		[Fact]
		public void WaitingOnTheResourceLoadingEndsOnceItsTasksHaveRun()
		{
			EngineLoop.Reset();
			try
			{
				GameObject go = new GameObject("UI_Common");
				go.SetActive(false);
				RsUIGlobalCommon common = go.AddComponent<RsUIGlobalCommon>();
				bool loaded = false;
				// The first MoveNext of this iterator sets loaded and then yields once.
				IEnumerator Load() { loaded = true; yield return null; }
				Assert.True(common.ResourceLoadingTaskGroup(new RsTask_Enumerator(Load())));

				IEnumerator wait = common._WaitResourceLoadingTaskGroup();
				int frames = 0;
				// MoveNext comes first in the condition, so the loop ends either when the wait
				// finishes or after 100 frames; the assert below tells the two apart.
				while (wait.MoveNext() && frames < 100)
				{
					EngineLoop.RunFrames(1);
					frames++;
				}

				Assert.True(loaded);
				Assert.True(frames < 100, "the wait did not end after the loading");
				Assert.Empty(EngineLoop.Errors);
			}
			finally
			{
				EngineLoop.Reset();
			}
		}
	}
}
