// Stand-in for the MiniJSON that ships with the Facebook SDK (Facebook.MiniJSON.Json), written for this project:
// Deserialize and Serialize hand on to System.Text.Json and give MiniJSON's shapes (Dictionary<string, object>,
// List<object>, long for whole numbers, double, string, bool, null; null for text that is not JSON).
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					return ToObject(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					System.Collections.Generic.Dictionary<string, object> dict = new System.Collections.Generic.Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
					{
						dict[p.Name] = ToObject(p.Value);
					}
					return dict;
				case JsonValueKind.Array:
					System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
					foreach (JsonElement item in e.EnumerateArray())
					{
						list.Add(ToObject(item));
					}
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long lValue;
					if (e.TryGetInt64(out lValue))
					{
						return lValue;
					}
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		public static string Serialize(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				{
					Write(writer, obj);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static void Write(Utf8JsonWriter writer, object obj)
		{
			if (obj == null)
			{
				writer.WriteNullValue();
			}
			else if (obj is string || obj is char)
			{
				writer.WriteStringValue(obj.ToString());
			}
			else if (obj is bool)
			{
				writer.WriteBooleanValue((bool)obj);
			}
			else if (obj is IDictionary)
			{
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)obj)
				{
					writer.WritePropertyName(entry.Key.ToString());
					Write(writer, entry.Value);
				}
				writer.WriteEndObject();
			}
			else if (obj is IList)
			{
				writer.WriteStartArray();
				foreach (object item in (IList)obj)
				{
					Write(writer, item);
				}
				writer.WriteEndArray();
			}
			else if (obj is float)
			{
				writer.WriteRawValue(((float)obj).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (obj is double || obj is decimal)
			{
				writer.WriteRawValue(Convert.ToDouble(obj).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (obj is sbyte || obj is byte || obj is short || obj is ushort || obj is int || obj is uint || obj is long || obj is ulong)
			{
				writer.WriteRawValue(Convert.ToString(obj, CultureInfo.InvariantCulture));
			}
			else
			{
				writer.WriteStringValue(obj.ToString());
			}
		}
	}
}
