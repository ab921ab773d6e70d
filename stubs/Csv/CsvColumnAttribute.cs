// Stand-in for the CSV library's column attribute (CSV.CsvColumnAttribute): marks a field or property read from a CSV column.
using System;

namespace CSV
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
	public class CsvColumnAttribute : Attribute
	{
		/// <summary>
		/// When true, an empty cell gives the member's default value.
		/// </summary>
		public bool CanBeNull { get; set; }

		public CsvColumnAttribute()
		{
			CanBeNull = true;
		}
	}
}
