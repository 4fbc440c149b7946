using System;

namespace ZenteDex.GameData
{
	/// <summary>
	/// Marks a class as the row class of a game data table.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public class DBC_ClassAttribute : Attribute
	{
		public DBC_ClassAttribute()
		{
		}
	}
}
