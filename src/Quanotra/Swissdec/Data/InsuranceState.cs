/*
 * Marks institution states that are insurances by adding IInsuranceState; all behaviour comes from
 * InstitutionState.
 */
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
  public abstract class InsuranceState : InstitutionState, IInsuranceState
  {
    public InsuranceState(XElement element) : base(element)
    {

    }

    public InsuranceState(XElement element, ElmVersion version) : base(element, version)
    {

    }

  }

}
