// Replacement for the MiniJSON helper, handing on to System.Text.Json: objects decode to Hashtable,
// arrays to ArrayList, numbers to double; text that is not JSON decodes to null.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Json;

public static class MiniJSON
{
	public static object JsonDecode(string json)
	{
		if (string.IsNullOrEmpty(json)) return null;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
		}
		catch (JsonException) { return null; }
	}

	static object Convert(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable h = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject()) h[p.Name] = Convert(p.Value);
				return h;
			case JsonValueKind.Array:
				ArrayList a = new ArrayList();
				foreach (JsonElement x in e.EnumerateArray()) a.Add(Convert(x));
				return a;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}

	public static string JsonEncode(object value)
	{
		MemoryStream ms = new MemoryStream();
		using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
			Write(w, value);
		return Encoding.UTF8.GetString(ms.ToArray());
	}

	static void Write(Utf8JsonWriter w, object v)
	{
		if (v == null) w.WriteNullValue();
		else if (v is string) w.WriteStringValue((string)v);
		else if (v is bool) w.WriteBooleanValue((bool)v);
		else if (v is char) w.WriteStringValue(v.ToString());
		else if (v is Enum) w.WriteNumberValue(System.Convert.ToInt64(v));
		else if (v is float) w.WriteNumberValue((double)(decimal)(float)v);
		else if (v is double || v is decimal) w.WriteNumberValue(System.Convert.ToDouble(v));
		else if (v is IConvertible && ((IConvertible)v).GetTypeCode() >= TypeCode.SByte && ((IConvertible)v).GetTypeCode() <= TypeCode.UInt64)
			w.WriteNumberValue(System.Convert.ToDecimal(v));
		else if (v is IDictionary)
		{
			w.WriteStartObject();
			foreach (DictionaryEntry d in (IDictionary)v) { w.WritePropertyName(d.Key.ToString()); Write(w, d.Value); }
			w.WriteEndObject();
		}
		else if (v is IEnumerable)
		{
			w.WriteStartArray();
			foreach (object x in (IEnumerable)v) Write(w, x);
			w.WriteEndArray();
		}
		else w.WriteStringValue(v.ToString());
	}
}
