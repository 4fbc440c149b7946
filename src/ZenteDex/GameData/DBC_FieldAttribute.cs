using System;

namespace ZenteDex.GameData
{
	/// <summary>
	/// Marks a property as a column of its table and keeps the column's description.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
	public class DBC_FieldAttribute : Attribute
	{
		public string Description { get; private set; }

		public DBC_FieldAttribute(string description)
		{
			Description = description;
		}
	}
}
