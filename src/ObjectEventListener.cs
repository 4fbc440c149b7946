/*
 * When the object wakes, it takes its sprite (the assigned one, or else the tk2dBaseSprite on the
 * same GameObject) and subscribes the handlers DragHandler, PressHandler and ZoomHandler to its
 * drag, press and zoom events.
 */
using UnityEngine;
using ZenteDex;


public class ObjectEventListener : ObjectBase {

	public tk2dBaseSprite m_SpriteObject;
	
	protected override void Awake ()
	{
		base.Awake();
		
		if( m_SpriteObject == null )
		{
			m_SpriteObject = GetComponent< tk2dBaseSprite >();
		}
		
		m_SpriteObject.dragHandler += DragHandler;
		m_SpriteObject.pressHandler += PressHandler;
		m_SpriteObject.zoomHandler += ZoomHandler;
	}
}
