/*
 * Pins the material render queue of each Renderer under this GameObject to a value taken from a UI
 * panel or widget draw call, or to a fixed number, so these renderers draw just behind or just in
 * front of that UI. Update runs each frame, also in edit mode. It compares the wanted queue and
 * the tracked panel or widget with the last applied state and calls OnDrawCallChanged when they
 * differ. OnDrawCallChanged is also subscribed to the tracked widget's onDrawCallChanged through
 * Current_Widget. It computes the target and writes it to the gathered materials, which Awake
 * collects as weak references and which are collected again whenever IsUpdateRenderer is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class RsUIRenderQueueSetting : MonoBehaviour
{
    /// <summary>
    /// None turns off all writes. OnlyValue uses m_OnlyValueRenderQueue. The Panel modes place
    /// renderers before or after a panel's whole queue range, and the Widget modes place them one
    /// step before or after a single widget's draw call.
    /// </summary>
    public enum eSettingType
    {
        None,
        OnlyValue,
        Panel_Back,
        Panel_Front,
        Widget_Back,
        Widget_Front,
    }



    /// <summary>
    /// Read only in the Panel modes. Update copies it into m_Current_Panel, and changing it, even
    /// to null, forces a reapply.
    /// </summary>
    public UIPanel m_Panel;
    /// <summary>
    /// The widget followed in the Widget modes. When it is left empty, Awake fills it from this
    /// object or its nearest parent widget.
    /// </summary>
    public UIWidget m_Widget;
    public eSettingType m_SettingType = eSettingType.Panel_Front;
    /// <summary>
    /// Target for OnlyValue mode. It is also the value written in the Widget or Panel modes when no
    /// widget draw call or panel is available to derive a target from.
    /// </summary>
    public int			m_OnlyValueRenderQueue = 20000;

    //-> 재사용하는 렌더러가 많으면 노드 라인이 끊긴다.
    protected List<WeakReference> m_ChildRendererList	= new List<WeakReference>();


    /// <summary>
    /// Setting type last taken over by Update. OnDrawCallChanged reads this rather than
    /// m_SettingType, so an inspector change takes effect only after the next Update. It starts at
    /// None, so the first Update with any other type forces a reapply.
    /// </summary>
    eSettingType	m_Current_SettingType;
    /// <summary>
    /// Queue value last written to the materials. Setting it back to 0 makes the next
    /// OnDrawCallChanged write again, because the target is compared against this value.
    /// </summary>
    int				m_Current_RenderQueue;
    UIPanel			m_Current_Panel;
    /// <summary>
    /// Held weakly so this component does not keep a widget alive; it is read through
    /// Current_Widget.
    /// </summary>
    WeakReference	m_Current_Widget;
    /// <summary>
    /// The setter moves the OnDrawCallChanged subscription from the old widget to the new one, so
    /// only one widget's event calls back here. Assigning the widget already held does nothing, and
    /// assigning null only unsubscribes. The getter returns null once the widget has been
    /// collected.
    /// </summary>
    UIWidget		Current_Widget
    {
        get
        {
            if(m_Current_Widget != null && m_Current_Widget.Target != null)
                return m_Current_Widget.Target as UIWidget;
            return null;
        }
        set
        {
            if(value != null)
            {
                if(m_Current_Widget == null || (m_Current_Widget.Target as UIWidget) != value)
                {
                    UIWidget widget = Current_Widget;
                    if(widget != null)
                        EventDelegate.Remove(widget.onDrawCallChanged, OnDrawCallChanged);

                    m_Current_Widget = new WeakReference(value);
                    EventDelegate.Add(value.onDrawCallChanged, OnDrawCallChanged);
                }
            }
            else
            {
                UIWidget widget = Current_Widget;
                if(widget != null)
                    EventDelegate.Remove(widget.onDrawCallChanged, OnDrawCallChanged);

                m_Current_Widget = null;
            }
        }
    }

    /// <summary>
    /// When true, the next OnDrawCallChanged collects renderers again, zeroes the applied queue so
    /// the value is rewritten, and clears the flag. Update keeps calling OnDrawCallChanged while
    /// the flag is set.
    /// </summary>
    public bool IsUpdateRenderer
    {
        get; set;
    }

    /// <summary>
    /// OnlyValue is always valid and None never is. The Panel and Widget modes need their m_Panel
    /// or m_Widget reference.
    /// </summary>
    public bool IsValid
    {
        get
        {
            if(m_SettingType == eSettingType.None)
                return false;
            
            if(m_SettingType == eSettingType.Panel_Back || m_SettingType == eSettingType.Panel_Front)
            {
                if(m_Panel == null)
                    return false;
            }
            
            if(m_SettingType == eSettingType.Widget_Back || m_SettingType == eSettingType.Widget_Front)
            {
                if(m_Widget == null)
                    return false;
            }
            
            return true;
        }
    }

    void Awake()
    {
        m_Current_RenderQueue = 0;
        // Renderers are gathered before any Update, so the first OnDrawCallChanged has materials
        // to write.
        UpdateRenderer();

        if(m_Widget == null)
            FindWidget();
    }

    void OnEnable()
    {
        // Reapplies on re-enable. Because OnDisable cleared Current_Widget, a widget that has a
        // draw call is seen as new here and subscribed again.
        Update();
    }

    void OnDisable()
    {
        // Drops the draw-call subscription so a disabled object no longer rewrites its materials.
        Current_Widget = null;
    }

    void OnDestroy()
    {
        Current_Widget = null;
    }

    void Start()
    {
        Update();
    }

    void FindWidget()
    {
        // Looks on this GameObject first and only then walks up the parents.
        m_Widget = gameObject.GetComponent<UIWidget>();
        if ( m_Widget == null )
            m_Widget = NGUITools.FindInParents<UIWidget>(gameObject);
    }

    [ContextMenu("Execute RenderQueue")]
    void ResettingRenderQueue()
    {
        // Context-menu entry. The flag makes OnDrawCallChanged gather renderers again and rewrite
        // the queue even if the value has not changed.
        IsUpdateRenderer = true;
        OnDrawCallChanged();
    }

    //-> 앞으로 사용시에 화면상에 배치가 되어있고 Renderer가 존재하는 경우 오버라이드시키는걸 권장시킨다.
    public virtual void UpdateRenderer()
    {
        // GetComponentsInChildren without arguments skips inactive children, so renderers
        // activated later are missed until the list is gathered again.
        CollectingRenderers(gameObject);
    }

    public void CollectingRenderers(GameObject target)
    {
        // Cleared first, so a null target leaves an empty list and OnDrawCallChanged then returns
        // without writing.
        m_ChildRendererList.Clear();

        if(target != null)
        {
            Renderer[] renderers = target.GetComponentsInChildren<Renderer>();

            if(renderers != null)
            {
                foreach (var item in renderers)
                    m_ChildRendererList.Add(new WeakReference(item));
            }
        }
    }

    public void RenderQueueReSet()
    {
        // Zeroing the applied value makes the following call write the target even if it equals
        // the previous one.
        m_Current_RenderQueue = 0;
        OnDrawCallChanged();
    }

    /// <summary>
    /// Target examples: a Widget_Front over a draw call with finalRenderQueue 3005 gives 3006, and
    /// Widget_Back gives 3004. Panel_Front with startingRenderQueue 3000 and 4 draw calls gives
    /// 3000 + 4 × renderQueueGapByDrawCall + 1, and Panel_Back gives 2999.
    /// </summary>
    public void OnDrawCallChanged()
    {
        if(IsUpdateRenderer)
        {
            UpdateRenderer();

            m_Current_RenderQueue = 0;
            IsUpdateRenderer = false;
        }

        // Returns before computing anything when no renderers were gathered.
        if(m_ChildRendererList == null || m_ChildRendererList.Count <= 0)
            return;

        int targetValue = m_OnlyValueRenderQueue;
        // Checked after the IsUpdateRenderer step, so the flag is still consumed in None mode, but
        // nothing is written.
        if(m_Current_SettingType == eSettingType.None)
            return;
        
        if(m_Current_SettingType == eSettingType.Widget_Back
        || m_Current_SettingType == eSettingType.Widget_Front)
        {
            UIWidget widget = Current_Widget;

            if(widget != null)
            {
                //-> UIRich 컴포넌트를 살려두는 클래스들이 있기 때문에 Delegate로직은 살아있을 수가 있다.
                //-> 안전을 위해서 widget.drawCall이 null일 경우에 Delegate에서 제거한다.
                if(widget.drawCall != null)
                {
                    if(m_Current_SettingType == eSettingType.Widget_Front)
                        targetValue = widget.drawCall.finalRenderQueue + 1;
                    else
                        targetValue = widget.drawCall.finalRenderQueue - 1;
                }
                else
                {
                    // The target stays at m_OnlyValueRenderQueue here, as it does when the widget
                    // has been collected.
                    Current_Widget = null;
                }
            }
        }
        else if(m_Current_SettingType == eSettingType.Panel_Back
             || m_Current_SettingType == eSettingType.Panel_Front)
        {
            // With no panel tracked, the fallback m_OnlyValueRenderQueue is written.
            if(m_Current_Panel != null)
            {
                if(m_Current_SettingType == eSettingType.Panel_Front)
                    targetValue = m_Current_Panel.startingRenderQueue + m_Current_Panel.drawCalls.Count * UIPanel.renderQueueGapByDrawCall + 1;
                else
                    targetValue = m_Current_Panel.startingRenderQueue - 1;
            }
        }
        
        // Materials are touched only when the value moves, so the per-frame calls stay cheap.
        if(targetValue != m_Current_RenderQueue)
        {
            for(int i = 0; i < m_ChildRendererList.Count; i++)
            {
                WeakReference weak	= m_ChildRendererList[i];
                // Renderers destroyed or collected since gathering are skipped rather than removed
                // from the list.
                if(weak == null || weak.Target == null)
                    continue;

                Renderer renderer	= weak.Target as Renderer;
                if(renderer == null)
                    continue;

                List<Material> _materials	= RsUtil.GetMaterials(renderer, true);
                for(int j = 0; j < _materials.Count; j++)
                {
                    Material _material	= _materials[j];
                    if(_material != null)
                        _material.renderQueue = targetValue;
                }
            }
            
            // Recorded even if some renderers were skipped, so those are not retried until the
            // target changes.
            m_Current_RenderQueue	= targetValue;
        }
    }

    /// <summary>
    /// Called each frame and from OnEnable and Start. It only decides whether a rewrite is needed
    /// and leaves the computing to OnDrawCallChanged.
    /// </summary>
    public void Update()
    {
        bool bResetting = false;
        UIWidget widget = null;
        UIPanel panel = null;

        if(m_Current_SettingType != m_SettingType)
        {
            m_Current_SettingType = m_SettingType;
            bResetting = true;
        }
        
        if(m_Current_SettingType == eSettingType.Widget_Back
        || m_Current_SettingType == eSettingType.Widget_Front)
        {
            widget = m_Widget;
            // A widget without a draw call is neither subscribed nor rewritten here; a later frame
            // picks it up once it is drawn.
            if(widget != null && widget.drawCall != null)
            {
                if(m_Current_SettingType == eSettingType.Widget_Back)
                {
                    bResetting = widget.drawCall.finalRenderQueue - 1 != m_Current_RenderQueue;
                }
                else if(m_Current_SettingType == eSettingType.Widget_Front)
                {
                    bResetting = widget.drawCall.finalRenderQueue + 1 != m_Current_RenderQueue;
                }
                
                //-> drawCall.cachedGameObject에 대한 접근이 계속 발생해서 최대한 참조를 줄인다.
                if(widget != Current_Widget)
                {
                    // Subscribing lets later draw-call changes arrive through the event without
                    // waiting for this per-frame check.
                    Current_Widget = widget;
                    bResetting = true;
                }
            }
        }
        else if(m_Current_SettingType == eSettingType.Panel_Back
             || m_Current_SettingType == eSettingType.Panel_Front)
        {
            panel = m_Panel;
            // Any change of panel reference, including to null, forces a reapply.
            if(panel != m_Current_Panel)
            {
                m_Current_Panel = panel;
                bResetting = true;
            }
            else if(m_Current_Panel != null)
            {
                // Uses the same formula as OnDrawCallChanged, so when the panel gains draw calls
                // the Panel_Front renderers move forward.
                if(m_Current_SettingType == eSettingType.Panel_Front
                && m_Current_RenderQueue != m_Current_Panel.startingRenderQueue + m_Current_Panel.drawCalls.Count * UIPanel.renderQueueGapByDrawCall + 1)
                {
                    bResetting = true;
                }
                else if(m_Current_SettingType == eSettingType.Panel_Back
                && m_Current_RenderQueue != m_Current_Panel.startingRenderQueue - 1)
                {
                    bResetting = true;
                }
            }
        }
        else if(m_Current_SettingType == eSettingType.OnlyValue
        && m_OnlyValueRenderQueue != m_Current_RenderQueue)
        {
            bResetting = true;
        }
        
        if(bResetting || IsUpdateRenderer)
            OnDrawCallChanged();
    }
}
