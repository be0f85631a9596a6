using System;
using Newtonsoft.Json;

namespace Alririo.Json
{
  /// <summary>
  /// Builds the <see cref="JsonDomainSettings"/> of a domain: the types of the known assemblies
  /// that the filter lets in, written with short type names.
  /// </summary>
  public class JsonDomainSettingsBuilder
  {
    public JsonDomainSettingsBuilder(TypeNameOptions typeNameOptions, TypeFilter typeFilter, AssemblyCollection knownAssemblies)
    {
      TypeNameOptions = typeNameOptions ?? new TypeNameOptions(TypeNameCase.Unchanged);
      TypeFilter = typeFilter ?? new TypeFilter(true);
      KnownAssemblies = knownAssemblies ?? AssemblyCollection.Empty;
    }

    public TypeNameOptions TypeNameOptions { get; }

    public TypeFilter TypeFilter { get; }

    public AssemblyCollection KnownAssemblies { get; }

    /// <summary>
    /// Serializer settings with the domain's type names (TypeNameHandling.Auto); the
    /// <paramref name="configure"/> action may change the rest.
    /// </summary>
    public JsonDomainSettings Build(Action<JsonSerializerSettings> configure = null)
    {
      var binder = new DomainSerializationBinder(TypeNameOptions, TypeFilter, KnownAssemblies);
      var settings = new JsonSerializerSettings
      {
        TypeNameHandling = TypeNameHandling.Auto,
        SerializationBinder = binder,
      };
      configure?.Invoke(settings);
      return new JsonDomainSettings(settings, binder);
    }
  }
}
