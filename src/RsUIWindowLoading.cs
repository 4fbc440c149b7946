/*
 * Runs the loading screen. ProgressValue turns a 0–1 fraction into the percent stored in
 * CDLoading. Loading images come from CDLoading.GetRandomImageUrl. While the object is inactive,
 * only the first image is set. While it is active, a coroutine rotates the images, either on a
 * timer or, when m_Buttons is visible, by left and right presses through m_NextImage.
 * m_IsHaveLoadingImageCoroutine stops a second rotation from starting, and is cleared on hide and
 * disable.
 */
using UnityEngine;
using System.Collections;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;


/// <summary>
/// UI 로딩 윈도우
/// </summary>
[ContextLink( typeof( CDLoading ) )]
public class RsUIWindowLoading : RsUIWindow
{
	private eRsSceneType m_loadingSceneType;
	public float ProgressValue
	{
		set
		{
			// For example, 0.42 gives a CurPercent of 42 out of a MaxPercent of 100.
			CDLoading.Get.CurPercent = value * 100f;
			CDLoading.Get.MaxPercent = 100f;
		}
	}

	public RsUIUrlImageLoader ImageLoader;
	/// <summary>
	/// Stays Max until InitByLoadingScene sets it.
	/// </summary>
	Type_LoadingType m_loadingType = Type_LoadingType.Max;
	public GameObject m_Buttons;
	/// <summary>
	/// Holds the pending button step: -1, +1, or 0 for none. The coroutine consumes the step and
	/// resets it to 0.
	/// </summary>
	int m_NextImage;

	//첫 다운로드 체크
	private bool isFirstDownload = false;

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
        
        RsNetworkTypeChecker.Get.Start();

        SetContext( CDLoading.Get );
		CDLoading.Get.UpdateVersoinText();

		RsUtil.SetActive( m_Buttons, false );
    }


    protected override void OnShowAfter()
	{
		base.OnShowAfter();

		// Stays false when no patcher instance exists.
		isFirstDownload = false;
		if( null != RsPatcher.Instance) {
			isFirstDownload = RsPatcher.Instance.isFirstDownload;
		}

		SettingLoadingImage();
    }


	protected override void OnHideBefore()
	{
		base.OnHideBefore();

		m_IsHaveLoadingImageCoroutine = false;
		// Stops the rotation, and clears the flag so the next SettingLoadingImage can start a new
		// one.
		StopAllCoroutines();

        // Runtime 에서 멀티스레딩으로 받아온 텍스쳐 -> Destroy()가 되지 않아 게임 재시작 시 텍스쳐는 남아있는 상태로 리소스만 손실되서 UI텍스쳐 사라지는 현상이 발생함.
        RsUtil.SetProfileImage(null, ImageLoader, null, false, true, null, true );
	}

    private void OnDisable()
    {
		// OnDisable also runs when the object is deactivated, which stops its coroutines, so the
		// flag is cleared to let the rotation restart.
		m_IsHaveLoadingImageCoroutine = false;
	}

    public void InitByLoadingScene( eRsSceneType SceneType, Type_LoadingType loadingType )
	{
		m_loadingSceneType = SceneType;
		m_loadingType = loadingType;
		SettingLoadingImage();
	}

	public void SettingLoadingImage()
	{
		if( ImageLoader != null )
		{
			// A coroutine cannot start on an inactive object, so only the first image is set
			// directly.
			if(!this.gameObject.activeInHierarchy)
			{
				LoadingImage[] images = CDLoading.Get.GetRandomImageUrl(m_loadingType);
				if (null != images && 0 < images.Length)
				{
					RsUtil.SetProfileImage(images[0].imageUrl, ImageLoader, null, false, true);
				}
			}
			else if( !m_IsHaveLoadingImageCoroutine )
			{
				LoadingImage[] images = CDLoading.Get.GetRandomImageUrl( m_loadingType );
				if( null != images && 0 < images.Length )
				{
					// 로딩 이미지 체크
					m_IsHaveLoadingImageCoroutine = false;
					StopAllCoroutines();
					StartCoroutine( _LoadingImage( images ) );
				}
			}
		}
	}
	
	private bool m_IsHaveLoadingImageCoroutine = false;
	private IEnumerator _LoadingImage( LoadingImage[] images )
	{
		m_IsHaveLoadingImageCoroutine = true;
		int imageIndex = 0;
		while( images != null )
		{
			float waitTime = 0;
			if( images[ imageIndex ] != null )
			{
				RsUtil.SetProfileImage( images[ imageIndex ].imageUrl, ImageLoader, null, false, true );
				// Each image is shown for at least one second. For example, a rollingTime of 0.5
				// waits 1 second and a rollingTime of 3 waits 3 seconds. A null entry leaves
				// waitTime at 0, which waits one frame.
				waitTime = Mathf.Max( 1f, images[ imageIndex ].rollingTime );
			}

			if( 1 >= images.Length )
			{
				// With one image there is nothing to rotate, so the coroutine ends after showing
				// it.
				yield break;
			}
			else if( m_Buttons == null || !m_Buttons.activeSelf )
			{
				if( waitTime > 0f )
				{
					yield return new WaitForSeconds( waitTime );
				}
				else
				{
					yield return null;
				}

				++imageIndex;
				if( imageIndex >= images.Length )
				{
					imageIndex = 0;
				}
			}
			else
			{
				// Manual mode: waits frame by frame until a button sets a step.
				while( 0 == m_NextImage )
				{
					yield return null;
				}

				imageIndex += m_NextImage;
				// The index wraps around: -1 from index 0 goes to the last image, and +1 from the
				// last image goes to index 0.
				if( 0 > imageIndex )
				{
					imageIndex = images.Length - 1;
				}
				else if( imageIndex >= images.Length )
				{
					imageIndex = 0;
				}
				m_NextImage = 0;
			}
		}

		m_IsHaveLoadingImageCoroutine = false;
	}

	public void OnEnable()
	{
		RsObjectHandler objectHandler = gameObject.GetComponentInChildren<RsObjectHandler>();
		if( null != objectHandler )
		{
			objectHandler.OnEnable();
			if( null != objectHandler.CharObj )
			{
				// Passes the stored scene type to the character. The value is the one
				// InitByLoadingScene set, or the field default if it has not run yet.
				objectHandler.CharObj.InitByLoadingScene( m_loadingSceneType );
			}
		}
	}

	public void OnButton_Left()
	{
		m_NextImage = -1;
	}
	
	public void OnButton_Right()
	{
		m_NextImage = 1;
	}
}
