/*
 * Builds the food password keypad by hand under a UI root, clicks one key, and checks that
 * CDFoodPassword stores that key's index as the first password. CDFoodPassword.Get is shared, so
 * the password is cleared both before and after the test, and touches are cleared too.
 */
using UnityEngine;
using UnityEngine.Internal;
using ZenteDex.GameContext;
using Xunit;

namespace Game.Tests
{
	[Collection("Engine")]
	public class NguiTests
	{
		[Fact]
		public void ClickingAKeypadKeyEntersItsNumber()
		{
			EngineLoop.Reset();
			CDFoodPassword.Get.ClearPassword();
			try
			{
				GameObject root = new GameObject("UI Root");
				root.AddComponent<UIRoot>();
				root.AddComponent<UIPanel>();

				// The food lock keypad window: on start it wires each key's onClick to
				// OnButton_NumberKeypad with the key's index as argument.
				GameObject window = NGUITools.AddChild(root);
				window.name = "FoodPasswordKeypad";
				RsUIWindowFoodPasswordKeypad keypad = window.AddComponent<RsUIWindowFoodPasswordKeypad>();
				for (int i = 0; i < keypad.m_keypadButton.Length; i++)
				{
					GameObject key = NGUITools.AddChild(window);
					key.name = "Btn_Key" + i;
					key.AddComponent<UISprite>();
					key.AddComponent<BoxCollider>();
					keypad.m_keypadButton[i] = key.AddComponent<UIButton>();
				}
				// One frame runs Start, which wires the keys. Without it the click would reach no
				// handler.
				EngineLoop.RunFrames(1);
				Assert.False(CDFoodPassword.Get.IsHavePassword_01);

				// Key index 3 must come out as the digit "3".
				Assert.True(UICamera.SimulateClick(keypad.m_keypadButton[3].gameObject));

				Assert.True(CDFoodPassword.Get.IsHavePassword_01);
				Assert.Equal("3", CDFoodPassword.Get.PasswordNumber_01);
				Assert.False(CDFoodPassword.Get.IsHavePassword_02);
				// No error was logged while the click was handled.
				Assert.Empty(EngineLoop.Errors);
			}
			finally
			{
				CDFoodPassword.Get.ClearPassword();
				UICamera.ClearAllTouch(UICamera.eClear.All);
				EngineLoop.Reset();
			}
		}
	}
}
