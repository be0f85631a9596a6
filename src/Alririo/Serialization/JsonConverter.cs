using System;
using Newtonsoft.Json;

namespace Alririo.Serialization
{
  public class JsonConverter<I, C> : JsonConverter
  {
    public JsonConverter()
    {
    }

    public override bool CanConvert(Type objectType) => objectType == typeof(I);

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      // C must be deserializable by the same serializer and assignable to I.
      return serializer.Deserialize(reader, typeof(C));
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      serializer.Serialize(writer, value);
    }
  }
}
