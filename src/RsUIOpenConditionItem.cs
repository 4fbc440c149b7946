/*
 * Data context for one open-condition item. It picks the item's icon, records on the context
 * whether that icon is shown, then applies the context.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using EZData;


[ContextLink(typeof(CDUIOpenConditionItem))]
public class RsUIOpenConditionItem : NguiDataContext
{
	public UISprite IconSprite;
	public RsObjectHandler ObjectHandler;

	public override void SetContext(Context context)
	{
		DBC_ItemData itemData = null;
		CDUIOpenConditionItem value = context as CDUIOpenConditionItem;
		if (value != null)
		{
			if (value.Item_ID > 0)
			{
				itemData = DBC_ItemData.GetData(value.Item_ID, true);
			}
		}
		// A null context or an Item_ID of zero or less still goes through SetTk2dSprite, with null
		// item data.
		bool isTk2dSprite = false;
		RsUtil.SetTk2dSprite(ObjectHandler, itemData, IconSprite, out isTk2dSprite);
		if (value != null)
		{
			// The flag is written before base.SetContext, so the context already carries it when
			// it is applied.
			value.IsShowIconSprite = isTk2dSprite;
		}
		base.SetContext(context);
	}
}
