/*
 * Adds the predecessor request id that V3 substitutions carry next to the accepted-state id.
 * Constructors take both ids directly or from a context; a request context pairs its RequestId
 * with the fixed "EIV" id. Equality also requires another SubstitutionV3 with the same request id.
 */
using System.Collections.Generic;

namespace Quanotra.Swissdec.Data
{

  public class SubstitutionV3 : Substitution
  {

    public SubstitutionV3(RequestContext requestContext) : this(requestContext.RequestId, "EIV")
    {

    }

    public SubstitutionV3(ResponseContext responseContext) : this(responseContext.RequestId, responseContext.ResponseId)
    {

    }

    /// <summary>
    /// The base constructor stores the accepted-state id under V3 before this body sets the request
    /// id.
    /// </summary>
    public SubstitutionV3(string predecessorRequestId, string predecessorResponseIdWithAcceptedState)
        : base(predecessorResponseIdWithAcceptedState, ElmVersion.V3)
    {
      PredecessorRequestId = predecessorRequestId;
    }

    public SubstitutionV3(System.Xml.Linq.XElement element) : base(element, ElmVersion.V3)
    {

    }

    public string PredecessorRequestId
    {
      get
      {
        // Reading or writing throws for V4 and later versions, using the exception that
        // PropertyNotAvailableException builds.
        if (this.Version >= ElmVersion.V4)
        {
          throw PropertyNotAvailableException (SdcTag.PredecessorRequestId);
        }
        return (string)Element (SdcTag.PredecessorRequestId);
      }
      private set
      {
        if (this.Version >= ElmVersion.V4)
        {
          throw PropertyNotAvailableException(SdcTag.PredecessorRequestId);
        }
        this.SetValue(SdcTag.PredecessorRequestId, value);
      }
    }

    #region object Members

    public override int GetHashCode()
    {
      // XOR of both hashes, so objects with equal values in both fields hash alike; a null request
      // id throws.
      return base.GetHashCode() ^ PredecessorRequestId.GetHashCode();
    }

    #endregion object Members

    #region SwissdecData Members

    public override bool Equals(ISwissdecData other)
    {
      if (!base.Equals(other))
      {
        return false;
      }
      if (other is SubstitutionV3 o && PredecessorRequestId == o.PredecessorRequestId)
      {
        return true;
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

    /// <summary>
    /// In the child order, the request id comes before the accepted-state id.
    /// </summary>
    protected override IEnumerable<SdcTag> OrderedSdcTags
    {
      get
      {
        yield return SdcTag.PredecessorRequestId;
        yield return SdcTag.PredecessorIdWithAcceptedState;
      }
    }

    #endregion properties

  }

}
