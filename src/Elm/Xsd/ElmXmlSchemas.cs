using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Schema;

namespace Elm.Xsd
{
  /// <summary>
  /// The compiled XSD set of each ELM version, read from the assembly's embedded resources.
  /// The schemas of version X.Y are the resources named <c>Elm.Xsd.X.Y.*.xsd</c>
  /// (for example <c>Elm.Xsd.4.0.SalaryDeclaration.xsd</c>); all of them go into one set.
  /// </summary>
  public static class ElmXmlSchemas
  {
    private const string ResourcePrefix = "Elm.Xsd.";

    private static readonly Dictionary<decimal, XmlSchemaSet> sets = new Dictionary<decimal, XmlSchemaSet>();

    /// <summary>
    /// The resource name prefix of the schemas of a version, e.g. "Elm.Xsd.4.0.".
    /// </summary>
    public static string GetResourcePrefix(decimal version)
      => ResourcePrefix + version.ToString("0.0", CultureInfo.InvariantCulture) + ".";

    /// <summary>
    /// Built at most once per version; a version without schema resources throws.
    /// </summary>
    public static XmlSchemaSet Get(decimal version)
    {
      lock (sets)
      {
        XmlSchemaSet set;
        if (!sets.TryGetValue(version, out set))
        {
          set = Load(version);
          sets.Add(version, set);
        }
        return set;
      }
    }

    private static XmlSchemaSet Load(decimal version)
    {
      var assembly = typeof(ElmXmlSchemas).Assembly;
      var prefix = GetResourcePrefix(version);
      var names = assembly.GetManifestResourceNames()
        .Where(n => n.StartsWith(prefix, StringComparison.Ordinal) && n.EndsWith(".xsd", StringComparison.OrdinalIgnoreCase))
        .OrderBy(n => n, StringComparer.Ordinal)
        .ToArray();
      if (names.Length == 0)
      {
        throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "No XML schema for ELM version {0:0.0} (resources {1}*.xsd)", version, prefix));
      }

      // No resolver: imports and includes are not fetched, they resolve against the schemas
      // added from the resources, so each version's resources must be complete.
      var set = new XmlSchemaSet { XmlResolver = null };
      foreach (var name in names)
      {
        using (var stream = assembly.GetManifestResourceStream(name))
        {
          set.Add(XmlSchema.Read(stream, null));
        }
      }
      set.Compile();
      return set;
    }
  }
}
