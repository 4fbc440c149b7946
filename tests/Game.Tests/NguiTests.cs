using UnityEngine;
using UnityEngine.Internal;
using Xunit;

namespace Game.Tests
{
	[Collection("Engine")]
	public class NguiTests
	{
		[Fact]
		public void ClickingTheSaveButtonRunsTheEditPanelsTween()
		{
			EngineLoop.Reset();
			try
			{
				GameObject root = new GameObject("UI Root");
				root.AddComponent<UIRoot>();
				root.AddComponent<UIPanel>();

				// The edit panel as its prefab holds it: the panel slides in by its tween when Button_Save
				// is clicked (the button's onClick calls EditPanelCtrl.PlayTween by name).
				GameObject panel = NGUITools.AddChild(root);
				panel.name = "EditPanel";
				EditPanelCtrl ctrl = panel.AddComponent<EditPanelCtrl>();
				TweenPosition tween = panel.AddComponent<TweenPosition>();
				tween.from = new Vector3(0f, -200f, 0f);
				tween.to = Vector3.zero;
				tween.duration = 0.5f;
				tween.enabled = false;
				ctrl.tweener = tween;

				GameObject save = NGUITools.AddChild(panel);
				save.name = "Button_Save";
				save.AddComponent<UISprite>();
				save.AddComponent<BoxCollider>();
				ctrl.Button_Save = save.AddComponent<UIButton>();
				EventDelegate.Add(ctrl.Button_Save.onClick, new EventDelegate(ctrl, "PlayTween"));
				EngineLoop.RunFrames(1);
				Assert.False(tween.enabled);

				UICamera.SimulateClick(save);
				Assert.True(tween.enabled);
				EngineLoop.RunSeconds(0.25f);
				Assert.InRange(panel.transform.localPosition.y, -190f, -10f);     // half way up
				EngineLoop.RunSeconds(0.5f);

				Assert.False(tween.enabled);                                        // finished
				Assert.Equal(0f, panel.transform.localPosition.y);
				Assert.Null(UICamera.currentTouch);
				Assert.Same(save, UICamera.selectedObject);
				Assert.Empty(EngineLoop.Errors);
			}
			finally
			{
				UICamera.ClearAllTouch(UICamera.eClear.All);
				EngineLoop.Reset();
			}
		}
	}
}
