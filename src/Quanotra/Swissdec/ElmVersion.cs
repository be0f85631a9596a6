using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Quanotra.Swissdec
{
    /// <summary>
    /// The numbers are also the RTag revision numbers, and the Description holds the X.Y schema
    /// revision, e.g. V2 is schema 2.2.
    /// </summary>
    public enum ElmVersion { Unknown = 0, [Description("2.2")]V2 = 2, [Description("3.0")]V3 = 3, [Description("4.0")]V4 = 4, [Description("5.0")]V5 = 5 }

    public static class ElmVersions
    {
	/// <summary>
	/// The newest of the actual versions.
	/// </summary>
	public const ElmVersion Default = ElmVersion.V4;

	/// <summary>
	/// Listed newest first; V5 is left out here.
	/// </summary>
	public static IEnumerable<ElmVersion> Actual()
	{
	    yield return ElmVersion.V4;
	    yield return ElmVersion.V3;
	    yield return ElmVersion.V2;
	}

	/// <summary>
	/// Only V3 and V4 count as valid, so V2 is rejected here even though Actual() lists it.
	/// </summary>
	public static bool IsValid(this ElmVersion self)
	{
	    return (int)self >= (int)ElmVersion.V3 && (int)self <= (int)ElmVersion.V4;
	}

	/// <summary>
	/// Returns an X.Y representation of an ELM version.
	/// </summary>
	public static decimal ToDecimal(this ElmVersion version)
	{
	    switch (version)
	    {
	    case ElmVersion.V5:
		return 5.0m;
	    case ElmVersion.V4:
		return 4.0m;
	    case ElmVersion.V3:
		return 3.0m;
	    case ElmVersion.V2:
		return 2.2m;
	    default:
		throw new NotImplementedException(String.Format("ELM version {0} conversion not implemented", version));
	    }
	}

	/// <summary>
	/// Returns an ELM version, which corresponds to concrete X.Y revision.
	/// </summary>
	public static ElmVersion FromDecimal(decimal version)
	{
	    if (version == 5.0m) return ElmVersion.V5;
	    if (version == 4.0m) return ElmVersion.V4;
	    if (version == 3.0m) return ElmVersion.V3;
	    if (version == 2.2m) return ElmVersion.V2;
	    // Any revision not listed comes back as Unknown instead of raising an exception.
	    return ElmVersion.Unknown;
	}
    }

}
