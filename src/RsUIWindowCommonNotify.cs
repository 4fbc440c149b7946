/*
 * Provides a reusable notify window bound to a CDUICommonNotify context, whose Message property
 * supplies the text; the context is attached when the UI starts.
 */
using ZenteDex;
using EZData;

[ContextLinkAttribute(typeof(CDUICommonNotify))]
public class RsUIWindowCommonNotify : RsUIWindow
{
    protected CDUICommonNotify NotifyContext = new CDUICommonNotify();

    protected override void OnStartUI()
    {
        base.OnStartUI();

        SetContext(NotifyContext);
    }

    public void ShowNotify(string message)
    {
        // Force-closing first means a call made while the window is visible reopens it with the
        // new message.
        RsUIWindow.ForceCloseWindow(this);
        NotifyContext.Message = message;
        RsUIWindow.ShowWindow(this);
    }
}

public class CDUICommonNotify : Context
{
    private readonly Property<string> _privateMessageProperty = new Property<string>();

    public CDUICommonNotify()
    {
    }

    public Property<string> MessageProperty
    {
        get { return _privateMessageProperty; }
    }

    public string Message
    {
        get { return MessageProperty.GetValue(); }
        set { MessageProperty.SetValue(value); }
    }
}
