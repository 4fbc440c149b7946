/*
 * Keeps a static registry of each enabled RsUITouchHider so HideAll can close them together.
 * OnEnable adds a weak reference, and OnDisable removes it along with any reference whose target
 * is gone. HideAll closes each enabled, active hider: a window through RsUIWindow.CloseWindow, a
 * prefab root through SelfDisable, anything else by deactivating its GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class RsUITouchHider : MonoBehaviour 
{
	static List<System.WeakReference> msTouchHiderList = new List<System.WeakReference>();

	static void AddTouchHider( RsUITouchHider hider )
	{
		msTouchHiderList.Add( new System.WeakReference( hider ) );
	}

	static void RemoveTouchHider( RsUITouchHider hider )
	{
		// Matches are gathered first and removed afterwards, since removing while walking the list
		// forward would skip the element after each removal.
		List<System.WeakReference> removeList = new List<System.WeakReference>();
		for( int i = 0; i < msTouchHiderList.Count; ++i )
		{
			System.WeakReference reference = msTouchHiderList[i];
			if( reference != null )
			{
				if( reference.Target != null )
				{
					RsUITouchHider target = reference.Target as RsUITouchHider ;
					if( hider == target )
					{
						removeList.Add( reference );
					}
				}
				else if( reference.Target == null )
				{
					removeList.Add( reference );
				}
			}	
		}

		for( int i = 0; i < removeList.Count; ++i )
		{
			System.WeakReference reference = removeList[i];
			msTouchHiderList.Remove( reference );	
		}
	}


	public static void HideAll()
	{
		List<System.WeakReference> hiderList = new List<System.WeakReference>();

		// Iterates a copy because deactivating a hider fires its OnDisable, which removes entries
		// from msTouchHiderList mid-loop.
		hiderList.AddRange( msTouchHiderList );

		for( int i = 0; i < hiderList.Count; ++i )
		{
			System.WeakReference reference = hiderList[i];

			if( reference != null )
			{
				if( reference.Target != null )
				{
					RsUITouchHider hider = reference.Target as RsUITouchHider ;
					if( hider != null && hider.enabled && hider.gameObject.activeSelf )
					{
						// window 가 아닌 객체는 강제 비활성 하고 윈도우 일때에만 closeWindow 함수 호출 해 줘야 window removeProc 이 호출 된다 
						RsUIWindow window = hider.GetComponent<RsUIWindow>();
						if( window != null )
						{
							RsUIWindow.CloseWindow( window );
						}
						else
						{
							RsUIPrefabAttachRoot root = hider.GetComponent<RsUIPrefabAttachRoot>();
							if( root != null )
							{
								root.SelfDisable();

							}
							else
							{
								hider.gameObject.SetActive( false );

							}
						}
					}
				}
			}
		}
	}

	void OnEnable()
	{
		AddTouchHider( this );
	}
	
	void OnDisable()
	{
		RemoveTouchHider( this );
	}
	
}
