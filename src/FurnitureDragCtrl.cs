/*
 * Routes gestures on a sprite. A drag moves the attached object only when one is attached, edit
 * mode is on and furniture is selected; otherwise it pans the camera. Zoom uses OnZoom on iPhone
 * and Android and OnScroll elsewhere.
 */
using UnityEngine;

public class FurnitureDragCtrl : MonoBehaviour 
{
	public tk2dBaseSprite m_SpriteObject;

	void Awake () 
	{
		// m_SpriteObject must be assigned before Awake.
		m_SpriteObject.dragHandler += DragHandler;
		m_SpriteObject.pressHandler += PressHandler;
		m_SpriteObject.zoomHandler += ZoomHandler;
	}

	public void PressHandler(tk2dBaseSprite sprite, bool pressed)
	{	
	}

	public void DragHandler( Vector2 delta ) 
	{
		if(ObjectManager.instance.attachObject != null)
		{
			Debug.Log(gameObject.name + " / " + ObjectManager.instance.attachObject.gameObject.name);
		}
		if (ObjectManager.instance.attachObject != null && ObjectManager.instance.isEditMode && 
		    ObjectManager.instance.selectedFurniture )
		{
			ObjectManager.instance.OnDrag(delta);
		}
		else
		{
			CameraCtrl.instance.OnDragCamera(delta);
		}
		
	}

	public void ZoomHandler( float delta )
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			CameraCtrl.instance.OnZoom(delta);
		}
		else
		{
			CameraCtrl.instance.OnScroll(delta);
		}
	}
}
