/*
 * Checks CameraExtensions.Corners for an orthographic camera at 1280x720 against the camera's own
 * viewport and screen mapping.
 */
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

namespace Game.Tests
{
	[Collection("Engine")]
	public class EngineMathTests
	{
		[Fact]
		public void OrthographicCornersMeetTheCameraViewportCorners()
		{
			EngineLoop.Reset();
			Screen.SetResolution(1280, 720, true);
			GameObject go = new GameObject("Cam");
			Camera cam = go.AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 5f;
			go.transform.position = new Vector3(2f, 3f, -10f);

			Vector3[] corners = CameraExtensions.Corners(cam);                 // bottom-left, top-left, top-right, bottom-right

			Assert.Equal(4, corners.Length);
			// The aspect is 1280/720 = 16/9, so the half-width is 5*16/9 ≈ 8.889. The left edge is
			// at 2-8.889 ≈ -6.889, and y runs from 3-5 = -2 to 3+5 = 8.
			Assert.Equal(2f - 5f * 16f / 9f, corners[0].x, 3);
			Assert.Equal(-2f, corners[0].y, 3);
			Assert.Equal(8f, corners[2].y, 3);
			Vector3 bottomLeft = cam.ViewportToWorldPoint(new Vector3(0f, 0f, 0f));
			Vector3 topRight = cam.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));
			Assert.True((corners[0] - bottomLeft).magnitude < 1e-3f);
			Assert.True((corners[2] - topRight).magnitude < 1e-3f);
			// The camera's own x and y, 10 units in front of it, land at the screen centre with
			// depth 10.
			Assert.Equal(new Vector3(640f, 360f, 10f), cam.WorldToScreenPoint(new Vector3(2f, 3f, 0f)));
			EngineLoop.Reset();
		}
	}
}
