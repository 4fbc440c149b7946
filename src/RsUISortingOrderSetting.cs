/*
 * Keeps the sorting layer, sorting order and material render queue of the Renderers under a target
 * object in step with an NGUI panel or widget, or with fixed values. Awake collects the renderers
 * into a list of weak references. LateUpdate, which OnEnable and Start also run, compares the
 * values that the chosen panel or widget would produce with the cached ones. OnDrawCallChanged
 * then computes the new values and writes them. The tracked widget is also subscribed, so its
 * onDrawCallChanged calls OnDrawCallChanged directly. The m_Current_ fields cache what was last
 * applied, and setting them back to -1 makes the next pass rewrite the renderers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI Widget SortingOrder Setting
/// </summary>
[ExecuteInEditMode]
public class RsUISortingOrderSetting : MonoBehaviour
{
	/// <summary>
	/// OnlyValue applies m_OnlyValueRenderQueue and m_OnlyValueSortingOrder as they are. The Panel
	/// and Widget types derive their values from m_Panel or m_Widget: Back places renderers half a
	/// draw-call gap below and Front places them above. None leaves the renderers untouched.
	/// </summary>
	public enum eSettingType
	{
		None,
		OnlyValue,          // OnlyValue
		Panel_Back,         // Panel_Back
		Panel_Front,        // Panel_Front
		Widget_Back,        // Widget_Back
		Widget_Front,       // Widget_Front
	}

    /// <summary>
    /// When a handler is attached, UpdateRenderer collects renderers under the object it returns
    /// instead of this component's own object. With several handlers, only the last one's result is
    /// used.
    /// </summary>
    public delegate GameObject GetUpdateRendererTargetDelegate();
    public event GetUpdateRendererTargetDelegate GetUpdateRendererTarget;

    /// <summary>
    /// Raised at the end of OnDrawCallChanged, after the renderers and cached values are updated,
    /// and only when the layer or order actually changed.
    /// </summary>
    public delegate void OnChangeSortingOrderDelegate(string sortingLayerName, int sortingOrder);
    public event OnChangeSortingOrderDelegate OnChangeSortingOrder;
    
    // Settings
	///////////////////////////////////////////////////////////////////////////////////////////////////
	[RsDisplay("m_SettingType", typeof(eSettingType), RsDisplayAttribute.eValueKind.Enum, true, 2, 3)]
	public UIPanel m_Panel = null;

    /// <summary>
    /// Editor Only Serializ Value:  Directly setting value : Renderer.material.renderQueue
    /// </summary>
    [RsDisplay("m_SettingType", typeof(eSettingType), RsDisplayAttribute.eValueKind.Enum, true, 1)]
    public int m_OnlyValueRenderQueue = 3000;
    /// <summary>
    /// Editor Only Serializ Value:  Directly setting value : Renderer.sortingOrder
    /// </summary>
    [RsDisplay("m_SettingType", typeof(eSettingType), RsDisplayAttribute.eValueKind.Enum, true, 1)]
    public int m_OnlyValueSortingOrder = 20000;


	[RsDisplay("m_SettingType", typeof(eSettingType), RsDisplayAttribute.eValueKind.Enum, true, 4, 5)]
	public UIWidget m_Widget = null;

	/// <summary>
	/// LateUpdate copies this into m_Current_SettingType and OnDrawCallChanged works from the copy,
	/// so a change takes effect on the next LateUpdate.
	/// </summary>
	public eSettingType m_SettingType = eSettingType.Panel_Front;

	///////////////////////////////////////////////////////////////////////////////////////////////////

    public int m_AddSortingOrder = 0;

    /// <summary>
    /// Defaults to None, so the first LateUpdate with any other setting type sees a change and
    /// refreshes.
    /// </summary>
    eSettingType m_Current_SettingType;
    /// <summary>
    /// Weak references to the panel and widget last applied; LateUpdate compares them with m_Panel
    /// and m_Widget to detect a reassignment.
    /// </summary>
    System.WeakReference m_Current_Panel = null;
    System.WeakReference m_Current_Widget = null;


    /// <summary>
    /// Values last written to the renderers. -1 means nothing has been written yet, so any computed
    /// value differs from it and gets applied.
    /// </summary>
    int m_Current_RenderQueue = -1;
    int m_Current_SortingOrder = -1;
    string m_Current_SortingLayerName = RsSortingLayer.UI;
    
    public int Current_SortingOrder { get { return m_Current_SortingOrder; } }
    public string Current_SortingLayerName { get { return m_Current_SortingLayerName; } }

	/// <summary>
	/// Returns null when no panel was set or the referenced object is gone. The setter keeps the
	/// existing weak reference when it is given the same panel.
	/// </summary>
	UIPanel Current_Panel
	{
        get
        {
            if (null != m_Current_Panel && null != m_Current_Panel.Target)
            {
                return m_Current_Panel.Target as UIPanel;
            }

            return null;
        }
        set
        {
            if (null != value)
            {
                if (null == m_Current_Panel)
                {
                    m_Current_Panel = new System.WeakReference(value);
                }
                else
                {
                    UIPanel target = m_Current_Panel.Target as UIPanel;
                    if (target != value)
                    {
                        m_Current_Panel = new System.WeakReference(value);
                    }
                }
            }
            else
            {
                m_Current_Panel = null;
            }
        }
    }

	/// <summary>
	/// Besides tracking the widget, the setter moves the onDrawCallChanged subscription: the old
	/// widget is unsubscribed before the new one is subscribed, so this component listens only to
	/// the widget it tracks.
	/// </summary>
	UIWidget Current_Widget
	{
        get
        {
            if (null != m_Current_Widget && null != m_Current_Widget.Target)
            {
                return m_Current_Widget.Target as UIWidget;
            }
            return null;
        }
        set
        {
            if (null != value)
            {
                if (null == m_Current_Widget || (m_Current_Widget.Target as UIWidget) != value)
                {
                    // 이전 Event 등록 해제
                    UIWidget target = Current_Widget;
                    if (null != target)
                    {
                        EventDelegate.Remove(target.onDrawCallChanged, OnDrawCallChanged);
                    }
                    // 이벤트 등록
                    m_Current_Widget = new System.WeakReference(value);
                    EventDelegate.Add(value.onDrawCallChanged, OnDrawCallChanged);
                }
            }
            else
            {
                // Clearing also unsubscribes, so a widget cleared here no longer calls
                // OnDrawCallChanged.
                UIWidget target = Current_Widget;
                if (null != target)
                {
                    EventDelegate.Remove(target.onDrawCallChanged, OnDrawCallChanged);
                }
                m_Current_Widget = null;
            }
        }
    }
    

    /// <summary>
    /// Renderer Container Update Flag
    /// </summary>
    public bool IsUpdateRenderer { get; set; }
    

    /// <summary>
    /// 올바른 값인지 체크 할 변수
    /// </summary>
    public bool IsValid
    {
        // Checks the configured m_SettingType rather than the one in use. None is never valid,
        // panel types need m_Panel, widget types need m_Widget, and OnlyValue is always valid.
        get
        {
            if (m_SettingType == eSettingType.None)
            {
                return false;
            }
            else if (m_SettingType == eSettingType.Panel_Back || m_SettingType == eSettingType.Panel_Front)
            {
                if (null == m_Panel)
                {
                    return false;
                }
            }

            if(m_SettingType == eSettingType.Widget_Back || m_SettingType == eSettingType.Widget_Front)
            {
                if (null == m_Widget)
                {
                    return false;
                }
            }
            return true;
        }
    }

    


    /// <summary>
    /// RenederList is null ?
    /// </summary>
    public bool IsHaveChildRenderer
    {
        // Counts list entries rather than live renderers, so it stays true after the collected
        // renderers are destroyed, until the list is rebuilt.
        get
        {
            if (null == m_ChildRendererList || m_ChildRendererList.Count <= 0)
            {
                return false;
            }
            return true;
        }
    }
    

    /// <summary>
    /// RenderList (<this> + <childrens>)
    /// </summary>
	protected List<System.WeakReference> m_ChildRendererList = new List<System.WeakReference>();

  
    // Reset
	private void Awake()
	{   
	    // Clearing the cache before collecting means the first OnDrawCallChanged writes values to
	    // every collected renderer, even when they match the defaults.
	    m_Current_RenderQueue = -1;
        m_Current_SortingOrder = -1;
        m_Current_SortingLayerName = RsSortingLayer.UI;


        UpdateRenderer();

		// Looks for a widget on this object or its parents only when none was assigned. The widget
		// is used only by the Widget setting types.
		if ( null == m_Widget )
		{
			FindWidget();
		}
	}

    public void OnEnable()
    {
		// Running LateUpdate here applies any pending change as soon as the component is enabled,
		// instead of waiting for the frame's LateUpdate.
		LateUpdate();
    }

    public void OnDisable()
    {
		// Clearing Current_Widget unsubscribes from the widget. On the next enable, LateUpdate
		// sees m_Widget differ from the cleared value, subscribes again and refreshes.
		Current_Widget = null;
    }

    void OnDestroy()
    {
		Current_Widget = null;
	}    

	private void Start()
	{
		LateUpdate();
	}

	[ContextMenu("Execute SortingOrder")]
    void ResettingSortingOrder()
    {
        // Setting the flag first makes OnDrawCallChanged re-collect the renderers and clear the
        // cache, so the values are rewritten even when they are unchanged.
        IsUpdateRenderer = true;
		OnDrawCallChanged();
	}
	
	private void FindWidget()
	{
		// UIWidget을 자신의 object에서 찾는다.
		m_Widget = gameObject.GetComponent<UIWidget>();
		if ( null == m_Widget )
		{
			// UI위젯을 자신의 부모 object를 검색해서 찾는다.
			m_Widget = NGUITools.FindInParents<UIWidget>( gameObject );
		}
	}

    public virtual void UpdateRenderer()
    {
        // Rebuilds the list from the event's target when there is a handler, otherwise from this
        // object. A null target leaves the list empty, and OnDrawCallChanged then does nothing.
        if (null != GetUpdateRendererTarget)
        {
            CollectingRenderers(GetUpdateRendererTarget.Invoke());
        }
        else
        {
            CollectingRenderers(this.gameObject);
        }
    }

    public void CollectingRenderers(GameObject target)
    {
        m_ChildRendererList.Clear();
        if (null != target)
        {
            // Passing true includes renderers on inactive children, so they are updated as well.
            var renderers = target.GetComponentsInChildren<Renderer>(true);
            if (null != renderers)
            {
                foreach (var renderer in renderers)
                {
                    // Weak references let renderers be destroyed while still listed;
                    // OnDrawCallChanged skips the dead entries when it writes values.
                    m_ChildRendererList.Add(new System.WeakReference(renderer));
                }
            }
        }
    }

    /// <summary>
    /// 파괴된 객체가 있을때 다시한번 체크해야할때 Update를 강제할때 플레그 값 정리
    /// </summary>
    public void SortingOrderReSet(bool updateRenderer = false)
    {
        // The flag is only ever raised here, never lowered, so a re-collection already requested
        // elsewhere stays pending.
        if (false == IsUpdateRenderer && updateRenderer)
        {
            IsUpdateRenderer = true;
        }
        // Clearing the cache makes the following OnDrawCallChanged rewrite render queue, layer and
        // order, and raise OnChangeSortingOrder, even if the results match what was applied
        // before.
        m_Current_RenderQueue  = -1;
        m_Current_SortingOrder = -1;
        m_Current_SortingLayerName = RsSortingLayer.UI;
        OnDrawCallChanged();
    }



    /// <summary>
    /// Current Available SortingOrder and SortingLayerName
    /// </summary>
    public void OnDrawCallChanged()
    {
        // Check IsUpdateRenderer
        if (IsUpdateRenderer)
        {
            // A pending re-collection happens before anything else. The cache is cleared because
            // the newly found renderers have not yet received the current values.
            UpdateRenderer();
            m_Current_RenderQueue = -1;
            m_Current_SortingOrder = -1;
            m_Current_SortingLayerName = RsSortingLayer.UI;
            IsUpdateRenderer = false;
        }

        // Renderer list
        if (null == m_ChildRendererList || m_ChildRendererList.Count <= 0)
        {
            // With nothing collected there is nothing to write, and the cache is left as it is.
            return;
        }

        // The OnlyValue fields are the starting values. OnlyValue uses them unchanged, and a Panel
        // or Widget type whose target is missing falls back to them together with the cached
        // layer.
        int newSortingOrder = m_OnlyValueSortingOrder;
        int newRenderQueue  = m_OnlyValueRenderQueue;
        string newSortingLayer = m_Current_SortingLayerName;

        // With None, nothing is written and the cache is not touched.
        if (m_Current_SettingType == eSettingType.None )
        {
            return;
        }
        else if (m_Current_SettingType == eSettingType.Widget_Back || m_Current_SettingType == eSettingType.Widget_Front)
		{
			// Findind UiWidget
			var widget = Current_Widget;
			if ( null != widget )
			{
                if (null != widget.drawCall)
                { 
                    newSortingLayer = widget.drawCall.sortingLayerName;
                    // With a gap of 10 and a draw call at sortingOrder 40, Front gives 45 and Back
                    // gives 35 before m_AddSortingOrder is added. The half gap uses integer
                    // division, so an odd gap of 7 adds 3.
                    if (m_Current_SettingType == eSettingType.Widget_Front)
                    {
                        newRenderQueue = widget.drawCall.renderQueue;
                        newSortingOrder = widget.drawCall.sortingOrder + (UIPanel.sortingOrderGapByDrawCall / 2);
                    }
                    else
                    {
                        newRenderQueue = widget.drawCall.renderQueue;
                        newSortingOrder = widget.drawCall.sortingOrder - (UIPanel.sortingOrderGapByDrawCall / 2);
                    }
                }
                else
                {
                    // A widget without a draw call is dropped, which unsubscribes it. The next
                    // LateUpdate sees m_Widget differ from the cleared value, then assigns and
                    // subscribes it again. This pass continues with the OnlyValue fallbacks.
                    Current_Widget = null;
                }
            }
		}
		else if (m_Current_SettingType == eSettingType.Panel_Back || m_Current_SettingType == eSettingType.Panel_Front)
		{
			UIPanel target_Panel = Current_Panel;
			// Generate sortingOrder
			if ( null != target_Panel )
			{
                newSortingLayer = target_Panel.sortingLayerName;
                // Front goes past every draw call of the panel: with panel sortingOrder 100, three
                // draw calls and a gap of 10, it is 100 + 30 + 5 = 135. Back gives 100 - 5 = 95.
                // Both use startingRenderQueue as the queue.
                if (m_Current_SettingType == eSettingType.Panel_Front)
                {
                    newRenderQueue = target_Panel.startingRenderQueue;
                    newSortingOrder = target_Panel.sortingOrder + target_Panel.drawCalls.Count * UIPanel.sortingOrderGapByDrawCall + (UIPanel.sortingOrderGapByDrawCall / 2);
                }
                else
                {
                    newRenderQueue = target_Panel.startingRenderQueue;
                    newSortingOrder = target_Panel.sortingOrder - (UIPanel.sortingOrderGapByDrawCall / 2);
                }
			}
		}

        // The extra offset is added for every setting type, OnlyValue included, and it becomes
        // part of the cached m_Current_SortingOrder.
        newSortingOrder += m_AddSortingOrder;

        // Reset renderQueue
        if (newRenderQueue != m_Current_RenderQueue)
        {
            // The queue is written into each material of every live renderer only when it differs
            // from the cached value. References whose renderer is gone are skipped.
            for (int index = 0; index < m_ChildRendererList.Count; index++)
            {
                System.WeakReference Wref = m_ChildRendererList[index];
                if (null == Wref || null == Wref.Target)
                {
                    continue;
                }

                Renderer target = Wref.Target as Renderer;
                if (null == target)
                {
                    continue;
                }

                List<Material> materialList = RsUtil.GetMaterials(target, true);
                for (int matIndex = 0; matIndex < materialList.Count; matIndex++)
                {
                    Material mat = materialList[matIndex];
                    if (null != mat)
                    {
                        mat.renderQueue = newRenderQueue;
                    }
                }
            }
            // Caching after the loop lets later calls with the same queue skip the material
            // writes.
            m_Current_RenderQueue = newRenderQueue;
        }

        // Reset sortingOrder
		if ( string.IsNullOrEmpty(newSortingLayer) )
		{
			// An empty layer name from the panel or draw call keeps the current layer instead of
			// writing an empty name.
			newSortingLayer = m_Current_SortingLayerName;
		}

		// Check Override sortingLayer
        if (newSortingOrder != m_Current_SortingOrder || newSortingLayer != m_Current_SortingLayerName)
        {
            for (int index = 0; index < m_ChildRendererList.Count; index++)
            {
                System.WeakReference Wref = m_ChildRendererList[index];
                if (null == Wref || null == Wref.Target)
                {
                    continue;
                }

		    	Renderer target = Wref.Target as Renderer;
			    if ( null == target )
			    {
				    continue;
			    }
              
				target.sortingLayerName  = newSortingLayer;
				target.sortingOrder      = newSortingOrder;
                
			}
            // The cache is updated before the event is raised, so handlers read the new values
            // through Current_SortingOrder and Current_SortingLayerName.
            m_Current_SortingOrder = newSortingOrder;
            m_Current_SortingLayerName = newSortingLayer;

			if(null != OnChangeSortingOrder)
			{
				OnChangeSortingOrder(newSortingLayer, newSortingOrder);
			}
		}
	}

	public void LateUpdate()
	{
        // Unity's overloaded equality makes a destroyed component compare equal to null; in that
        // case the condition is reported and the method stops.
        if (this == null)
        {
            RsUtil.Fabric_Exception("RsUISortingOrderSetting LateUpdate this is null");
            return;
        }
        bool bDoUpdate = false;

        UIWidget target_widget = null;
        UIPanel  target_panel  = null;

        // A changed setting type forces a refresh even when the target stays the same.
        if (m_Current_SettingType != m_SettingType)
        {
            m_Current_SettingType = m_SettingType;
            bDoUpdate = true;
        }
        
        if (m_Current_SettingType == eSettingType.Widget_Back || m_Current_SettingType == eSettingType.Widget_Front)
        {
            target_widget = m_Widget;
            // A reassigned widget, including a change to or from null, moves the subscription
            // through Current_Widget and forces a refresh. Otherwise the values the draw call
            // would give are compared with the cache.
            if (target_widget != Current_Widget)
            {
                Current_Widget = target_widget;
                bDoUpdate = true;
            }
            else
            {
                // The comparison needs the draw call. Without one, only a type change or a pending
                // renderer re-collection triggers a refresh here.
                if (null != target_widget && null != target_widget.drawCall)
                {
                    int new_RenderQueue  = m_Current_RenderQueue;
                    int new_SortingOrder = m_Current_SortingOrder;
					if (m_Current_SettingType == eSettingType.Widget_Front)
					{
						new_RenderQueue  = target_widget.drawCall.panel.startingRenderQueue;
						new_SortingOrder = target_widget.drawCall.sortingOrder + (UIPanel.sortingOrderGapByDrawCall / 2);
					}
					else
					{
						new_RenderQueue  = Current_Widget.drawCall.panel.startingRenderQueue;
						new_SortingOrder = target_widget.drawCall.sortingOrder - (UIPanel.sortingOrderGapByDrawCall / 2);
					}
                    if (m_Current_RenderQueue != new_RenderQueue || m_Current_SortingOrder != new_SortingOrder)
                    {
                        bDoUpdate = true;
                    }
                }
            }
        }
        else if (m_Current_SettingType == eSettingType.Panel_Back || m_Current_SettingType == eSettingType.Panel_Front)
		{
            target_panel = m_Panel;
            // A panel has no subscription, so changes to its order or draw-call count are picked
            // up only by this per-frame comparison.
            if (target_panel != Current_Panel)
			{
                Current_Panel = target_panel;
				bDoUpdate = true;
			}
            else
            { 
                if (null != target_panel)
                {
                    int new_RenderQueue = m_Current_RenderQueue;
                    int new_SortingOrder = m_Current_SortingOrder;
                    if (m_Current_SettingType == eSettingType.Panel_Front)
                    {
                        new_RenderQueue = target_panel.startingRenderQueue;
                        new_SortingOrder = target_panel.sortingOrder + target_panel.drawCalls.Count * UIPanel.sortingOrderGapByDrawCall + (UIPanel.sortingOrderGapByDrawCall / 2);
                    }
                    else
                    {
                        new_RenderQueue = target_panel.startingRenderQueue;
                        new_SortingOrder = target_panel.sortingOrder - (UIPanel.sortingOrderGapByDrawCall / 2);
                    }
                    if (m_Current_RenderQueue != new_RenderQueue || m_Current_SortingOrder != new_SortingOrder)
                    {
                        bDoUpdate = true;
                    }
                }
            }
        }
        else if (m_Current_SettingType == eSettingType.OnlyValue)
        {
            // 에디터에서 값바뀌면 다시 업데이트 해야함.
            if (m_OnlyValueRenderQueue != m_Current_RenderQueue)
            {
                bDoUpdate = true;
            }
            if (m_OnlyValueSortingOrder != m_Current_SortingOrder)
            {
                bDoUpdate = true;
            }
        }

        // A pending renderer re-collection also forces OnDrawCallChanged, which carries it out.
        if (bDoUpdate || IsUpdateRenderer)
		{
			OnDrawCallChanged();
		}
	}
}
