/*
 * Abstract base that gives derived popup lists a collection of CDUIPopupListItem entries.
 */
namespace ZenteDex.GameContext
{
	using EZData;

	public abstract class CDUIPopupList : Context
	{
		private readonly Collection<CDUIPopupListItem> _privateItemCollection = new Collection<CDUIPopupListItem>();
		public Collection<CDUIPopupListItem> ItemCollection => this._privateItemCollection;
	}
}
