using System;

namespace Quanotra.Swissdec
{
    /// <summary>
    /// A SubstitutionDomain is an 4-tuple, describing one out of potentially many sets of
    /// xsd:substitutionGroup members (Sd*Tag xsd:element) in one revision of the Swissdec
    /// XML schema.
    ///
    /// Please note that the service type (SdstTag), which is implicated in the process of
    /// determining the substitution group, must be the base identifier without the suffix.
    ///
    /// This makes sense, because the set of possible sub-services (subtags of SdstTag), is
    /// not relevant to the association between SdTag groups.
    /// </summary>
    public class SubstitutionDomain : IEquatable<SubstitutionDomain>
    {
	#region Construction

	/// <summary>
	/// Create a substitution domain, which represents a set, which can be determined by the
	/// arguments.
	/// </summary>
	public SubstitutionDomain(Configuration configuration, ElmVersion version, SdstTag serviceKind, bool testCase)
	{ Configuration = configuration; ElmVersion = version; ServiceKind = serviceKind; TestCase = testCase; }

	/// <summary>
	/// Copy constructor, with modified test-case-ness.
	/// </summary>
	public SubstitutionDomain(SubstitutionDomain other, bool testCase)
	{ Configuration = other.Configuration; ElmVersion = other.ElmVersion; ServiceKind = other.ServiceKind; TestCase = testCase; }

	#endregion

	/// <summary>
	/// A value, whether service, country of residence, etc. access is configured via test- or prod-URLs.
	/// </summary>
	public Configuration Configuration { get; }

	/// <summary>
	/// The revision of the Swissdec XML schema, we are presently dealing with.
	/// </summary>
	public ElmVersion ElmVersion { get; }

	/// <summary>
	/// The service, we are dealing with at the moment.
	/// </summary>
	public SdstTag ServiceKind { get; }

	/// <summary>
	/// A test-case is something like an exemplary set of valid inputs to the service. Maybe, there
	/// is more than one test case for one domain we are interested in.
	/// </summary>
	public bool TestCase { get; }

	/// <summary>
	/// Construct a string, which represents the value of the domain in a way, which is not
	/// meant to be parsed again.
	/// </summary>
	public override string ToString()
	{
	    return $"{Configuration}.{ElmVersion}.{ServiceKind}{(TestCase ? ".Test" : string.Empty)}";
	}

	/// <summary>
	/// Hashes ServiceBase rather than ServiceKind, matching Equals, so that DeclareSalary and
	/// DeclareSalarySync fall into the same hash bucket and compare as the same domain.
	/// </summary>
	public override int GetHashCode()
	{
	    return Configuration.GetHashCode() ^ ElmVersion.GetHashCode() ^ ServiceBase.GetHashCode() ^ TestCase.GetHashCode();
	}

	public override bool Equals(object obj)
	{
	    //     If 'obj' is a null reference, the method returns false.
	    return Equals(obj as SubstitutionDomain);
	}

	/// <summary>
	/// ServiceKind is compared through its base, so two domains that differ only by the Sync suffix
	/// are equal, although ToString still shows the full ServiceKind.
	/// </summary>
	public bool Equals(SubstitutionDomain other)
	{
	    //     If 'other' is a null reference, the method returns false.
	    //
	    //     or
	    //     If 'other' is a reference another type than SubstitutionDomain, the method returns
	    //     false.
	    return
		other != null &&
		Configuration == other.Configuration &&
		ElmVersion == other.ElmVersion &&
		ServiceBase == other.ServiceBase &&
		TestCase == other.TestCase;
	}

	/// <summary>
	/// Equality and hashing both depend on this, so any new Sync service needs a case in Base() or
	/// it forms a separate domain.
	/// </summary>
	private SdstTag ServiceBase { get { return ServiceKind.Base(); } }
    }
}
