/*
 * Pairs a parsed message with its signed XML form. Document and ToString both pass through to the
 * message, so the signed document is only kept alongside it.
 */
using Quanotra.Swissdec.Data;
using System.Xml;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Model
{
    public class SignedMessage<TMessage>
    where TMessage : Message
  {
    public SignedMessage(TMessage message, XmlDocument signedDocument)
    {
      this.Message         = message;
      this.SignedDocument = signedDocument;
    }

    public TMessage Message { get; private set; }

    public XDocument Document { get { return this.Message.Document; } }

    public XmlDocument SignedDocument { get; private set; }

    public override string ToString()
    {
      return this.Message.ToString();
    }
  }
}
