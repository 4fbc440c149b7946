/*
 * Keeps a camera inside the area it could see when init ran. init records the world-space corners
 * of the starting view as fixed limits. SetBoundZoom runs once per frame: it pans the target by
 * the mouse drag, takes the corners of the view again, and pushes the camera back by any overshoot
 * past a limit. init must run before SetBoundZoom, or there are no recorded limits to clamp
 * against.
 */
using UnityEngine;
public class BoundZoom {
	public float maxZoom;
	public float minZoom;
	/// <summary>
	/// The default of -1 flips drag direction, so the view moves opposite to the mouse.
	/// </summary>
	public float panSpeed = -1f;
	
	// Bounds
	private Vector3 bottomLeft;
	private Vector3 topRight;
	private float cameraMaxY;
	private float cameraMinY;
	private float cameraMaxX;
	private float cameraMinX;
	
	public BoundZoom ()
	{
		
	}
	
	/// <summary>
	/// Using -camera z as screen depth puts both corners on the plane z = 0 when the camera sits at
	/// negative z facing +z.
	/// </summary>
	public void init(Camera camera){
		topRight = camera.ScreenToWorldPoint(new Vector3(camera.pixelWidth, camera.pixelHeight, -camera.transform.position.z));
		bottomLeft = camera.ScreenToWorldPoint(new Vector3(0, 0, -camera.transform.position.z));
		
		cameraMaxX = topRight.x;
		cameraMaxY = topRight.y;
		cameraMinX = bottomLeft.x;
		cameraMinY = bottomLeft.y;
	}
	
	public void	SetBoundZoom (Camera camera , GameObject target )
	{
		// Pans only while the left button is held. The per-frame mouse axis delta is scaled by
		// panSpeed.
		if (Input.GetMouseButton(0)) { // if we are dragging our mouse, let's move the camera around
			float dragSpeedX = Input.GetAxis("Mouse X") * panSpeed;
			float dragSpeedY = Input.GetAxis("Mouse Y") * panSpeed;
			target.transform.Translate(dragSpeedX , dragSpeedY, 0);
		}
		
		// update the corners
		topRight = camera.ScreenToWorldPoint(new Vector3(camera.pixelWidth, camera.pixelHeight, -camera.transform.position.z));
		bottomLeft = camera.ScreenToWorldPoint(new Vector3(0, 0, -camera.transform.position.z));
		
		// Correct camera if it goes off-bounds
		if (topRight.x > cameraMaxX) {
			camera.transform.position = new Vector3(camera.transform.position.x - (topRight.x - cameraMaxX), camera.transform.position.y, camera.transform.position.z);
		}
		if (topRight.y > cameraMaxY) {
			camera.transform.position = new Vector3(camera.transform.position.x, camera.transform.position.y - (topRight.y - cameraMaxY), camera.transform.position.z);
		}
		if (bottomLeft.x < cameraMinX) {
			camera.transform.position = new Vector3(camera.transform.position.x + (cameraMinX - bottomLeft.x), camera.transform.position.y, camera.transform.position.z);
		}
		if (bottomLeft.y < cameraMinY) {
			camera.transform.position = new Vector3(camera.transform.position.x, camera.transform.position.y + (cameraMinY - bottomLeft.y), camera.transform.position.z);
		}
	}
	
	
}
