/*
 * Plain holder for zoom values and a camera position.
 */
using UnityEngine;
public class RsCameraProperty  {

	public float Zoomfactor;
	public float ZoomScale;
	public Vector2 ZoomVector;
	public Vector3 CamPosition;

	public RsCameraProperty()
	{
	}
}
