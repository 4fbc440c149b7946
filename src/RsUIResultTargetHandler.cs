/*
 * Chooses which enabled handler receives result objects for each target kind. Handlers under a
 * UIPanel join a static list on enable and leave it on disable, and each change recomputes every
 * target. For each eRsUIResultTargetKind value, the handler with the highest effective depth among
 * those whose TargetKind holds that value is registered with RsUIPanelResultObjMgr.
 * OnResultObjectArrive then fires that handler's OnArrive delegates.
 */
using UnityEngine;
using System.Collections.Generic;

public class RsUIResultTargetHandler : MonoBehaviour
{
    public bool IsFront = true;

    [RsBitMaskAttribute(typeof(eRsUIResultTargetKind))]
    public eRsUIResultTargetKind TargetKind = eRsUIResultTargetKind.RT_NONE;

    [HideInInspector]
    public List<EventDelegate> OnArrive = new List<EventDelegate>();
    
    private UIPanel MyPanel;

    /// <summary>
    /// This list is static and shared by every handler instance in the scene.
    /// </summary>
    public static BetterList<RsUIResultTargetHandler> list = new BetterList<RsUIResultTargetHandler>();

    public static int HandlerCount
    {
        get
        {
            return list.size;
        }
    }

    private void Awake()
    {
        MyPanel = RsUtil.FindInParents<UIPanel>(this.gameObject);
    }

    private void OnEnable()
    {
        // A handler with no parent UIPanel never joins the list, because depth comes from that
        // panel.
        if (MyPanel == null)
            return;

        list.Add(this);
        SelectHandler();
    }

    private void OnDisable()
    {
        if (MyPanel == null)
            return;

        list.Remove(this);
        SelectHandler();
    }

    private void SelectHandler()
    {
        // Without the manager, the list still changes but no target is assigned.
        if (RsUIPanelResultObjMgr.Get == null)
            return;

        int lastDepth = int.MinValue; ;
        RsUIResultTargetHandler target = null;

        foreach (RsUIResultTargetHandler it in list)
        {
            int depth = it.MyPanel.depth;

            if (it.IsFront)
                ++depth;
            else
                --depth;

            if (lastDepth < depth)
            {
                lastDepth = depth;
                target = it;
            }
        }

        // Old targets are cleared first, so a kind with no matching handler ends up with no
        // target.
        RsUIPanelResultObjMgr.Get.ClearTargetObject();

        eRsUIResultTargetKind[] flags = System.Enum.GetValues(typeof(eRsUIResultTargetKind)) as eRsUIResultTargetKind[];


        for (int i = 0; i < flags.Length; ++i)
        {
            lastDepth = int.MinValue;
            target = null;

            foreach (RsUIResultTargetHandler it in list)
            {
                // A handler matches only when every bit of the flag is set in its TargetKind.
                if ((it.TargetKind & flags[i]) == flags[i])
                {                    
                    int depth = it.MyPanel.depth;
        
                    // Example: a front handler on panel depth 5 scores 6, and a back handler on
                    // depth 6 scores 5, so the front one wins.
                    if (it.IsFront)
                        ++depth;
                    else
                        --depth;
        
                    // The comparison is strict, so on equal scores the handler earlier in the list
                    // keeps the target.
                    if (lastDepth < depth)
                    {
                        lastDepth = depth;
                        target = it;
                    }
                }
            }

            if (target != null)
            { 
                RsUIPanelResultObjMgr.Get.SetTargetObject(flags[i], target); 
            }
        }
    }

    public void OnResultObjectArrive()
    {
        EventDelegate.Execute(OnArrive);
    }
}
