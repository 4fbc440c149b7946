using UnityEngine;

// SwipeToggle 과 연결 되어있는 UIToggelObjects 는 SwipeToggle 값에 의해 실행 되는 윈도우 생설 삭제를 관장한다
public class RsUIToggledObjects : UIToggledObjects 
{
	/// <summary>
	/// Set only in play mode. In the editor it stays null and the base toggle behaviour is used.
	/// </summary>
	RsUISwipeToggle swipeToggle;

	protected override void Awake ()
	{
		if( Application.isPlaying )
		{
			swipeToggle = GetComponent<RsUISwipeToggle>();
		}

		// With a swipe toggle, its change event drives Toggle and base Awake is skipped.
		if( swipeToggle !=  null )
		{
			EventDelegate.Add(swipeToggle.onChange, Toggle);
		}
		else
		{
			base.Awake();
		}
	}

	public override void Toggle ()
	{
		// swipe toggle 이 연결 되어있으면 내부에서 인자 값 변경은 하지 않는다
		if( null != swipeToggle  )
		{
			if ( enabled )
			{
				for ( int i = 0; i < activate.Count; ++i )
					Set( activate[i], swipeToggle.value, false );
				
				for ( int i = 0; i < deactivate.Count; ++i )
					Set( deactivate[i], !swipeToggle.value, false );
			}
		}
		else
		{
			base.Toggle();
		}
	}

	protected override void Set(GameObject go, bool state, bool instant)
	{
		if( go != null )
		{
			// 스크롤 뷰 performer 에서 instant = true 를 주고 ToggleObjects 를 수행 하니 사용 안함
			if( null != swipeToggle  )
			{
				RsUtil.SetActiveWithTweenPlayer( go, state );
			}
			else
			{
				RsUtil.SetActiveWithTweenPlayer( go, state, instant );

			}
		}
	}

	/// <summary>
	/// Shows the activate list and hides the deactivate list when active is true, the reverse when
	/// false.
	/// </summary>
	public override void SetActive(bool active, bool instant = false)
	{
		for (int i = 0; i < activate.Count; ++i)
			Set(activate[i], active, instant);

		for (int i = 0; i < deactivate.Count; ++i)
			Set(deactivate[i], !active, instant);
	}
}
