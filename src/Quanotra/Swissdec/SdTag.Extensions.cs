/*
 * Converts the four Swissdec tag enums to XML names and back for a given ELM version. Every
 * forward overload casts the ElmVersion to int and hands that to RTag or XTag as the revision, so
 * one member can yield different names in different versions. HasVersion asks RTag whether the
 * member is defined for that revision. The reverse methods on XName go through XTag.TagOrDefault.
 * Base folds the synchronous service tags onto their asynchronous ones.
 */
using System.Xml.Linq;
using Alririo.ComponentModel;

namespace Quanotra.Swissdec
{
    public static class SdTagExtensions
    {
	public static string LocalName(this SdTag tag, ElmVersion version)
	{
	    // ElmVersion.Unknown casts to 0, so passing it asks for revision 0.
	    return RTag.Name(tag, (int)version).LocalName;
	}
	public static string LocalName(this SdcTag tag, ElmVersion version)
	{
	    return RTag.Name(tag, (int)version).LocalName;
	}
	public static string LocalName(this SdstTag tag, ElmVersion version)
	{
	    return RTag.Name(tag, (int)version).LocalName;
	}
	public static string LocalName(this SdAttribute attr, ElmVersion version)
	{
	    return RTag.Name(attr, (int)version).LocalName;
	}
	public static bool HasVersion(this SdTag tag, ElmVersion version)
	{
	    return RTag.HasRevision(tag, (int)version);
	}
	public static bool HasVersion(this SdcTag tag, ElmVersion version)
	{
	    return RTag.HasRevision(tag, (int)version);
	}
	public static bool HasVersion(this SdstTag tag, ElmVersion version)
	{
	    return RTag.HasRevision(tag, (int)version);
	}
	public static bool HasVersion(this SdAttribute attr, ElmVersion version)
	{
	    return RTag.HasRevision(attr, (int)version);
	}
	public static XName XName(this SdTag tag, ElmVersion version)
	{
	    return Alririo.XTag.XName(tag, (int)version);
	}
	public static XName XName(this SdcTag tag, ElmVersion version)
	{
	    return Alririo.XTag.XName(tag, (int)version);
	}
	public static XName XName(this SdstTag tag, ElmVersion version)
	{
	    return Alririo.XTag.XName(tag, (int)version);
	}
	public static XName XName(this SdAttribute attr, ElmVersion version)
	{
	    return Alririo.XTag.XName(attr, (int)version);
	}
	/// <summary>
	/// The nullable return leaves room for a name that maps to no member, so check HasValue before
	/// using the result.
	/// </summary>
	public static SdTag? SdTag(this XName name) { return Alririo.XTag.TagOrDefault<Quanotra.Swissdec.SdTag>(name); }
	public static SdcTag? SdcTag(this XName name) { return Alririo.XTag.TagOrDefault<Quanotra.Swissdec.SdcTag>(name); }
	public static SdstTag? SdstTag(this XName name) { return Alririo.XTag.TagOrDefault<Quanotra.Swissdec.SdstTag>(name); }
	public static SdAttribute? SdAttr(this XName name) { return Alririo.XTag.TagOrDefault<Quanotra.Swissdec.SdAttribute>(name); }

	/// <summary>
	/// Returns the tag, with the part following a dot omitted.
	/// </summary>
	public static SdstTag Base(this SdstTag tag)
	{
	    // SubstitutionDomain hashes and compares through this, so a domain built with
	    // DeclareSalarySync equals one built with DeclareSalary. Any tag without a case, for
	    // example DeclareSalary itself, comes back unchanged.
	    switch (tag)
	    {
	    // Inside this class a plain SdstTag in an expression would bind to the SdstTag extension
	    // method declared above, so the enum is named in full.
	    case Quanotra.Swissdec.SdstTag.DeclareSalarySync:
	      return Quanotra.Swissdec.SdstTag.DeclareSalary;
	    case Quanotra.Swissdec.SdstTag.SynchronizeContractSync:
	      return Quanotra.Swissdec.SdstTag.SynchronizeContract;
	    default:
	      return tag;
	    }
	}
    }
}
