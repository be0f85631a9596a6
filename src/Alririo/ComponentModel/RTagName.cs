/*
 * Holds one immutable tag name over a revision range; RTag builds these when loading an enum and
 * narrows them to the revisions a caller asks for, comparing them by value.
 */
using System;

namespace Alririo.ComponentModel
{
  /// <summary>
  /// The name a tag has over a range of revisions: local name plus the namespace its enum gives
  /// for those revisions (null when the enum gives none).
  /// </summary>
  public sealed class RTagName : IEquatable<RTagName>
  {
    public RTagName(IRange revision, string localName, string namespaceName)
    {
      // A null range means every revision, so Revision is never null and Equals and GetHashCode
      // can use it directly.
      this.Revision = revision ?? Range.Infinity;
      this.LocalName = localName;
      this.NamespaceName = namespaceName;
    }

    public RTagName(int revision, string localName, string namespaceName)
      : this(Range.Create(revision), localName, namespaceName)
    {
    }

    public IRange Revision { get; private set; }

    public string LocalName { get; private set; }

    public string NamespaceName { get; private set; }

    public bool Equals(RTagName other)
    {
      return other != null
        && string.Equals(this.LocalName, other.LocalName, StringComparison.Ordinal)
        && string.Equals(this.NamespaceName, other.NamespaceName, StringComparison.Ordinal)
        && this.Revision.Equals(other.Revision);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as RTagName);
    }

    public override int GetHashCode()
    {
      // Null names hash like empty ones, which Equals still tells apart, since null and "" are
      // unequal there.
      return (this.LocalName ?? "").GetHashCode() ^ (this.NamespaceName ?? "").GetHashCode() ^ this.Revision.GetHashCode();
    }

    public override string ToString()
    {
      // An empty namespace prints as none; otherwise the namespace goes in braces before the local
      // name.
      return string.IsNullOrEmpty(this.NamespaceName)
        ? string.Format("{0} : \"{1}\"", this.Revision, this.LocalName)
        : string.Format("{0} : \"{{{1}}}{2}\"", this.Revision, this.NamespaceName, this.LocalName);
    }
  }
}
