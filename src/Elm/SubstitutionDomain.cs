/*
 * Identifies a substitution context by configuration, ELM version, service kind and a test flag,
 * with equality and hashing over all four fields. The second constructor copies the first three
 * fields from another instance and sets the test flag anew, for example to derive the test variant
 * of a live domain.
 */
using System;

using Quanotra.Swissdec;

namespace Elm
{
  public class SubstitutionDomain : IEquatable<SubstitutionDomain>
  {
    public SubstitutionDomain(Configuration configuration, ElmVersion version, SdsTag serviceKind, bool testCase)
    {
      this.Configuration = configuration;
      this.ElmVersion = version;
      this.ServiceKind = serviceKind;
      this.TestCase = testCase;
    }

    public SubstitutionDomain(SubstitutionDomain other, bool testCase)
    {
      this.Configuration = other.Configuration;
      this.ElmVersion = other.ElmVersion;
      this.ServiceKind = other.ServiceKind;
      this.TestCase = testCase;
    }

    public Configuration Configuration { get; }

    public ElmVersion ElmVersion { get; }

    public SdsTag ServiceKind { get; }

    public bool TestCase { get; }

    public override string ToString()
    {
      // Produces Configuration.ElmVersion.ServiceKind, with .Test appended only for test cases.
      return $"{this.Configuration}.{this.ElmVersion}.{this.ServiceKind}{(this.TestCase ? ".Test" : string.Empty)}";
    }

    public override int GetHashCode()
    {
      // Hashes the same four fields that Equals compares, so equal instances hash alike.
      return this.Configuration.GetHashCode() ^ this.ElmVersion.GetHashCode() ^ this.ServiceKind.GetHashCode() ^ this.TestCase.GetHashCode();
    }

    public override bool Equals(object obj)
    {
      return this.Equals(obj as SubstitutionDomain);
    }

    public bool Equals(SubstitutionDomain other)
    {
      return (other != null)
        && (this.Configuration == other.Configuration)
        && (this.ElmVersion == other.ElmVersion)
        && (this.ServiceKind == other.ServiceKind)
        && (this.TestCase == other.TestCase)
        ;
    }
  }
}
