/*
 * Maps XML qualified names to the C# message types that represent them, for twenty ELM request and
 * response messages. The constructor registers each type under every name RTag.Names yields for
 * its tag with an infinite range, storing local name plus namespace as the key. The indexer looks
 * a name up and falls back to XmlElement when nothing is registered. The serializer in this
 * document builds objects for the same twenty types.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Alririo;
using Alririo.ComponentModel;
using Alririo.Xml;

namespace Quanotra.Swissdec.Data
{
    // Use Sd* tags to provide connection between XsdTags and CSharp types
    public class ElmXmlTypeResolver : IXmlTypeResolver
    {
        /// <summary>
        /// Singleton passed to the base converter by ElmXmlTypeConverter.
        /// </summary>
        public static readonly IXmlTypeResolver Instance = new ElmXmlTypeResolver();

        /// <summary>
        /// A qualified name can map to only one type, because the key is local name plus namespace.
        /// </summary>
        private readonly Dictionary<XmlQualifiedName, Type> qualifiedTypes = new Dictionary<XmlQualifiedName, Type>();

        public ElmXmlTypeResolver()
        {
            Register<PingRequest>(RTag.Names(SdstTag.Ping, Range.Infinity));
            Register<PingResponse>(RTag.Names(SdstTag.PingResponse, Range.Infinity));
            Register<CheckInteropRequest>(RTag.Names(SdstTag.CheckInteroperability, Range.Infinity));
            Register<CheckInteropResponse>(RTag.Names(SdstTag.CheckInteroperabilityResponse, Range.Infinity));
            Register<DeclareSalaryRequest>(RTag.Names(SdstTag.DeclareSalary, Range.Infinity));
            Register<DeclareSalaryResponse>(RTag.Names(SdstTag.DeclareSalaryResponse, Range.Infinity));
            Register<DeclareSalarySyncRequest>(RTag.Names(SdstTag.DeclareSalarySync, Range.Infinity));
            Register<DeclareSalarySyncResponse>(RTag.Names(SdstTag.DeclareSalarySyncResponse, Range.Infinity));
            Register<SynchronizeContractRequest>(RTag.Names(SdstTag.SynchronizeContract, Range.Infinity));
            Register<SynchronizeContractResponse>(RTag.Names(SdstTag.SynchronizeContractResponse, Range.Infinity));
            Register<SynchronizeContractSyncRequest>(RTag.Names(SdstTag.SynchronizeContractSync, Range.Infinity));
            Register<SynchronizeContractSyncResponse>(RTag.Names(SdstTag.SynchronizeContractSyncResponse, Range.Infinity));
            Register<GetStatusFromDeclareSalaryRequest>(RTag.Names(SdstTag.GetStatusFromDeclareSalary, Range.Infinity));
            Register<GetStatusFromDeclareSalaryResponse>(RTag.Names(SdstTag.GetStatusFromDeclareSalaryResponse, Range.Infinity));
            Register<GetStatusFromSynchronizeContractRequest>(RTag.Names(SdstTag.GetStatusFromSynchronizeContract, Range.Infinity));
            Register<GetStatusFromSynchronizeContractResponse>(RTag.Names(SdstTag.GetStatusFromSynchronizeContractResponse, Range.Infinity));
            Register<GetResultFromDeclareSalaryRequest>(RTag.Names(SdstTag.GetResultFromDeclareSalary, Range.Infinity));
            Register<GetResultFromDeclareSalaryResponse>(RTag.Names(SdstTag.GetResultFromDeclareSalaryResponse, Range.Infinity));
            Register<GetResultFromSynchronizeContractRequest>(RTag.Names(SdstTag.GetResultFromSynchronizeContract, Range.Infinity));
            Register<GetResultFromSynchronizeContractResponse>(RTag.Names(SdstTag.GetResultFromSynchronizeContractResponse, Range.Infinity));
        }

        public Type this[XmlQualifiedName qualifiedName]
        {
            get
            {
                Type type;
                // An unknown name resolves to XmlElement instead of throwing.
                if (!qualifiedTypes.TryGetValue(qualifiedName, out type))
                {
                    type = typeof(XmlElement);
                }
                return type;
            }
        }

        public void Register<T>(IEnumerable<RTagName> tagNames)
        {
            Register(typeof(T), tagNames);
        }

        /// <summary>
        /// The generic overload forwards here. Each tag name becomes one dictionary entry.
        /// </summary>
        public void Register(Type type, IEnumerable<RTagName> tagNames)
        {
            foreach (var tagName in tagNames)
            {
                var x = new XmlQualifiedName(tagName.LocalName, tagName.NamespaceName);
                // Dictionary.Add throws ArgumentException on a key that is already present.
                // Registering a second type, or the same type again, under a name already
                // registered fails here, and so does a repeated name within one RTag.Names result.
                qualifiedTypes.Add(x, type);
            }
        }
    }
}
