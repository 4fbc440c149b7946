/*
 * Keeps one manager for balloon dialogs, created lazily from a UI prefab when Get is first read
 * and kept across scene loads. Spawn_Dialog takes a dialog from the pool, registers it in
 * UsedBalloonList and shows it; Despawn_Dialog unregisters it and returns it to the pool. Update
 * reorders the registered dialogs by position each frame and hands out panel depths in that order.
 */
using UnityEngine;
using PathologicalGames;


public class RsUIGlobalDialogMgr : MonoBehaviour
{

	private static RsUIGlobalDialogMgr m_Instance = null;
	/// <summary>
	/// Once false, Get returns null instead of creating the manager; OnApplicationQuit clears it so
	/// shutdown does not spawn a new one.
	/// </summary>
	private static bool m_IsAllowMake = true;

    public enum ePrefabKind
    {
        Dialog01,
	    Dialog02,
    }
    public Camera HudCamera;
    public SpawnPool DialogPool;
    public RsUIWindowBalloonDialog Dialog_01;
    public RsUIWindowBalloonDialog Dialog_02;
    public int DialogStartDepth = 100;

    public static bool IsInstancing
    {
        get
        {
            return m_Instance != null ? true : false;
        }
    }

    public static bool IsAllowMake
    {
        set
        {
            m_IsAllowMake = value;
        }
    }

	public static RsUIGlobalDialogMgr Get
	{
		get
		{
            // If the prefab is missing or lacks this component, m_Instance stays null and the next
            // read tries again.
            if (m_Instance == null)
            {
                if (m_IsAllowMake == false)
                    return null;

                float st = Time.realtimeSinceStartup;
                GameObject prefab = (GameObject)RsUtil.ResourcesLoad("UI_Dialog", eBundleNameType.UI, false, false);
                float ed = Time.realtimeSinceStartup;
                if (prefab != null)
                {
                    GameObject go = Instantiate(prefab);
                    m_Instance = go.GetComponent<RsUIGlobalDialogMgr>();
                    DontDestroyOnLoad(go);
                }
            }
            return m_Instance;
		}
	}
    
    public void Init()
    {
    }

    void OnApplicationQuit()
    {
        m_IsAllowMake = false;
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    void OnDestroy()
    {
        // Only the registered instance clears the reference, so destroying another copy leaves the
        // singleton intact.
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    public RsUIWindowBalloonDialog Spawn_Dialog(ePrefabKind kind)
    {
        RsUIWindowBalloonDialog sourceDlg = null;
        switch (kind)
        {
            case ePrefabKind.Dialog01:
                sourceDlg = Dialog_01;
                break;
            case ePrefabKind.Dialog02:
                sourceDlg = Dialog_02;
                break;
        }
        // An unassigned template or an unlisted kind returns null without using the pool.
        if (sourceDlg == null)
        {
            return null;
        }

        RsUIWindowBalloonDialog dialog = null;
        var obj = DialogPool.Spawn(sourceDlg.gameObject);
        if (obj != null)
        {
            dialog = obj.gameObject.GetComponent<RsUIWindowBalloonDialog>();
            if (dialog == null)
            {
                // The spawned object lacks the dialog component, so it is reported and handed
                // straight back to the pool.
                RsDebug.Fabric_Critical_Exception(string.Format("RsUIGlobalDialogMgr.Spawn_Dialog() RsUIWindowBalloonDialog Component is Null !!!"));
                DialogPool.Despawn(obj);
                return null;
            }
            dialog.HideForAccess();
            UsedBalloonList.Add(dialog);
            dialog.Init(kind);
            RsUIWindow.ShowWindow(dialog);
        }

        return dialog;
    }

    public void Despawn_Dialog(RsUIWindowBalloonDialog dialog)
    {
        // Without a pool nothing happens, not even removal from the list; a dialog that is no
        // longer spawned is removed from the list but not despawned again.
        if (DialogPool != null)
        {
            UsedBalloonList.Remove(dialog);
            if (dialog.IsSpawned)
            {
                DialogPool.Despawn(dialog.transform);
            }
        }
    }

	protected BetterList<RsUIWindowBalloonDialog> UsedBalloonList = new BetterList<RsUIWindowBalloonDialog>();

    public void Update()
    {
        if (UsedBalloonList.size > 0)
        {
            if (UsedBalloonList.size > 1)
            {
                // Higher y comes first, then smaller x; e.g. (3,5), (1,2) and (0,5) end up ordered
                // as (0,5), (3,5), (1,2).
                UsedBalloonList.Sort((RsUIWindowBalloonDialog left, RsUIWindowBalloonDialog right) =>
                {
                    if (left.transform.position.y != right.transform.position.y)
                    {
                        return -left.transform.position.y.CompareTo(right.transform.position.y);
                    }
                    return left.transform.position.x.CompareTo(right.transform.position.x);
                });
            }

            // depth goes by reference so each SetPanelDepth call can move it on for the next
            // dialog, starting at DialogStartDepth.
            int depth = DialogStartDepth;
            for (int i = 0; i < UsedBalloonList.size; i++)
            {
                if (UsedBalloonList[i] != null)
                {
                    UsedBalloonList[i].SetPanelDepth(ref depth);
                }
            }
        }
        UIPanel.SortingPanels();
    }
}
