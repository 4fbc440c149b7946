/*
 * Displays an image downloaded by URL on a UITexture, or on the first material of the object's
 * Renderer when there is none, and shows m_DefaultDrawGroup whenever no texture is set.
 * SetProfileImage and SetTimelineFieldImage store the URL in ProfileImageURL and register this
 * loader with RsUrlImageLoadManager. SetProfileTexture applies a texture, flushes deferred
 * unregistrations and fires the one-shot OnLoadFinish callback. When isDownloadProfileImageOn is
 * false, both setters release the current image instead of loading.
 */
using UnityEngine;
using System.Collections.Generic;


public class RsUIUrlImageLoader : MonoBehaviour
{
 	public UITexture m_UITexture;

 	public GameObject m_DefaultDrawGroup;

  public bool m_UseCaching = true;

  public bool m_IsProfileImage = true;
  
  [System.NonSerialized]
  public string m_TestProfileURL;

  public delegate void _OnLoadFinish(Texture2D tex);
  private _OnLoadFinish OnLoadFinish;

	private string m_ProfileImageURL;
  public string ProfileImageURL
  {
    get { return m_ProfileImageURL; }
    protected set { m_ProfileImageURL = value; }
  }

  /// <summary>
  /// False only when the local DB manager is instanced, this loader is marked as a profile image,
  /// and the game option disables profile image download.
  /// </summary>
  public bool isDownloadProfileImageOn
  {
    get
    {
      if(RsGlobalLocalDBMgr.IsInstancing == false)
        return true;

      if(m_IsProfileImage == false)
        return true;

      if(RsGlobalLocalDBMgr.Get.GameOption.DownloadProfileImg_ON == false)
        return false;
      
      return true;
    }
  }

  void Awake()
  {
    if(string.IsNullOrEmpty(m_TestProfileURL) == false)
      SetProfileImage(m_TestProfileURL, true);
    
    if (m_UITexture == null)
    {
      m_UITexture = gameObject.GetComponent<UITexture>();
    }
  }

  private eUrlImageType UrlImageType;

  /// <summary>
  /// With waitIsNull true, the old image is cleared and its URL unregistered at once. With false,
  /// the old image stays visible and its URL is queued in m_ReserveUnRigstList until the next
  /// SetProfileTexture.
  /// </summary>
  public void SetProfileImage(string ImageURL, bool waitIsNull, _OnLoadFinish onFinish = null) 
  { 
    UrlImageType = eUrlImageType.Profile;
    OnLoadFinish = onFinish;

    if(isDownloadProfileImageOn == false)
    {
      ReleaseLoadedTexture();
      return;
    }

    // OnLoadFinish has already been replaced above, so a repeat call with the current URL only
    // swaps the callback.
    if (ProfileImageURL == ImageURL)
      return;

    if(waitIsNull) {
      // Passes false so the callback just stored is not fired with null.
      SetProfileTexture(null, false);

      RsUrlImageLoadManager.Get.UnRegisterUILoader(ProfileImageURL, this, false);
    }
    else {
      if(string.IsNullOrEmpty(ProfileImageURL) == false)
        m_ReserveUnRigstList.Add(ProfileImageURL);
    }

    ProfileImageURL = ImageURL;
		if (!string.IsNullOrEmpty (ProfileImageURL)) {
			RsUrlImageLoadManager.Get.RegisterUILoader(ProfileImageURL, this, m_UseCaching);
		}
  }

  List<string> m_ReserveUnRigstList = new List<string>();
  public void SetProfileTexture(Texture2D tex, bool IsEventExecute = true) 
  {
    for(int i = 0; i < m_ReserveUnRigstList.Count; i++)
    {
      string strUrl = m_ReserveUnRigstList[i];
      RsUrlImageLoadManager.Get.UnRegisterUILoader(strUrl, this, false);
    }
    m_ReserveUnRigstList.Clear();
    
		RsUtil.SetActive (m_DefaultDrawGroup, tex == null ? true : false);
		RsUtil.SetActive (m_UITexture, tex != null ? true : false);

    // NGUI, 2D, 3D
    if(m_UITexture != null)
      m_UITexture.mainTexture = tex;
    else 
    {
      Renderer renderer  = this.gameObject.GetComponent<Renderer> ();
      if(renderer != null && renderer.materials != null && renderer.materials.Length > 0)
        renderer.materials[0].mainTexture = tex;
    }

    if(UrlImageType == eUrlImageType.TimelineField)
    {
      UIWidget uiWidget = this.gameObject.GetComponent<UIWidget>();
      if(uiWidget != null && tex != null) {
         // Keeps the width and scales the height to the texture's aspect ratio; e.g. width 300
         // with a 600x400 texture gives 300 / 600 * 400 = 200.
         uiWidget.height = (int)((float)uiWidget.width / tex.width * tex.height);
      }
      
      if(OnReAlign != null)
        OnReAlign();
    }
    
    // The callback runs once and is then cleared. On a null texture the current URL is also
    // unregistered, with true as the third argument.
    if(OnLoadFinish != null && IsEventExecute)
    {
      OnLoadFinish(tex);
      OnLoadFinish = null;
      if(null == tex)
        RsUrlImageLoadManager.Get.UnRegisterUILoader(ProfileImageURL, this, true);
    }
  }

  [ContextMenu("TestProfileURL")]
  void TestProfileURL()
  {

    SetProfileImage (m_TestProfileURL, true);
  }
  public delegate void _OnReAlign();
  public _OnReAlign OnReAlign;

  enum eUrlImageType {
    Profile = 0,
    TimelineField = 1,
  }

  public void SetTimelineFieldImage(string ImageURL, bool reSize)
  {
    UrlImageType = eUrlImageType.TimelineField;
    if(isDownloadProfileImageOn == false)
    {
      ReleaseLoadedTexture();
      return;
    }

    if (ProfileImageURL == ImageURL)
      return;

    // Fires any pending OnLoadFinish with null, since this setter does not replace the callback.
    SetProfileTexture(null);
    RsUrlImageLoadManager.Get.UnRegisterUILoader(ProfileImageURL, this, false);

    ProfileImageURL = ImageURL;
		if (!string.IsNullOrEmpty (ProfileImageURL)) {
			RsUrlImageLoadManager.Get.RegisterUILoader(ProfileImageURL, this, true);
		}
  }
  
  
  public void ReleaseLoadedTexture() 
  {
    SetProfileTexture(null, false);
    
    if(string.IsNullOrEmpty(ProfileImageURL) == false) {
			RsUrlImageLoadManager.Get.UnRegisterUILoader(ProfileImageURL, this, false);

      // Emptied so that a later call with any non-empty URL registers again instead of hitting the
      // same-URL early return.
      ProfileImageURL = string.Empty;
    }
  }

}
