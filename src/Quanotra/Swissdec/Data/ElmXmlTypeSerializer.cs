/*
 * Converts between XML and ELM message objects. Deserialize first loads the whole reader into an
 * XDocument, then chooses a constructor, or PingRequest.Create for pings, by exact type
 * comparison. Only the twenty listed types succeed; any other type ends in
 * NotImplementedException. XML parse errors are rethrown as MessageTamperedException. Serialize
 * accepts only Message instances and saves their Document to the writer.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Alririo.Xml;

namespace Quanotra.Swissdec.Data
{
    public class ElmXmlTypeSerializer : IXmlTypeSerializer
    {
        public static readonly IXmlTypeSerializer Instance = new ElmXmlTypeSerializer();

        public object Deserialize(Type type, XmlReader reader)
        {
            try
            {
                // Load reads the reader to the end of the document. Malformed input raises
                // XmlException, which the catch below turns into a tamper error.
                var document = XDocument.Load(reader);

                // The comparisons use exact type equality, so a type derived from one of these
                // messages matches none of the branches.
                if (type == typeof(PingRequest))
                {
                    return PingRequest.Create(document);
                }
                if (type == typeof(PingResponse))
                {
                    return new PingResponse(document);
                }
                if (type == typeof(CheckInteropRequest))
                {
                    return new CheckInteropRequest(document);
                }
                if (type == typeof(CheckInteropResponse))
                {
                    return new CheckInteropResponse(document);
                }
                if (type == typeof(DeclareSalaryRequest))
                {
                    return new DeclareSalaryRequest(document);
                }
                if (type == typeof(DeclareSalaryResponse))
                {
                    return new DeclareSalaryResponse(document);
                }
                if (type == typeof(SynchronizeContractRequest))
                {
                    return new SynchronizeContractRequest(document);
                }
                if (type == typeof(SynchronizeContractResponse))
                {
                    return new SynchronizeContractResponse(document);
                }
                if (type == typeof(DeclareSalarySyncRequest))
                {
                    return new DeclareSalarySyncRequest(document);
                }
                if (type == typeof(DeclareSalarySyncResponse))
                {
                    return new DeclareSalarySyncResponse(document);
                }
                if (type == typeof(SynchronizeContractSyncRequest))
                {
                    return new SynchronizeContractSyncRequest(document);
                }
                if (type == typeof(SynchronizeContractSyncResponse))
                {
                    return new SynchronizeContractSyncResponse(document);
                }
                if (type == typeof(GetStatusFromDeclareSalaryRequest))
                {
                    return new GetStatusFromDeclareSalaryRequest(document);
                }
                if (type == typeof(GetStatusFromDeclareSalaryResponse))
                {
                    return new GetStatusFromDeclareSalaryResponse(document);
                }
                if (type == typeof(GetStatusFromSynchronizeContractRequest))
                {
                    return new GetStatusFromSynchronizeContractRequest(document);
                }
                if (type == typeof(GetStatusFromSynchronizeContractResponse))
                {
                    return new GetStatusFromSynchronizeContractResponse(document);
                }
                if (type == typeof(GetResultFromDeclareSalaryRequest))
                {
                    return new GetResultFromDeclareSalaryRequest(document);
                }
                if (type == typeof(GetResultFromDeclareSalaryResponse))
                {
                    return new GetResultFromDeclareSalaryResponse(document);
                }
                if (type == typeof(GetResultFromSynchronizeContractRequest))
                {
                    return new GetResultFromSynchronizeContractRequest(document);
                }
                if (type == typeof(GetResultFromSynchronizeContractResponse))
                {
                    return new GetResultFromSynchronizeContractResponse(document);
                }
            }
            catch (XmlException e)
            {
                // Only XmlException is wrapped; any other exception from loading or from a message
                // constructor propagates unchanged. reader.Name is read after the failure, so it
                // names the node the reader stopped on.
                throw new MessageTamperedException("XML document tampered: " + reader.Name, e);
            }

            // Reached only when the type matched none of the branches above.
            throw new NotImplementedException();
        }

        public void Serialize(XmlWriter writer, object value, XmlSerializerNamespaces namespaces)
        {
            // The as-cast makes a null value or a non-Message object fall through to
            // NotImplementedException.
            var message = value as Message;
            if (message != null)
            {
                message.Document.Save(writer);
                return;
            }

            throw new NotImplementedException();
        }
    }
}
