using UnityEngine;

/// <summary>
/// 두 가지 색을 쓰는 스프라이트 - 첫 색은 이 위젯, 두 번째 색은 SecondWidgets 에 칠한다
/// </summary>
public class RsUISpriteColors : MonoBehaviour
{
	public UIWidget[] SecondWidgets = new UIWidget[0];

	public Color SecondColor = Color.white;

	public void SetSecondColor(Color color)
	{
		SecondColor = color;
		for (int i = 0; i < SecondWidgets.Length; ++i)
		{
			if (SecondWidgets[i] != null)
				SecondWidgets[i].color = color;
		}
	}
}
