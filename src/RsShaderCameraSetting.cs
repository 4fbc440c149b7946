/*
 * Before each render of its GameObject's camera, publishes that camera's view matrix and its
 * inverse as global shader matrices, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RsShaderCameraSetting : MonoBehaviour
{
	void Awake()
	{
		myCamera = gameObject.GetComponent<Camera>();
	}

	void OnPreRender()
	{
		if(myCamera != null)
		{
			Shader.SetGlobalMatrix("_Camera2World", myCamera.cameraToWorldMatrix);
			Shader.SetGlobalMatrix("_World2Camera", myCamera.worldToCameraMatrix);
		}
	}
	
	Camera myCamera;
}
