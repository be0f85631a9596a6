/*
 * Maps domain types to short JSON type names and back. The constructor scans the known assemblies
 * once and fills two dictionaries, which BindToName and BindToType only read. Other types go to
 * Json.NET's default binder, and they are read back only when their assembly is a known one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Alririo.Json
{
  /// <summary>
  /// Writes the domain's types under their short names (the full short name where two types
  /// would share one) and reads back only those names, or types of the known assemblies by their
  /// full names.
  /// </summary>
  public sealed class DomainSerializationBinder : ISerializationBinder
  {
    public DomainSerializationBinder(TypeNameOptions typeNameOptions, TypeFilter typeFilter, AssemblyCollection knownAssemblies)
    {
      this.knownAssemblies = knownAssemblies.ToArray();
      var types = this.knownAssemblies
        .SelectMany(GetTypesSafe)
        .Where(type => type.IsClass && !type.IsAbstract && !type.IsGenericTypeDefinition && typeFilter.IsIncluded(type))
        .Distinct()
        .ToArray();
      // The grouping ignores case, like typesByName does, so "Store" and "store" count as a clash.
      var groups = types.GroupBy(type => typeNameOptions.GetName(type), StringComparer.OrdinalIgnoreCase);
      foreach (var group in groups)
      {
        var unique = group.Count() == 1;
        foreach (var type in group)
        {
          // In a clash each type keeps its suffix. For example, with the suffix "Memo", StoreMemo
          // and Store both shorten to "Store", so they become "StoreMemo" and "Store".
          var name = unique ? group.Key : typeNameOptions.GetName(type, stripSuffix: false);
          // When a name is still taken, it stays with its first type; the later type gets no short
          // name and binds through the fallback.
          if (!namesByType.ContainsKey(type) && !typesByName.ContainsKey(name))
          {
            namesByType.Add(type, name);
            typesByName.Add(name, type);
          }
        }
      }
    }

    public void BindToName(Type serializedType, out string assemblyName, out string typeName)
    {
      if (namesByType.TryGetValue(serializedType, out var name))
      {
        assemblyName = null;
        typeName = name;
        return;
      }
      fallback.BindToName(serializedType, out assemblyName, out typeName);
    }

    public Type BindToType(string assemblyName, string typeName)
    {
      // A null assembly name means the name is a short one written by BindToName.
      if (assemblyName == null && typesByName.TryGetValue(typeName, out var type))
      {
        return type;
      }
      if (assemblyName != null && knownAssemblies.Any(assembly => assembly.GetName().Name == new AssemblyName(assemblyName).Name))
      {
        return fallback.BindToType(assemblyName, typeName);
      }
      throw new JsonSerializationException($"Type '{typeName}' is not part of the JSON domain.");
    }

    private static IEnumerable<Type> GetTypesSafe(Assembly assembly)
    {
      try
      {
        return assembly.GetTypes();
      }
      catch (ReflectionTypeLoadException e)
      {
        // Types that failed to load come back as null entries; the loaded ones are still used.
        return e.Types.Where(type => type != null);
      }
    }

    private readonly Assembly[] knownAssemblies;
    private readonly Dictionary<Type, string> namesByType = new Dictionary<Type, string>();
    private readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
    private readonly DefaultSerializationBinder fallback = new DefaultSerializationBinder();
  }
}
