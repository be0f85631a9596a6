using System;
using System.Collections.Immutable;

namespace Alririo.Json
{
  /// <summary>
  /// Which types belong to a JSON domain: all types, or those of the included namespaces.
  /// Immutable; each Include gives a new filter.
  /// </summary>
  public sealed class TypeFilter
  {
    public TypeFilter(bool includeAll)
      : this(includeAll, ImmutableHashSet<string>.Empty)
    {
    }

    public TypeFilter IncludeNamespace(string @namespace)
    {
      return new TypeFilter(includeAll, namespaces.Add(@namespace));
    }

    public bool IsIncluded(Type type)
    {
      return includeAll || (type.Namespace != null && namespaces.Contains(type.Namespace));
    }

    private TypeFilter(bool includeAll, ImmutableHashSet<string> namespaces)
    {
      this.includeAll = includeAll;
      this.namespaces = namespaces;
    }

    private readonly bool includeAll;
    private readonly ImmutableHashSet<string> namespaces;
  }
}
