/*
 * Plays show tweens for the edit UI. EditModeCommonCtrl plays every tweener forward. OnComplete
 * rewinds each one and re-enables it, so the next play starts from the beginning. EditPanelCtrl
 * does the same for a single tweener.
 */
using UnityEngine;
using ZenteDex;
public class EditModeCommonCtrl : MonoBehaviour {
    public static EditModeCommonCtrl instance;
	public UITweener[] tweener;	
	
	void Awake()
	{
		instance = this;
	}
	
	public void ShowUI()
	{
		for (int i = 0; i < tweener.Length; i++) 
		{
			tweener[i].PlayForward();	
		}
	}
	
	public void OnComplete()
	{
		for(int i =0; i < tweener.Length; i++)
		{
			tweener[i].ResetToBeginning();	
			tweener[i].enabled = true;
		}
	}
}

	public class EditPanelCtrl : MonoBehaviour {
		public UITweener tweener;
		public UIButton Button_Save;
		public void PlayTween()
		{
			tweener.PlayForward();	
		}
		
		public void OnComplete()
		{
			tweener.ResetToBeginning();	
			tweener.enabled = true;
		}
	}
