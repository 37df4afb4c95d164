// Stand-in for the old Json.NET 1.x/2.x API that UTorrentLib speaks (JavaScriptObject,
// JavaScriptArray, JavaScriptConvert.DeserializeObject), which no served Newtonsoft.Json holds.
// Only the members UTorrentLib calls; the parsing is handed on to Newtonsoft.Json 13's JsonTextReader.
using System;
using System.Collections.Generic;
using System.IO;

namespace Newtonsoft.Json
{
	/// <summary>
	/// A JSON object: property names to values.
	/// </summary>
	public class JavaScriptObject : Dictionary<string, object>
	{
	}

	/// <summary>
	/// A JSON array.
	/// </summary>
	public class JavaScriptArray : List<object>
	{
	}

	public static class JavaScriptConvert
	{
		/// <summary>
		/// Reads JSON text into JavaScriptObject, JavaScriptArray, String, Int64, Double, Boolean and null values.
		/// </summary>
		public static object DeserializeObject(string value)
		{
			using (JsonTextReader reader = new JsonTextReader(new StringReader(value)))
			{
				reader.DateParseHandling = DateParseHandling.None;
				if (!reader.Read())
				{
					return null;
				}
				return ReadValue(reader);
			}
		}

		private static object ReadValue(JsonTextReader reader)
		{
			switch (reader.TokenType)
			{
				case JsonToken.StartObject:
					JavaScriptObject obj = new JavaScriptObject();
					while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
					{
						string name = (string)reader.Value;
						reader.Read();
						obj[name] = ReadValue(reader);
					}
					return obj;

				case JsonToken.StartArray:
					JavaScriptArray array = new JavaScriptArray();
					while (reader.Read() && reader.TokenType != JsonToken.EndArray)
					{
						array.Add(ReadValue(reader));
					}
					return array;

				case JsonToken.Integer:
					return Convert.ToInt64(reader.Value);

				default:
					return reader.Value;
			}
		}
	}
}
