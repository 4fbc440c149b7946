/*
 * Refreshes the anchors of a chosen NGUI rect whenever a bound data property changes. Bind finds
 * the property at Path in the data context and subscribes OnChange. Unbind unsubscribes. OnChange
 * calls UpdateAnchors on the target, so layout follows the data.
 */
using UnityEngine;

public class RsNguiUpdateAnchorBinding : NguiBinding
{
	EZData.Property _propertie;

	public UIRect updateAnchorTarget;
	
	public RsNguiUpdateAnchorBinding()
	{
	}
	
	public override void Awake()
	{
		base.Awake();
	}
	
	protected override void Unbind()
	{
		base.Unbind();
		
		if (_propertie != null)
		{
			// Detaching before dropping the reference keeps an old property from calling back into
			// this binding after a rebind.
			_propertie.OnChange -= OnChange;
			_propertie = null;
		}
	}
	
	protected override void Bind()
	{
		base.Bind();
		NguiDataContext context = GetContextByType(Path, EditorSelectContextType, EditorSelectDataContext);
		
		if (context != null)
		{
			_propertie = context.FindBaseProperty(Path, this);
		}
		
		RsUtil.BeginSample("OnChange+-");
		if (_propertie != null)
			_propertie.OnChange += OnChange;
		RsUtil.EndSample();
	}
	
	protected override void OnChange()
	{
		base.OnChange();
		if (updateAnchorTarget != null)
		{
			updateAnchorTarget.UpdateAnchors();
		}
	}
}
