// Stand-in for JsonFx.Json 1.x (JsonReader/JsonWriter): hands on to Newtonsoft.Json, which, as
// JsonFx did, reads and writes an object's public fields and properties; enums are written by name.
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace JsonFx.Json
{
	public class JsonReader
	{
		public static T Deserialize<T>(string value)
		{
			return JsonConvert.DeserializeObject<T>(value, JsonWriter.Settings);
		}
	}

	public class JsonWriter
	{
		internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { Converters = { new StringEnumConverter() } };

		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, Settings);
		}
	}
}
