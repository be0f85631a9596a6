using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Alririo.ComponentModel
{
  /// <summary>
  /// Reads the <see cref="RTagAttribute"/> names of enum members. The enum's own tags give the
  /// namespace per revision, and its "(-)" entries remove revisions from every member. A member
  /// without tags is named after itself in every revision.
  /// </summary>
  public static class RTag
  {
    sealed class EnumTags
    {
      public RString[] Namespaces;
      public List<KeyValuePair<object, RTagName[]>> Members;
      public Dictionary<object, RTagName[]> ByValue;
      public Dictionary<string, List<KeyValuePair<object, RTagName>>> ByLocalName;
    }

    static readonly ConcurrentDictionary<Type, EnumTags> Cache = new ConcurrentDictionary<Type, EnumTags>();

    public static IEnumerable<RTagName> Names(Enum tag, IRange revision)
    {
      if (tag == null)
      {
        throw new ArgumentNullException("tag");
      }
      RTagName[] names;
      if (!Get(tag.GetType()).ByValue.TryGetValue(tag, out names))
      {
        return Enumerable.Empty<RTagName>();
      }
      return Narrow(names, revision);
    }

    public static IEnumerable<RTagName> Names<TEnum>(TEnum tag, IRange revision)
      where TEnum : struct
    {
      return Names(ToEnum(tag), revision);
    }

    /// <summary>
    /// The names of every member of the enum in the given revisions.
    /// </summary>
    public static IEnumerable<RTagName> Names<TEnum>(IRange revision)
      where TEnum : struct
    {
      return Get(typeof(TEnum)).Members.SelectMany(m => Narrow(m.Value, revision));
    }

    public static IEnumerable<RTagName> Names<TEnum>(int revision)
      where TEnum : struct
    {
      return Names<TEnum>(Range.Create(revision));
    }

    /// <summary>
    /// The name of the tag in the given revision; throws RTagException when it has none there.
    /// </summary>
    public static RTagName Name(Enum tag, int revision)
    {
      return Name(tag, Range.Create(revision));
    }

    public static RTagName Name(Enum tag, IRange revision)
    {
      var name = Names(tag, revision).FirstOrDefault();
      if (name == null)
      {
        throw new RTagException(string.Format("{0}.{1} has no tag name for revision {2}", tag.GetType().Name, tag, Range.ToStringSafe(revision)));
      }
      return name;
    }

    public static RTagName Name<TEnum>(TEnum tag, int revision)
      where TEnum : struct
    {
      return Name(ToEnum(tag), revision);
    }

    public static bool HasRevision(Enum tag, int revision)
    {
      return Names(tag, Range.Create(revision)).Any();
    }

    /// <summary>
    /// The member whose name matches (local name, and namespace when the name has one) in some
    /// revision of the name; throws RTagException when none does.
    /// </summary>
    public static RTagValue<TEnum> Tag<TEnum>(RTagName name)
      where TEnum : struct
    {
      var tag = TagOrDefault<TEnum>(name);
      if (tag.IsNull)
      {
        throw new RTagException(string.Format("No {0} has the tag name {1}", typeof(TEnum).Name, name));
      }
      return tag;
    }

    public static RTagValue<TEnum> TagOrDefault<TEnum>(RTagName name)
      where TEnum : struct
    {
      return TagOrDefault<TEnum>(name, Range.Infinity);
    }

    public static RTagValue<TEnum> TagOrDefault<TEnum>(RTagName name, int revision)
      where TEnum : struct
    {
      return TagOrDefault<TEnum>(name, Range.Create(revision));
    }

    /// <summary>
    /// Like Tag, restricted to the given revisions; the first matching member in declaration
    /// order wins, and no match gives a null value.
    /// </summary>
    public static RTagValue<TEnum> TagOrDefault<TEnum>(RTagName name, IRange revision)
      where TEnum : struct
    {
      if (name == null)
      {
        return new RTagValue<TEnum>(null);
      }
      List<KeyValuePair<object, RTagName>> candidates;
      if (name.LocalName == null || !Get(typeof(TEnum)).ByLocalName.TryGetValue(name.LocalName, out candidates))
      {
        return new RTagValue<TEnum>(null);
      }
      var range = (revision ?? Range.Infinity).Intersect(name.Revision);
      foreach (var candidate in candidates)
      {
        if (!Range.IsEmpty(candidate.Value.Revision.Intersect(range)) && Matches(candidate.Value, name))
        {
          return new RTagValue<TEnum>((TEnum)candidate.Key);
        }
      }
      return new RTagValue<TEnum>(null);
    }

    /// <summary>
    /// The enum's namespace entry whose value is the given namespace (its Revision tells for which
    /// revisions); a null RString (IsNull) when the enum has no such namespace.
    /// </summary>
    public static RString Namespace<TEnum>(string namespaceName)
      where TEnum : struct
    {
      return Get(typeof(TEnum)).Namespaces
        .FirstOrDefault(ns => string.Equals(ns.Value, namespaceName, StringComparison.Ordinal));
    }

    /// <summary>
    /// The namespace the enum gives for the revision, or null.
    /// </summary>
    internal static string NamespaceName(Type enumType, int revision)
    {
      return Get(enumType).Namespaces
        .Where(ns => ns.Match(revision))
        .Select(ns => ns.Value)
        .FirstOrDefault();
    }

    static bool Matches(RTagName candidate, RTagName name)
    {
      return string.Equals(candidate.LocalName, name.LocalName, StringComparison.Ordinal)
        && (name.NamespaceName == null || string.Equals(candidate.NamespaceName ?? "", name.NamespaceName, StringComparison.Ordinal));
    }

    static IEnumerable<RTagName> Narrow(IEnumerable<RTagName> names, IRange revision)
    {
      revision = revision ?? Range.Infinity;
      foreach (var name in names)
      {
        var part = name.Revision.Intersect(revision);
        if (!Range.IsEmpty(part))
        {
          yield return new RTagName(part, name.LocalName, name.NamespaceName);
        }
      }
    }

    static Enum ToEnum<TEnum>(TEnum tag)
      where TEnum : struct
    {
      var e = (object)tag as Enum;
      if (e == null)
      {
        throw new ArgumentException(typeof(TEnum).FullName + " is not an enum", "tag");
      }
      return e;
    }

    static EnumTags Get(Type enumType)
    {
      return Cache.GetOrAdd(enumType, Load);
    }

    static EnumTags Load(Type enumType)
    {
      if (!enumType.IsEnum)
      {
        throw new ArgumentException(enumType.FullName + " is not an enum", "enumType");
      }

      IRange exclusive;
      var namespaces = Strings(enumType).Reduce(out exclusive);

      var members = new List<KeyValuePair<object, RTagName[]>>();
      var byValue = new Dictionary<object, RTagName[]>();
      var byLocalName = new Dictionary<string, List<KeyValuePair<object, RTagName>>>(StringComparer.Ordinal);
      // Fields sharing one value are one tag: their tags are merged, and an untagged alias adds
      // no name of its own when another field of the value is tagged.
      foreach (var fields in enumType.GetFields(BindingFlags.Public | BindingFlags.Static).GroupBy(f => f.GetValue(null)))
      {
        var strings = fields.SelectMany(Strings).ToArray();
        if (strings.Length == 0)
        {
          strings = new[] { new RString(Range.Infinity, fields.First().Name) };
        }
        var names = strings.Reduce(exclusive)
          .SelectMany(s => Split(s, namespaces))
          .GroupBy(n => new KeyValuePair<string, string>(n.LocalName, n.NamespaceName))
          .Select(g => new RTagName(Range.Create(g.Select(n => n.Revision)), g.Key.Key, g.Key.Value))
          .Where(n => !Range.IsEmpty(n.Revision))
          .ToArray();
        members.Add(new KeyValuePair<object, RTagName[]>(fields.Key, names));
        byValue[fields.Key] = names;
        foreach (var name in names)
        {
          List<KeyValuePair<object, RTagName>> list;
          if (!byLocalName.TryGetValue(name.LocalName ?? "", out list))
          {
            byLocalName[name.LocalName ?? ""] = list = new List<KeyValuePair<object, RTagName>>();
          }
          list.Add(new KeyValuePair<object, RTagName>(fields.Key, name));
        }
      }

      return new EnumTags { Namespaces = namespaces, Members = members, ByValue = byValue, ByLocalName = byLocalName };
    }

    static IEnumerable<RTagName> Split(RString name, RString[] namespaces)
    {
      var rest = name.Revision;
      foreach (var ns in namespaces)
      {
        var part = name.Revision.Intersect(ns.Revision);
        if (!Range.IsEmpty(part))
        {
          yield return new RTagName(part, name.Value, ns.Value);
        }
        rest = rest.Subtract(ns.Revision);
      }
      if (!Range.IsEmpty(rest))
      {
        yield return new RTagName(rest, name.Value, null);
      }
    }

    static IEnumerable<RString> Strings(MemberInfo member)
    {
      return member.GetCustomAttributes(typeof(RTagAttribute), false)
        .Cast<RTagAttribute>()
        .SelectMany(a => a.Strings);
    }
  }
}
