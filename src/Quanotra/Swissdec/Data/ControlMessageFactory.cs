/*
 * Picks a control request or response type for an XML document from its root tag, and returns null
 * when the tag is unknown or neither type produces a TMessage.
 */
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public static class ControlMessageFactory
    {
        public static TMessage TryCreate<TMessage>(XDocument document) where TMessage : Message
        {
            var tag = SdTagExtensions.SdstTag(document.Root.Name);
            if (tag != null)
            {
                return ControlRequest.TryCreate(document, tag.Value) as TMessage ??
                    ControlResponse.TryCreate(document, tag.Value) as TMessage;
            }

            return null;
        }
    }
}
