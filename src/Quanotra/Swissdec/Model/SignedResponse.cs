/*
 * Ties SignedMessage to service responses, so a response travels with its signed XML document.
 */
using Quanotra.Swissdec.Data;
using System.Xml;

namespace Quanotra.Swissdec.Model
{
  public class SignedResponse : SignedMessage<ServiceResponse>
  {
    public SignedResponse(ServiceResponse message, XmlDocument signedMessage)
      : base(message, signedMessage)
    {
    }
  }
}
