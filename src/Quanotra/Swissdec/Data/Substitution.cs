/*
 * Holds the predecessor reference of a substitution, keyed by the predecessor's id in accepted
 * state. Create picks SubstitutionV3 below V4 and SubstitutionV4 otherwise. The string constructor
 * sets up the base with the Substitution tag and then stores the id through the private setter.
 * Equals accepts any ISubstitution with the same accepted-state id.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{

  public abstract class Substitution : SwissdecData, ISubstitution
  {

    public string PredecessorIdWithAcceptedState
    {
      get
      {
        return (string)Element(SdcTag.PredecessorIdWithAcceptedState);
      }
      private set
      {
        this.SetValue(SdcTag.PredecessorIdWithAcceptedState, value);
      }
    }

    public static ISubstitution Create(XElement element, ElmVersion version)
    {
      if (version < ElmVersion.V4)
      {
        return new SubstitutionV3(element);
      }
      else
      {
        return new SubstitutionV4(element);
      }
    }

    /// <summary>
    /// Chains to the version constructor first, so the base is set up with the Substitution tag
    /// before the id is written.
    /// </summary>
    public Substitution(string predecessorIdWithAcceptedState, ElmVersion version) : this(version)
    {
      PredecessorIdWithAcceptedState = predecessorIdWithAcceptedState;
    }

    public Substitution(ElmVersion version) : base(version, SdcTag.Substitution)
    {

    }

    public Substitution(XElement element, ElmVersion version) : base(element, version)
    {

    }

    #region object Members

    public override int GetHashCode()
    {
      // Requires the id to be present: a null value throws NullReferenceException here.
      return this.PredecessorIdWithAcceptedState.GetHashCode();
    }

    #endregion object Members

    #region SwissdecData Members

    public override bool Equals(ISwissdecData other)
    {
      if (other is ISubstitution o)
      {
        return this.PredecessorIdWithAcceptedState == o.PredecessorIdWithAcceptedState;
      }
      else
      {
        return false;
      }
    }

    public override void AssertValid()
    {
    }

    #endregion SwissdecData Members

    #region properties

    protected override IEnumerable<SdcTag> AllowedSdcRootTags
    {
      get
      {
        yield return SdcTag.Substitution;
      }
    }

    #endregion properties

  }

}
