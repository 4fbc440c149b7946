/*
 * Mirrors a bound collection onto a fixed set of child item views collected in Awake, including
 * inactive ones. Bind subscribes to the collection's insert, remove and clear events. Every such
 * event rebuilds all views through OnItemChanged and then realigns the layout. Unbind detaches the
 * events and hides every view. When no aligner is assigned, the nearest aligner above the first
 * item is used.
 */
using EZData;
using ZenteDex.GameContext;


public class RsUIOpenConditionRoot : NguiBinding
{
	public RsUIChildWidgetAlign OpenConditionItemAlign;

	protected Collection _collection;
	protected RsUIOpenConditionItem[] Items;
	
	public RsUIOpenConditionRoot()
	{
	}

	public override void Awake()
	{
		base.Awake();

		Items = gameObject.GetComponentsInChildren<RsUIOpenConditionItem>(true);
		if (OpenConditionItemAlign == null)
		{
			if (Items != null && Items.Length > 0)
			{
				OpenConditionItemAlign = Items[0].gameObject.GetComponentInParent<RsUIChildWidgetAlign>();
			}
		}
	}

	protected override void Unbind()
	{
		base.Unbind();
		
		if (_collection != null)
		{
			_collection.OnItemInsert -= OnItemInsert;
			_collection.OnItemRemove -= OnItemRemove;
			_collection.OnItemsClear -= OnItemClear;
			_collection = null;
			// Clearing after detaching deactivates every view. With a null collection every view is
			// hidden, and the layout is still realigned.
			OnItemClear();
		}
	}

	protected override void Bind()
	{
		base.Bind();
		
		NguiDataContext context = GetContextByType(Path, EditorSelectContextType, EditorSelectDataContext);
		// With no context or collection, no handlers are attached and the views keep their current
		// state.
		if (context == null) return;
		
		_collection = context.FindCollection(Path, this);
		if (_collection == null) return;
		
		_collection.OnItemInsert += OnItemInsert;
		_collection.OnItemRemove += OnItemRemove;
		_collection.OnItemsClear += OnItemClear;

		OnItemChanged();
	}
	
	protected virtual void OnItemChanged()
	{
		// View i shows collection item i; spare views get a null context and are hidden. For
		// example, five views and three items show views 0 to 2 and hide 3 and 4. Items beyond the
		// view count are not shown.
		if (Items != null)
		{
			for (int i = 0; i < Items.Length; ++i)
			{
				if (_collection != null && i < _collection.ItemsCount)
				{
					RsUtil.SetActive(Items[i], true);
					Items[i].SetContext(_collection.GetBaseItem(i));
				}
				else
				{
					// The context is cleared before the view is hidden, so a hidden view keeps no
					// stale item.
					Items[i].SetContext(null);
					RsUtil.SetActive(Items[i], false);
				}
			}
		}

		if (OpenConditionItemAlign != null)
		{
			OpenConditionItemAlign.ReAlign();
		}
	}

	/// <summary>
	/// Insert, remove and clear all rebuild every view rather than patching one position.
	/// </summary>
	protected virtual void OnItemInsert(int position, Context itemContext)
	{
		OnItemChanged();
	}
	
	protected virtual void OnItemRemove(int position)
	{
		OnItemChanged();
	}
	
	protected virtual void OnItemClear()
	{
		OnItemChanged();
	}
}
