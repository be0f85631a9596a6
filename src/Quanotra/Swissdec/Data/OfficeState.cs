/*
 * Base for office receiver states; it adds IOfficeState and inherits all behaviour from
 * ReceiverState.
 */
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
  public abstract class OfficeState : ReceiverState, IOfficeState
  {

    public OfficeState(XElement element) : base(element)
    {

    }

    public OfficeState(XElement element, ElmVersion version) : base(element, version)
    {

    }

  }

}
