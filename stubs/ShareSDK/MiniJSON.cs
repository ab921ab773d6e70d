// Stand-in for the ShareSDK social-share library (cn.sharesdk.unity3d.MiniJSON): a small JSON encoder for dictionaries, lists, strings, numbers, booleans and null.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace cn.sharesdk.unity3d
{
	/// <summary>
	/// Only encoding exists in this stub; ShareSDK's MiniJSON also has jsonDecode, which parses a
	/// JSON string back into dictionaries and lists.
	/// </summary>
	public class MiniJSON
	{
		public static string jsonEncode(object json)
		{
			StringBuilder builder = new StringBuilder();
			Encode(json, builder);
			return builder.ToString();
		}

		static void Encode(object value, StringBuilder builder)
		{
			if (value == null)
			{
				builder.Append("null");
			}
			else if (value is string || value is char || value is Enum)
			{
				EncodeString(value.ToString(), builder);
			}
			else if (value is bool)
			{
				builder.Append((bool)value ? "true" : "false");
			}
			else if (value is IDictionary)
			{
				IDictionary dictionary = (IDictionary)value;
				builder.Append('{');
				bool first = true;
				foreach (DictionaryEntry entry in dictionary)
				{
					if (!first)
					{
						builder.Append(',');
					}
					first = false;
					EncodeString(entry.Key.ToString(), builder);
					builder.Append(':');
					Encode(entry.Value, builder);
				}
				builder.Append('}');
			}
			else if (value is IList)
			{
				builder.Append('[');
				bool first = true;
				foreach (object item in (IList)value)
				{
					if (!first)
					{
						builder.Append(',');
					}
					first = false;
					Encode(item, builder);
				}
				builder.Append(']');
			}
			else if (value is float || value is double || value is decimal)
			{
				builder.Append(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (value is IConvertible && value.GetType().IsPrimitive)
			{
				builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
			}
			else
			{
				EncodeString(value.ToString(), builder);
			}
		}

		static void EncodeString(string text, StringBuilder builder)
		{
			builder.Append('"');
			foreach (char c in text)
			{
				switch (c)
				{
					case '"': builder.Append("\\\""); break;
					case '\\': builder.Append("\\\\"); break;
					case '\b': builder.Append("\\b"); break;
					case '\f': builder.Append("\\f"); break;
					case '\n': builder.Append("\\n"); break;
					case '\r': builder.Append("\\r"); break;
					case '\t': builder.Append("\\t"); break;
					default:
						if (c < 32 || c > 126)
						{
							builder.Append("\\u").Append(((int)c).ToString("x4"));
						}
						else
						{
							builder.Append(c);
						}
						break;
				}
			}
			builder.Append('"');
		}
	}
}
