// Stand-in for the CSV library's reader (CSV.CsvContext): reads a CSV file with a header row through the CsvHelper package.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using CsvHelper;
using CsvHelper.Configuration;

namespace CSV
{
	public class CsvContext
	{
		/// <summary>
		/// Reads every row of the file into a new T, matching the header names to T's public fields
		/// and properties, ignoring case. Columns without a member and members without a column are
		/// skipped. An empty cell of a member marked [CsvColumn(CanBeNull = true)] gives its default.
		/// </summary>
		public IEnumerable<T> Read<T>(string fileName) where T : class, new()
		{
			CsvConfiguration config = new CsvConfiguration(CultureInfo.InvariantCulture)
			{
				HasHeaderRecord = true,
				MemberTypes = CsvHelper.Configuration.MemberTypes.Properties | CsvHelper.Configuration.MemberTypes.Fields,
				PrepareHeaderForMatch = args => args.Header.Trim().ToLowerInvariant(),
				HeaderValidated = null,
				MissingFieldFound = null,
			};

			DefaultClassMap<T> map = new DefaultClassMap<T>();
			map.AutoMap(config);
			foreach (MemberMap memberMap in map.MemberMaps)
			{
				MemberInfo member = memberMap.Data.Member;
				CsvColumnAttribute column = member == null ? null : member.GetCustomAttribute<CsvColumnAttribute>(true);
				if (column != null && column.CanBeNull)
				{
					Type type = memberMap.Data.Type;
					memberMap.Default(type.IsValueType ? Activator.CreateInstance(type) : null);
				}
			}

			using (StreamReader reader = new StreamReader(fileName, Encoding.UTF8, true))
			using (CsvReader csv = new CsvReader(reader, config))
			{
				csv.Context.RegisterClassMap(map);
				return new List<T>(csv.GetRecords<T>());
			}
		}
	}
}
