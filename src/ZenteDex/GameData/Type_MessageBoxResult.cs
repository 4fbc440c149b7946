namespace ZenteDex.GameData
{
	public enum Type_MessageBoxResult
	{
		/// <summary>
		/// OkYes is 0, so an unset result reads as OkYes.
		/// </summary>
		OkYes = 0,
		Cancel,
		No,

		Max
	}
}
