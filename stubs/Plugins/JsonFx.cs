// Stand-in for JsonFx 1.x (JsonFx.Json.JsonReader / JsonWriter), handing on to Newtonsoft.Json with JsonFx's mapping:
// public fields and public read/write properties by their own names, enums by name, nulls written, a null read into
// a value-typed member left at its default.
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
	public class JsonReader
	{
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new JsonFxResolver(), Converters = { new StringEnumConverter() }, NullValueHandling = NullValueHandling.Ignore
		};

		public static T Deserialize<T>(string value) { return JsonConvert.DeserializeObject<T>(value, settings); }
	}

	public class JsonWriter
	{
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new JsonFxResolver(), Converters = { new StringEnumConverter() }
		};

		public static string Serialize(object value) { return JsonConvert.SerializeObject(value, settings); }
	}

	// JsonFx maps every public instance field and every public property with a getter and a setter; nothing else.
	class JsonFxResolver : DefaultContractResolver
	{
		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty property = base.CreateProperty(member, memberSerialization);
			var p = member as PropertyInfo;
			property.Ignored = p != null && !(p.CanRead && p.CanWrite);
			return property;
		}
	}
}
