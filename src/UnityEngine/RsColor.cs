/*
 * Shared color constants, plus helpers that turn 0–255 channel integers into Unity's 0–1 floats:
 * 255, 128, 0 gives about 1, 0.502, 0, with alpha 1.
 */
using UnityEngine;

namespace UnityEngine
{
	public class RsColor
	{
		public static Color black = new Color(0, 0, 0);

		public static Color white = new Color(1, 1, 1);
		
		public static Color cameraFade = new Color(0.5f, 0.5f, 0.5f, 0);

		public static Color IntToColor(int r, int g, int b)
		{
			return new Color(r / 255.0f, g / 255.0f, b / 255.0f);
		}

		public static Color IntToColor(int r, int g, int b, int a)
		{
			return new Color(r / 255.0f, g / 255.0f, b / 255.0f, a / 255.0f);
		}
	}
}
