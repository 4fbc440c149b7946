namespace ZenteDex.GameContext
{
	/// <summary>
	/// One article of the timeline. Only its view kind is named by the screens so far.
	/// </summary>
	public class CDTimelineArticle : EZData.Context
	{
		public enum VIEWTYPE
		{
		}
	}
}
