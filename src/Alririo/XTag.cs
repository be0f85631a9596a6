using System;
using System.Xml.Linq;
using Alririo.ComponentModel;

namespace Alririo
{
  /// <summary>
  /// <see cref="RTag"/> names as System.Xml.Linq names: the member gives the local name, its enum
  /// the namespace of the revision (none when the enum gives none).
  /// </summary>
  public static class XTag
  {
    /// <summary>
    /// Throws RTagException when the tag has no name in the revision.
    /// </summary>
    public static XName XName(Enum tag, int revision)
    {
      var name = RTag.Name(tag, revision);
      return System.Xml.Linq.XName.Get(name.LocalName, name.NamespaceName ?? "");
    }

    public static XNamespace XNamespace<TEnum>(int revision)
      where TEnum : struct
    {
      return System.Xml.Linq.XNamespace.Get(RTag.NamespaceName(typeof(TEnum), revision) ?? "");
    }

    /// <summary>
    /// The member named so in the revision(s) its namespace stands for; null when none.
    /// </summary>
    public static TEnum? TagOrDefault<TEnum>(XName name)
      where TEnum : struct
    {
      if (name == null)
      {
        return null;
      }
      var tag = RTag.TagOrDefault<TEnum>(new RTagName(Range.Infinity, name.LocalName, name.NamespaceName));
      return tag.IsNull ? (TEnum?)null : tag.Value;
    }
  }
}
