/*
 * Base for institution receiver states; it supplies ReferenceName to ReceiverState by reading the
 * InstitutionIdRef attribute of the wrapped element as a string.
 */
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
  public abstract class InstitutionState : ReceiverState, IInstitutionState
  {
    public InstitutionState(XElement element) : base(element)
    {

    }

    public InstitutionState(XElement element, ElmVersion version) : base(element, version)
    {

    }
    private string InstitutionIdRef => (string)Attribute(SdAttribute.InstitutionIdRef);


    protected override string ReferenceName
    {
      get
      {
        return InstitutionIdRef;
      }
    }


  }

}
