/*
 * Anchors the UIPanel on the same GameObject to the nearest UICamera found among its parents, in
 * the editor as well as at runtime. Start applies the anchor once with zero offsets when
 * UseAutoAnchorToCamera is set. UpdateAnchor can be called later to apply it again.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RsUIWindowAutoAnchorToCamera : MonoBehaviour {

	public bool UseAutoAnchorToCamera = true;
	private bool PrevUseAutoAnchorToCamera = false;

	private Vector4 Normal_Anchor_Absolute = new Vector4(0, 0, 0, 0);
	private UIPanel mBasePanel;

	public UIPanel basePanel{
		get{
			if( mBasePanel == null ){
				mBasePanel = this.gameObject.GetComponent<UIPanel>();
			}
			return mBasePanel;
		}
	}

	private UICamera mTargetCamera;
	public UICamera targetCamera{
		get{
			if( mTargetCamera == null ){
				mTargetCamera = RsUtil.FindInParents<UICamera>( this.gameObject );
			}
			return mTargetCamera;
		}
	}


	void Awake () {
	}

	void Start () {
		UpdateAnchor();
	}
	
	public void UpdateAnchor () {
		if( UseAutoAnchorToCamera == true ){
			Update_PanelAnchorToParentCamera( Normal_Anchor_Absolute ); 
		}
	}

	void Update () {
	}
	

	//! RsUIWindowAutoAnchorToCamera 이하의 UI 들을 모두 Anchor 할때는 여기서 처리 합니다. 
	//! 상위에 UIRoot 가 안 붙어 있을때는 Anchor 가 정상적으로 작동하지 않습니다. 별도로 코드로 컨트롤 해야합니다. 
	public bool Update_PanelAnchorToParentCamera( Vector4 anchor_absolute )
	{
		UIPanel aAnchoTarget_Panel = this.gameObject.GetComponent<UIPanel>();
		if( aAnchoTarget_Panel != null )
		{
			// Panels with no clipping are switched to ConstrainButDontClip before the camera
			// check, so this change stays even when the method returns false.
			if( aAnchoTarget_Panel.clipping == UIDrawCall.Clipping.None )
			{
				aAnchoTarget_Panel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
			}
		}



		// 상위에 카메라가 있는지 검사 
		UICamera aTargetCamera = RsUtil.FindInParents<UICamera>( this.gameObject );
		if( aTargetCamera != null  )
		{
			basePanel.leftAnchor.target 	= aTargetCamera.transform;
			basePanel.rightAnchor.target 	= aTargetCamera.transform;
			basePanel.bottomAnchor.target 	= aTargetCamera.transform;
			basePanel.topAnchor.target 		= aTargetCamera.transform;
			
			// Each edge offset is floored: x is left, y right, z bottom and w top. For example,
			// 2.7 becomes 2 and -0.5 becomes -1.
			basePanel.leftAnchor.absolute 	= Mathf.FloorToInt( anchor_absolute.x );
			basePanel.rightAnchor.absolute 	= Mathf.FloorToInt( anchor_absolute.y );
			basePanel.bottomAnchor.absolute = Mathf.FloorToInt( anchor_absolute.z );
			basePanel.topAnchor.absolute 	= Mathf.FloorToInt( anchor_absolute.w );
			
			basePanel.UpdateAnchors();
			basePanel.UpdateAnchorsByRsUIWindow(); //<! <- 이 함수를 이용하여 Clipping Range 까지 Update 됩니다. 
			
			return true;
		}

		// With no UICamera among the parents, the anchor targets stay as they were.
		return false;
	}
}
