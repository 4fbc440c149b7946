/*
 * Passes press, drag and scroll messages received by this object to the attached object of
 * ObjectManager or to CameraCtrl. Each call does nothing when its target singleton is missing.
 */
using UnityEngine;
using ZenteDex;
public class DragAreaCtrl : MonoBehaviour {

	void OnTriggerEnter2D( Collider2D other){
			
	}
	
	void OnPress(bool isDown)
	{
		try
		{
			if (ObjectManager.instance == null)
			{
				return;
			}

			if (ObjectManager.instance.attachObject == null)
			{
				return;
			}
			
			// Press down starts handling of the attached object. Release calls OnReleaseObject
			// with false.
			if (isDown)
			{
				ObjectManager.instance.attachObject.OnDownObject();
			}
			else
			{
				ObjectManager.instance.attachObject.OnReleaseObject(false);
			}
		}
		catch (System.Exception ex)
		{	
			// Exceptions are always swallowed here. They are reported only when the network kind
			// is Valrinor.
			if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
			{
				RsUtil.Fabric_ExceptionTrace(ex.ToString(), ex.ToString(), ex.StackTrace);
			}
		}
	}
	
	void OnDrag( Vector2 delta){
		if (ObjectManager.instance != null) 
		{
			ObjectManager.instance.OnDrag(delta);
		}
	}

	void OnScroll( float delta)
	{
		if (CameraCtrl.instance != null) 
		{
			CameraCtrl.instance.OnScroll(delta);
		}
	}
}
