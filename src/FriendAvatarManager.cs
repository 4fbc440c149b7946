/*
 * Spawns visiting player characters in the home field from recent guestbook entries. Each visitor
 * wanders and carries a message balloon that opens the guestbook when clicked. Entries arrive
 * through SpawnGuestBookAvatar or SetRecentGuestBookDatas, which queue SetSpawnAvatar tasks.
 * SpawnAvatar parses the entry's JSON and either refreshes the balloon of an avatar already stored
 * under that id, or, while fewer than three exist, builds a new one through SpwanPlayerChar.
 * Spawned visitors live in AvatarList as FriendAvatarVisit wrappers, which the despawn, activation
 * and wandering methods walk. CDGuestBook.recentGuestBooks holds the entries: it is trimmed on add
 * and cleared when the guestbook window hides at home or when a balloon is clicked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameData;

public class RsFriendAvatarManager : MonoBehaviour
{
    private static bool m_Instancing = false;
    private static RsFriendAvatarManager instance;
    /// <summary>
    /// Loads and instantiates the manager prefab as a persistent object the first time it is read.
    /// m_Instancing blocks a second load, so after the instance is destroyed, GET returns null
    /// instead of loading again.
    /// </summary>
    public static RsFriendAvatarManager GET
    {
        get
        {
            if (null == instance)
            {
                if (false == m_Instancing)
                {
                    GameObject prefab = (GameObject)RsUtil.ResourcesLoad("Prefabs/NPC/FriendAvatarManager", eBundleNameType.Singleton_AvatarVisit, false, false);
                    GameObject instanceObj = GameObject.Instantiate(prefab);
                    DontDestroyOnLoad(instanceObj);
                    instance = instanceObj.GetComponent<RsFriendAvatarManager>();

                    m_Instancing = true;
                }

            }
            return instance;
        }
    }

    void Awake()
    {
        // Awake sets the instance, so a manager already present in a scene also becomes the one
        // GET returns.
        instance = this;
        RsUIWindow.OnWindowStateChanged += OnWindowStateChanged;
    }

    void OnDestroy()
    {
        // Only the current instance clears the static reference, stops its coroutines and
        // unsubscribes from window changes.
        if (null != instance && instance == this)
        {
            instance = null;
            StopAllCoroutines();
            RsUIWindow.OnWindowStateChanged -= OnWindowStateChanged;
        }
    }

    private bool isShowBallonDialog = false;
    public GameObject Prefab_BallonDialog;
    public float DespawnDelay = 10f;

    /// <summary>
    /// Spawned visitors keyed by id. SpawnAvatar stops adding new ids once three are stored.
    /// </summary>
    public Dictionary<string, FriendAvatarVisit> AvatarList = new Dictionary<string, FriendAvatarVisit>();
    public string testJsonData = string.Empty;
    private string m_Name = "Balloon_dialogue_01";

    public void init()
    {
        // 重新整理訪客留言也先刪掉
        DespawnAllImmediate();

        if (ZenteDex.GameContext.CDGuestBook.Get.recentGuestBooks.Count > 0)
        {
            SetRecentGuestBookDatas(ZenteDex.GameContext.CDGuestBook.Get.recentGuestBooks);
        }
    }

    private void OnWindowStateChanged(RsUIWindow window, eRsWindowType winType, RsUIWindow.UIState prevState, RsUIWindow.UIState newState)
    {
        // Closing the guestbook window at home plays the despawn animation on every visitor and
        // forgets the stored entries.
        if (winType == eRsWindowType.Guestbook_main && newState == RsUIWindow.UIState.Hide && ObjectManager.instance.CurFieldType == FieldType.MyHome)
        {
            DespawnAll();
            ZenteDex.GameContext.CDGuestBook.Get.recentGuestBooks.Clear();
        }
    }

    /// <summary>
    /// Starts each visitor's animated despawn coroutine and empties the list at once. The handlers
    /// go back to the pool about 1.5 seconds later.
    /// </summary>
    public void DespawnAll()
    {
        System.Collections.IDictionaryEnumerator er = AvatarList.GetEnumerator();
        while (er.MoveNext())
        {
            FriendAvatarVisit t = er.Value as FriendAvatarVisit;
            t.DespawnUnit();
        }
        AvatarList.Clear();
    }

    /// <summary>
    /// Works like DespawnAll, but each handler is returned to the pool in this frame with no
    /// animation.
    /// </summary>
    public void DespawnAllImmediate()
    {
        System.Collections.IDictionaryEnumerator er = AvatarList.GetEnumerator();
        while (er.MoveNext())
        {
            FriendAvatarVisit t = er.Value as FriendAvatarVisit;
            t.DespawnImmediate();
        }
        AvatarList.Clear();
    }

    public void SetAllWandering(bool flag)
    {
        System.Collections.IDictionaryEnumerator er = AvatarList.GetEnumerator();
        while (er.MoveNext())
        {
            FriendAvatarVisit t = er.Value as FriendAvatarVisit;
            t.SetWandering(flag);
        }
    }

    public void SetActiveAll(bool flag)
    {
        System.Collections.IDictionaryEnumerator er = AvatarList.GetEnumerator();
        while (er.MoveNext())
        {
            FriendAvatarVisit t = er.Value as FriendAvatarVisit;
            t.SetActive(flag);
        }
    }

    /// <summary>
    /// Raises the unread count by one, then parses testJsonData as a guestbook entry and sends it
    /// down the normal spawn path.
    /// </summary>
    public void SpawnTest()
    {
        ZenteDex.GameContext.CDGuestBook.Get.UnreadArticleCount++;

        string jsonData = testJsonData;
        ZenteDex.Network.GuestBook mGuestBook = ZenteDex.Network.RsNetFunction.ToObject<ZenteDex.Network.GuestBook>(jsonData);
        this.SpawnGuestBookAvatar(mGuestBook);
    }

    /// <summary>
    /// Queues one SetSpawnAvatar task per entry through RsTask instead of spawning inline. A null
    /// list does nothing.
    /// </summary>
    public void SetRecentGuestBookDatas(System.Collections.Generic.List<ZenteDex.Network.GuestBook> recentGuestBooks)
    {
        if (null == recentGuestBooks)
        {
            return;
        }
        for (int i = 0; i < recentGuestBooks.Count; i++)
        {
            ZenteDex.Network.GuestBook book = recentGuestBooks[i];
            RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(SetSpawnAvatar(book), 100));
        }
    }

    public void SpawnGuestBookAvatar(ZenteDex.Network.GuestBook book)
    {
        try
        {
            // In the tutorial, the oldest entry is dropped only when more than three exist, so the
            // list tops out at four, and nothing is spawned. Otherwise the oldest entry, if any,
            // is removed before the add, so the list grows only from empty. A spawn is queued only
            // in the player's own home outside edit mode. Any exception here is caught and
            // ignored.
            if (Constants.IsStartTutorial)
            {
                if (ZenteDex.GameContext.CDGuestBook.Get.recentGuestBooks.Count > 3)
                {
                    ZenteDex.GameContext.CDGuestBook.Get.recentGuestBooks.RemoveAt(0);
                }
                ZenteDex.GameContext.CDGuestBook.Get.recentGuestBooks.Add(book);
            }
            else
            {
                if (ZenteDex.GameContext.CDGuestBook.Get.recentGuestBooks.Count > 0)
                {
                    ZenteDex.GameContext.CDGuestBook.Get.recentGuestBooks.RemoveAt(0);
                }
                ZenteDex.GameContext.CDGuestBook.Get.recentGuestBooks.Add(book);
                if (ObjectManager.instance != null && ObjectManager.instance.CurFieldType == FieldType.MyHome && !ObjectManager.instance.isFriendHome && !ObjectManager.instance.isEditMode)
                {
                    RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(SetSpawnAvatar(book), 100));
                }
            }
        }
        catch (System.Exception)
        {
            
        }
    }

    /// <summary>
    /// Rebuilds the visitors when there are unread articles and stored entries. A zero unread count
    /// drops the stored entries instead. Unread articles with no stored entries change nothing.
    /// </summary>
    public void CheckLastAvatars()
    {
        if (ZenteDex.GameContext.CDGuestBook.Get.UnreadArticleCount > 0 && ZenteDex.GameContext.CDGuestBook.Get.recentGuestBooks.Count > 0)
        {
            init();
        }
        else if (ZenteDex.GameContext.CDGuestBook.Get.UnreadArticleCount == 0)
        {
            ZenteDex.GameContext.CDGuestBook.Get.recentGuestBooks.Clear();
        }
    }

    protected static bool mRandomCharMoveProcess = true;
    /// <summary>
    /// Static wandering switch. Setting a new value starts or stops wandering on every
    /// RandomTestChar handler whose character has an RsSkelAnimWanderInfo. Setting the same value
    /// does nothing. SpwanPlayerChar reads it for new visitors.
    /// </summary>
    public static bool RandomCharMoveProcess
    {
        get
        {
            return mRandomCharMoveProcess;
        }
        set
        {
            if (mRandomCharMoveProcess != value)
            {
                mRandomCharMoveProcess = value;
                List<RsObjectHandler> CharHisList = RsObjectHandler.GetHandlers(RsObjectHandler.eDisplay.RandomTestChar);
                for (int i = 0; i < CharHisList.Count; ++i)
                {
                    RsObjectHandler handler = CharHisList[i];
                    if (null != handler.CharObj)
                    {
                        RsSkelAnimWanderInfo info = handler.CharObj.gameObject.GetComponent<RsSkelAnimWanderInfo>();
                        if (null != info)
                        {
                            if (mRandomCharMoveProcess)
                            {
                                info.StartWandering();
                            }
                            else
                            {
                                info.StopWandering();
                            }
                        }
                    }
                }
            }
        }
    }



    /// <summary>
    /// Wraps the spawn as a coroutine so it can run as an RsTask. It spawns at once, then waits for
    /// the end of the frame.
    /// </summary>
    public System.Collections.IEnumerator SetSpawnAvatar(ZenteDex.Network.GuestBook mGuestBook)
    {
        SpawnAvatar(mGuestBook);

        yield return new WaitForEndOfFrame();
    }

    public void SpawnAvatar(ZenteDex.Network.GuestBook mGuestBook)
    {
        // An avatar already stored under this guestId only has its balloon text replaced with the
        // new entry's content. No new character is made.
        if (AvatarList.ContainsKey(mGuestBook.guestId))
        {
            FriendAvatarVisit friendAvatarVisit;
            if (AvatarList.TryGetValue(mGuestBook.guestId, out friendAvatarVisit))
            {
                ZenteDex.GameContext.GuestBookJson guestbookJson = ZenteDex.Network.RsNetFunction.ToObject<ZenteDex.GameContext.GuestBookJson>(mGuestBook.content);
                string sourceStr = guestbookJson.content;
                string showStr = string.Empty;
                // Uses the same cut as BallonDialogCtrl.SetContent: more than 20 characters shows
                // 17 plus "...". Null content passes through as null.
                if (null != sourceStr && sourceStr.Length > 20)
                {
                    showStr = sourceStr.Substring(0, 17) + "...";
                }
                else
                {
                    showStr = sourceStr;
                }

                friendAvatarVisit.handler.SetDialogText(RsObjectHandler.eDialogKind.Visitor, showStr, float.MaxValue, OnBallonDialogClick);
            }
            return;
        }

        // At most three visitors are shown, and further new ids are ignored.
        if(AvatarList.Count >= 3)
        {
            return;
        }

        //召喚角色
        string name = string.Empty;
        try
        {
            ZenteDex.GameContext.GuestBookJson guestbook = ZenteDex.Network.RsNetFunction.ToObject<ZenteDex.GameContext.GuestBookJson>(mGuestBook.content);
            name = guestbook.nickName;
            // Ids starting with "npc" spawn nothing here. A player entry without avatar JSON
            // returns early. Parse errors are caught and ignored, so a bad entry spawns nothing.
            if (guestbook.userId.StartsWith("npc"))
            {
            }
            else if (!string.IsNullOrEmpty(guestbook.avatarJson))
            {
                GameFeed_Avatar mAvatar = ZenteDex.Network.RsNetFunction.ToObject<GameFeed_Avatar>(guestbook.avatarJson);
                ZenteDex.GameContext.CDChar user = RsUtil.GetSavedAvatar(mAvatar);

                SpwanPlayerChar(name, user, guestbook);
            }
            else
            {
                //玩家建立AVATAR發生錯誤
                return;
            }

        }
        catch (System.Exception)
        {
        }

        
    }

    /// <summary>
    /// Places a visitor on a random walkable floor tile. If no such tile is found, nothing is
    /// spawned. The pooled handler is set up from the saved avatar, nickname and profile URL, then
    /// given a wander component and a balloon, and moved to the character layer. It is stored in
    /// AvatarList under userId, replacing any earlier entry under that id.
    /// </summary>
    public void SpwanPlayerChar(string nickName, ZenteDex.GameContext.CDChar mChar, ZenteDex.GameContext.GuestBookJson guestbook)
    {
        string content = guestbook.content;
        string profileUrl = guestbook.profileUrl;

        TileCoord tile;
        if (RsFieldTileMgr.Get.GetRandomWalkableTileCoord(eRsWalkableKind.CharObject, false, out tile, eRsFieldAreaKind.Floor, eRsFieldAreaKind.RegionFloor))
        {
            RsObjectHandler handler = ObjectPoolManager.instance.SpawnFriendHandler(this.transform.root.parent, Vector3.zero);
            handler.name = string.Format("VisitChar_{0}", nickName);
            handler.SetDisplayType(RsObjectHandler.eDisplay.VisitChar);
            handler.InitCustomObject(mChar);
            handler.CustomChar_NickName = nickName;
            handler.CustomChar_ProfileUrl = profileUrl;
            handler.ShowTitle();
            
            if (null != handler.CharObj)
            {
                RsSkelAnimWanderInfo info = handler.CharObj.gameObject.AddComponent<RsSkelAnimWanderInfo>();
                info.MoveKind = RsSkelAnimWanderInfo.eMoveKind.GuestbookUser;
                
                handler.CharObj.SetPositionByTileCoord(tile, false);
                // Visitors wander only when the high-spec option and RandomCharMoveProcess are
                // both on. With high spec off, wandering is stopped explicitly.
                if(RsGlobalLocalDBMgr.Get.GameOption.High_Spec_ON)
                {
                    if(RandomCharMoveProcess)
                    {
                        info.StartWandering();
                    }
                }
                else
                {
                    info.StopWandering();
                }
                
             
                string sourceStr = content;
                string showStr = string.Empty;
                if (null != sourceStr && sourceStr.Length > 20)
                {
				

                    showStr = sourceStr.Substring(0, 17) + "...";
                }
				else
				{
					showStr = sourceStr;
				}
                handler.SetDialogText(RsObjectHandler.eDialogKind.Visitor, showStr, float.MaxValue, OnBallonDialogClick);

                RsUtil.SetLayerRecursively(handler.gameObject, RsGameLayer.Character);

                if (AvatarList.ContainsKey(guestbook.userId))
                {
                    AvatarList.Remove(guestbook.userId);
                }
                AvatarList.Add(guestbook.userId, new FriendAvatarVisit(guestbook, handler));
            }
            else
            {
                handler.StopAllCoroutines();
                GameObject.Destroy(handler.gameObject);
            }
        }
    }

    /// <summary>
    /// Puts a pooled NPC handler at the world position of a random walkable floor tile. It is not
    /// added to AvatarList, so the despawn and activation methods never reach it.
    /// </summary>
    public void SpawnNPCChar(int DisplayNpcID)
    {
        TileCoord tile;
        if (RsFieldTileMgr.Get.GetRandomWalkableTileCoord(eRsWalkableKind.CharObject, false, out tile, eRsFieldAreaKind.Floor, eRsFieldAreaKind.RegionFloor))
        {
            RsObjectHandler handler = ObjectPoolManager.instance.SpawnNPCHandler(this.transform.root.parent, Vector3.zero);
            handler.DisplayType = RsObjectHandler.eDisplay.Npc;
            handler.DisplayNpcID = DisplayNpcID;
            handler.transform.position = RsFieldTileMgr.Get.GetWorldPosByTileCoord(tile, eRsFieldZValue.Zero);
        }
    }

    /// <summary>
    /// Creates a standalone balloon under the field balloon panel, pinned to BallonPos. The click
    /// delegate finds OnBallonDialogClick by its name string, so renaming that method breaks the
    /// click.
    /// </summary>
    public BallonDialogCtrl ShowBallonDialog(GameObject BallonPos, string msg)
    {
        GameObject go = NGUITools.AddChild(RsUIPanelFieldBalloon.Get.gameObject, Prefab_BallonDialog);
        RsUIButton btn = go.GetComponentInChildren<RsUIButton>();
        BallonDialogCtrl ctrl = go.GetComponentInChildren<BallonDialogCtrl>();
        ctrl.BallonTransform = BallonPos;
        ctrl.SetContent(msg);
        EventDelegate delegateOnClick = new EventDelegate(this, "OnBallonDialogClick");
        EventDelegate.Add(btn.onClick, delegateOnClick);
        return ctrl;
    }

    public void OnBallonDialogClick()
    {
        // Clears the stored entries before opening guestbook mode. The main window is initialised
        // only if the mode actually began.
        ZenteDex.GameContext.CDGuestBook.Get.recentGuestBooks.Clear();
        if (RsUIMode.Begin(eRsUIMode.Guestbook, RsUIMode.eOption.useWindowTask))
        {
            RsUIMode.WindowGuestBookMain.InitByMainButton();
        }
    }
}

/// <summary>
/// Pairs a guestbook entry with its spawned handler. The constructor caches the character's wander
/// component, so handler.CharObj must already be set when it runs.
/// </summary>
public class FriendAvatarVisit
{
    public ZenteDex.GameContext.GuestBookJson guestbookData;

    public RsObjectHandler handler;

    private RsSkelAnimWanderInfo wanderInfo;

    public FriendAvatarVisit(ZenteDex.GameContext.GuestBookJson guestbookData, RsObjectHandler handler)
    {
        this.guestbookData = guestbookData;
        this.handler = handler;
        wanderInfo = this.handler.CharObj.gameObject.GetComponent<RsSkelAnimWanderInfo>();
    }
    /// <summary>
    /// Deactivating stops the handler's coroutines first. Activating restarts wandering only when
    /// the high-spec option is on, whatever RandomCharMoveProcess says.
    /// </summary>
    public void SetActive(bool flag)
    {
        if (handler != null)
        {
            if (!flag)
                handler.StopAllCoroutines();
            handler.IsObjectActive = flag;
        }
        if (RsGlobalLocalDBMgr.Get.GameOption != null && RsGlobalLocalDBMgr.Get.GameOption.High_Spec_ON && wanderInfo != null && flag)
        {
            wanderInfo.StartWandering();
        }
    }
    /// <summary>
    /// The coroutine runs on the manager because this class is not a MonoBehaviour and cannot start
    /// coroutines itself.
    /// </summary>
    public void DespawnUnit()
    {
        RsFriendAvatarManager.GET.StartCoroutine(Despawn());
    }
    IEnumerator Despawn()
    {
        if (handler != null)
        {

            wanderInfo.StopWandering();
            handler.StopAllCoroutines();
            // Plays hi01 and waits 1.5 seconds before handing the handler back to the pool.
            handler.SkelAnimControl.SetAniState(Ref_AnimationLists.hi01, RsSkelAnimControl.ePlayType.AutoSetting, true);
            
            yield return new WaitForSeconds(1.5f);
            handler.DespawnObject(false);
            ObjectPoolManager.instance.DespawnFriend(handler);
        }
        
        yield return new WaitForEndOfFrame();
    }
    public void DespawnImmediate()
    {
        if (handler != null)
        {
            handler.StopAllCoroutines();
            handler.DespawnObject(false);
            ObjectPoolManager.instance.DespawnFriend(handler);
        }
    }
    /// <summary>
    /// wanderInfo is null if the character had no wander component at construction, and this method
    /// needs it set.
    /// </summary>
    public void SetWandering(bool flag)
    {
        if (flag)
            wanderInfo.StartWandering();
        else
            wanderInfo.StopWandering();
    }
}
