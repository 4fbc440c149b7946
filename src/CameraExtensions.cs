/*
 * Works out the view rectangle of an orthographic camera. The rectangle is centred on the camera,
 * 2 × orthographicSize tall and as wide as the screen's aspect ratio allows. For example, size 5
 * on a 1920x1080 screen gives 10 by about 17.78.
 */
using UnityEngine;

public static class CameraExtensions {
	public static Bounds OrthographicBounds( this Camera camera ) {
		float screenAspect = Screen.width / (float)Screen.height;
		float cameraHeight = camera.orthographicSize * 2;
		Bounds bounds = new Bounds( camera.transform.position, new Vector3( cameraHeight * screenAspect, cameraHeight, 0 ));
		return bounds;
	}

	public static Vector3[] Corners(Camera camera) {
		Bounds bound = OrthographicBounds (camera);
		float width = bound.size.x;
		float height = bound.size.y;
		Vector3 O1 = bound.center; Vector3 O2 = bound.center;
		Vector3 O3 = bound.center; Vector3 O4 = bound.center;
		O1.x += width/2;	O1.y += height/2; 
		O2.x -= width/2;	O2.y += height/2; 
		O3.x += width/2; 	O3.y -= height/2; 
		O4.x -= width/2; 	O4.y -= height/2;
		// The order is bottom-left, top-left, top-right, bottom-right.
		return new Vector3[] {O4,O2,O1,O3};
	}
}
