/*
 * Tracks one image URL through its download: its state, the resulting texture, how many holders
 * reference it, and who is waiting for it. Waiters are either UI loaders, kept by instance ID, or
 * callbacks. While the state is None or Downloading they are queued, and once it is Complete or
 * Failed they are served at once. OnLoadFinished turns a finished WWW into a texture or null.
 * OnSettingTexture then records that outcome, notifies the waiters and, on success, passes the
 * texture to the manager's disk cache.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;

public class RsImageUrlLoadInfo
{
    public enum eState
    {
        None,
        Downloading,
        Complete,
        Failed,
    }

    public delegate void _OnLoadFinish(RsImageUrlLoadInfo info);

    public string ProfileImageURL;
    public Texture2D ImageTex;
    public Texture2D TempTex;
    public int TryCount;
    /// <summary>
    /// Raised and lowered only by RsUrlImageLoadManager; when it reaches zero the manager discards
    /// this entry.
    /// </summary>
    public int RefCount;
    public bool IsThumbnail;
    eState m_CurrentState;

    public RsImageUrlLoadInfo(string imageUrl)
    {
        this.ProfileImageURL = imageUrl;
        
        // The check ignores case and the extension, so "a/b/User_Thumbnail.jpg" gives
        // "User_Thumbnail", which ends with "thumbnail" and sets IsThumbnail.
        string fileName = System.IO.Path.GetFileNameWithoutExtension(imageUrl);
        if(fileName.ToLower().EndsWith("thumbnail"))
        {
            IsThumbnail = true;
        }else
        {
            IsThumbnail = false;
        }
    }

    public event _OnLoadFinish OnEvent_LoadFinish;

    public Dictionary<int, RsUIUrlImageLoader> UILoaderDic = new Dictionary<int, RsUIUrlImageLoader>();

    public bool UseCaching = true;

    public eState CurrentState
    { 
        get { return m_CurrentState; }
        set { m_CurrentState = value; }
    }

    /// <summary>
    /// A callback added before the result exists waits on the event; one added afterwards runs
    /// immediately, receiving this object on success or null on failure.
    /// </summary>
    public void AddFunc(_OnLoadFinish func)
    {
        switch (CurrentState)
        {
            case eState.None:
            case eState.Downloading:
                OnEvent_LoadFinish += func;
                break;
            case eState.Complete:
                func(this);
                break;
            case eState.Failed:
                func(null);
                break;
        }
    }

    /// <summary>
    /// Loaders are keyed by GetInstanceID, so adding the same loader twice stores it once. After
    /// the load has finished the loader is given the texture, or null, directly and is not stored.
    /// </summary>
    public bool AddLoader(RsUIUrlImageLoader loader)
    {
        switch (CurrentState)
        {
            case eState.None:
            case eState.Downloading:
                if (!UILoaderDic.ContainsKey(loader.GetInstanceID()))
                {
                    UILoaderDic.Add(loader.GetInstanceID(), loader);
                }
                break;
            case eState.Complete:
                loader.SetProfileTexture(ImageTex, true);
                break;
            case eState.Failed:
                loader.SetProfileTexture(null, true);
                break;
        }

        return false;
    }

    public bool RemoveLoader(RsUIUrlImageLoader loader)
    {
        if (UILoaderDic.ContainsKey(loader.GetInstanceID()))
        {
            UILoaderDic.Remove(loader.GetInstanceID());
            return true;
        }

        return false;
    }

    public void OnLoadFinished(WWW wwwPhoto)
    {
        // A texture is taken only when the request exists and reported no error; any error leads
        // to the failure path with a null texture.
        Texture2D loadedTex = (wwwPhoto != null && wwwPhoto.error == null) ? wwwPhoto.texture : null;
        if (loadedTex != null)
        {
            loadedTex.name = string.Format("WWWImage.{0}", System.IO.Path.GetFileName(wwwPhoto.url));
            // The texture sits in TempTex only while OnSettingTexture runs. On the failure path,
            // any texture still left there is destroyed.
            TempTex = loadedTex;
            OnSettingTexture(TempTex);
            TempTex = null;
        }
        else
        {
            if (TempTex != null)
            {
                RsUtil.DestroyTexture(ref TempTex, true);
            }

            OnSettingTexture(null);
        }
    }

    /// <summary>
    /// On success, every stored loader and queued callback gets the texture, both lists are
    /// emptied, and the image is cached when UseCaching is set. On failure, the loaders and
    /// callbacks get null.
    /// </summary>
    public void OnSettingTexture(Texture2D tex)
    {
        ImageTex = tex;
        if (tex != null)
        {
            CurrentState = eState.Complete;

            // Iterating a copied list means changes made to UILoaderDic during SetProfileTexture
            // cannot break the loop.
            List<RsUIUrlImageLoader> loaderList = UILoaderDic.Values.ToList();
            for (int index = 0; index < loaderList.Count; index++)
            {
                RsUIUrlImageLoader loader = loaderList[index];

                // Unity objects that have been destroyed compare equal to null, so loaders
                // destroyed while waiting are skipped.
                if (loader == null)
                    continue;

                loader.SetProfileTexture(tex, true);
            }
            UILoaderDic.Clear();


            // The event is cleared after it fires so each callback runs once; later AddFunc calls
            // go through the Complete branch instead.
            if (OnEvent_LoadFinish != null)
            {
                OnEvent_LoadFinish(this);
                OnEvent_LoadFinish = null;
            }

            //////////////////////////////////////////////////////////////////////////
            if (UseCaching)
                RsUrlImageLoadManager.Get.AddCashingImage(ProfileImageURL, tex);
        }
        else
        {
            CurrentState = eState.Failed;

            // On failure the loaders are notified but kept, and queued callbacks are called once with null.
            List<RsUIUrlImageLoader> loaderList = UILoaderDic.Values.ToList();
            for (int index = 0; index < loaderList.Count; index++)
            {
                RsUIUrlImageLoader loader = loaderList[index];
                if (loader == null)
                    continue;

                loader.SetProfileTexture(null, true);
            }

            if (OnEvent_LoadFinish != null)
            {
                // The event is detached before it is raised, so it is already empty while the
                // callbacks run.
                _OnLoadFinish finishEvent = OnEvent_LoadFinish;
                OnEvent_LoadFinish = null;
                finishEvent(null);
            }
        }
    }
    
}
