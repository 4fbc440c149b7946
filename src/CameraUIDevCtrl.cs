/*
 * Developer panel that ties NGUI sliders to tuning values on the CameraCtrl singleton. Start
 * registers one change callback per slider, then init copies the camera's current values into the
 * sliders and labels. Each callback writes its slider value back to the camera and refreshes its
 * label from the camera. Zoom and move speed are scaled by ten; the buffer sliders pass their
 * values through unchanged.
 */
using UnityEngine;

public class CameraUIDevCtrl : MonoBehaviour 
{
	public UISlider slider_Zoom;
	public UISlider slider_Move;
	public UILabel label_Zoom_value;
	public UILabel label_Move_value;
	
	public UISlider slider_Buffer_X;
	public UISlider slider_Buffer_Y;
	public UISlider slider_Buffer_Speed;

	public UILabel label_Buffer_X_value;
	public UILabel label_Buffer_Y_value;
	public UILabel label_Buffer_Speed_value;
	
	CameraCtrl		cameraCtrl;

	void Start ()
	{
		slider_Zoom.onChange.Add ( new EventDelegate ( new EventDelegate.Callback( OnChangeZoomSlider) ) );
		slider_Move.onChange.Add ( new EventDelegate ( new EventDelegate.Callback ( OnChangeMoveSlider) ) );
		
		slider_Buffer_X.onChange.Add ( new EventDelegate ( new EventDelegate.Callback ( OnChangeSlider_BufferX) ) );
		slider_Buffer_Y.onChange.Add ( new EventDelegate ( new EventDelegate.Callback ( OnChangeSlider_BufferY) ) );
		slider_Buffer_Speed.onChange.Add ( new EventDelegate ( new EventDelegate.Callback ( OnChangeSlider_BufferSpeed) ) );

		init ();
	}

	void init()
	{
		cameraCtrl = CameraCtrl.instance;
		if ( cameraCtrl != null )
		{
			// This is the inverse of the handlers' ×10 scaling: a speed of 3.5 puts the slider at
			// 0.35.
			slider_Zoom.value = cameraCtrl.m_ZoomSpeed*0.1f;
			slider_Move.value  = cameraCtrl.MoveSpeed*0.1f;
		
			label_Zoom_value.text = cameraCtrl.m_ZoomSpeed+"";
			label_Move_value.text = cameraCtrl.MoveSpeed+"";
			
			slider_Buffer_X.value = cameraCtrl.ZoomBuffer.x;
			slider_Buffer_Y.value = cameraCtrl.ZoomBuffer.y;
			slider_Buffer_Speed.value = cameraCtrl.ZoomSpeed_Buffer_Out;
			
			label_Buffer_X_value.text 		= cameraCtrl.ZoomBuffer.x+"";
			label_Buffer_Y_value.text 		= cameraCtrl.ZoomBuffer.y+"";
			label_Buffer_Speed_value.text 	= cameraCtrl.ZoomSpeed_Buffer_Out+"";
		}

		string info = "PixelSize : "+tk2dCamera.PIXEL_SIZE+" /  UIPixelSize : "+tk2dCamera.UI_PIXELSIZE;
		info = info+" / "+Application.platform;
	}

	void OnChangeZoomSlider()
	{
		// Re-fetches the singleton on every change, so a replaced CameraCtrl is picked up.
		cameraCtrl = CameraCtrl.instance;
		if ( cameraCtrl != null && label_Zoom_value != null)
		{
			// The slider range of 0 to 1 maps to a speed of 0 to 10; 0.35 gives 3.5.
			cameraCtrl.m_ZoomSpeed = slider_Zoom.sliderValue*10;
			label_Zoom_value.text = cameraCtrl.m_ZoomSpeed+"";
		}
	}


	void OnChangeMoveSlider()
	{
		cameraCtrl = CameraCtrl.instance;
		if ( cameraCtrl != null && label_Move_value != null)
		{
			cameraCtrl.MoveSpeed = slider_Move.sliderValue*10;
			label_Move_value.text = cameraCtrl.MoveSpeed+"";
		}
	}
	
	void OnChangeSlider_BufferX()
	{
		// Unlike the speed handlers, this looks up the singleton only while no controller is
		// cached.
		if ( cameraCtrl == null ) 	cameraCtrl = CameraCtrl.instance;
		if ( cameraCtrl != null && label_Buffer_X_value != null)
		{
			// Copies the whole Vector2, replaces one axis and writes it back, so the Y buffer
			// keeps its value.
			Vector2 buffer = cameraCtrl.ZoomBuffer;
			buffer.x = slider_Buffer_X.value;
			
			cameraCtrl.ZoomBuffer = buffer;
			// The label shows the value read back from the camera, not the raw slider value.
			label_Buffer_X_value.text = cameraCtrl.ZoomBuffer.x+"";
		}
	}
	
	void OnChangeSlider_BufferY()
	{
		if ( cameraCtrl == null ) 	cameraCtrl = CameraCtrl.instance;
		if ( cameraCtrl != null && label_Buffer_Y_value != null)
		{
			Vector2 buffer = cameraCtrl.ZoomBuffer;
			buffer.y = slider_Buffer_Y.value;
			
			cameraCtrl.ZoomBuffer = buffer;
			label_Buffer_Y_value.text = cameraCtrl.ZoomBuffer.y+"";
		}
	}
	
	void OnChangeSlider_BufferSpeed()
	{
		if ( cameraCtrl == null ) 	cameraCtrl = CameraCtrl.instance;
		if ( cameraCtrl != null && label_Buffer_Speed_value != null)
		{
			// Written unscaled, unlike the speed sliders.
			cameraCtrl.ZoomSpeed_Buffer_Out = slider_Buffer_Speed.value;
			label_Buffer_Speed_value.text = cameraCtrl.ZoomSpeed_Buffer_Out+"";
		}
	}
}
