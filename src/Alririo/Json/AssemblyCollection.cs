/*
 * Keeps an immutable list of assemblies in the order they were first included. Include returns a
 * new collection and leaves the old one unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Reflection;

namespace Alririo.Json
{
  /// <summary>
  /// A set of assemblies, built up from <see cref="Empty"/> with <see cref="Include"/>.
  /// </summary>
  public sealed class AssemblyCollection : IEnumerable<Assembly>
  {
    public static readonly AssemblyCollection Empty = new AssemblyCollection(ImmutableList<Assembly>.Empty);

    public AssemblyCollection Include(Assembly assembly)
    {
      // Including an assembly that is already present returns this same instance, so the list
      // never holds one assembly twice.
      return assemblies.Contains(assembly) ? this : new AssemblyCollection(assemblies.Add(assembly));
    }

    public IEnumerator<Assembly> GetEnumerator() => assemblies.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    private AssemblyCollection(ImmutableList<Assembly> assemblies)
    {
      this.assemblies = assemblies;
    }

    private readonly ImmutableList<Assembly> assemblies;
  }
}
