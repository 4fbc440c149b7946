/*
 * Sets a confirm button's enabled state. OnEnable sets the first state from the tutorial and
 * skin-edit flags. After that, Update calls CheckState every frame, which changes the button only
 * in Shop_Edit or RoomEdit mode while an EditAreaCtrl exists.
 */
using UnityEngine;

public class ConfirmBtnCtrl : MonoBehaviour {
	RsUIButton button;

	void Awake()
	{
		button = GetComponent<RsUIButton>();
	}

	void Update () {
		CheckState();
	}

	void OnEnable()
	{
		if (Constants.IsStartTutorial){
			button.isEnabled = false;
		}
		else if ( RsFieldSkinManager.instance != null && ! RsFieldSkinManager.instance.isShowSkinEdit ) {
			button.isEnabled = true;
		}
		else {
			button.isEnabled = false;
		}
	}	

	/// <summary>
	/// While the skin editor is shown, nothing changes. With no skin manager, the same placement
	/// check runs unguarded. A blocked placement disables the button, including during the
	/// tutorial.
	/// </summary>
	public void CheckState()
	{
		if (RsUIMode.Current == eRsUIMode.Shop_Edit || RsUIMode.Current == eRsUIMode.RoomEdit)
		{
			if (EditAreaCtrl.instance != null)
			{
				if (RsFieldSkinManager.instance != null)
				{
					if ( ! RsFieldSkinManager.instance.isShowSkinEdit )
					{
						if (EditAreaCtrl.instance.isItemOnImpossible)
						{
							button.isEnabled = false;
						}
						else
						{
							// During the tutorial, this path leaves the current state as it is
							// instead of enabling the button.
							if (Constants.IsStartTutorial)
							{
								return;
							}	
							else 
							{
								button.isEnabled = true;
							}	
						}
					}
				}
				else
				{
					if (EditAreaCtrl.instance.isItemOnImpossible)
					{
						button.isEnabled = false;
					}
					else
					{
						if (Constants.IsStartTutorial)
						{
							return;
						}	
						else 
						{
							button.isEnabled = true;
						}	
					}
				}
			}
		}
	}
}
