using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Alririo.Json
{
  /// <summary>
  /// The JSON settings of a domain and the (de)serialization with them. The root object is
  /// written with its type name, so <see cref="Deserialize(string)"/> gives back an object of the
  /// same type.
  /// </summary>
  public sealed class JsonDomainSettings
  {
    public JsonDomainSettings(JsonSerializerSettings serializerSettings, ISerializationBinder binder)
    {
      SerializerSettings = serializerSettings ?? throw new ArgumentNullException(nameof(serializerSettings));
      Binder = binder ?? serializerSettings.SerializationBinder;
    }

    public JsonSerializerSettings SerializerSettings { get; }

    public ISerializationBinder Binder { get; }

    public string Serialize(object value)
    {
      return JsonConvert.SerializeObject(value, typeof(object), SerializerSettings);
    }

    public object Deserialize(string json)
    {
      return JsonConvert.DeserializeObject<object>(json, SerializerSettings);
    }
  }
}
