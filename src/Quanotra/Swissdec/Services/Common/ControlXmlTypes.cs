/*
 * Maps the four Ping and CheckInteroperability message classes to root elements of a single
 * service namespace and serializes them with XmlSerializer. The indexer turns an incoming element
 * name into its class. Deserialize and Serialize fetch a serializer for each class from a
 * per-instance cache that is filled on first use. Only the classes listed in RootNames are
 * accepted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Alririo.Xml;

namespace Quanotra.Swissdec.Services.Common
{
    /// <summary>
    /// The Ping and CheckInteroperability elements of one service-types namespace (KLE, SUA) and
    /// their common schema types, read and written with XmlSerializer.
    /// </summary>
    public class ControlXmlTypes : IXmlTypeSerializer, IXmlTypeResolver
    {
        public ControlXmlTypes(string serviceNamespace)
        {
            ServiceNamespace = serviceNamespace;
        }

        public string ServiceNamespace { get; }

        public Type this[XmlQualifiedName qualifiedName]
        {
            get
            {
                // Names from any other namespace resolve to null; an unknown local name also gives
                // null through FirstOrDefault.
                if (qualifiedName.Namespace != ServiceNamespace)
                {
                    return null;
                }

                return RootNames.Where (pair => pair.Value == qualifiedName.Name).Select (pair => pair.Key).FirstOrDefault ();
            }
        }

        public object Deserialize(Type type, XmlReader reader)
        {
            return GetSerializer (type).Deserialize (reader);
        }

        public void Serialize(XmlWriter writer, object value, XmlSerializerNamespaces namespaces)
        {
            if (namespaces == null)
            {
                namespaces = new XmlSerializerNamespaces ();
                // Without caller prefixes, the service namespace is written as st and the common
                // types namespace as c.
                namespaces.Add ("st", ServiceNamespace);
                namespaces.Add ("c", CommonXsd.Namespace);
            }

            GetSerializer (value.GetType ()).Serialize (writer, value, namespaces);
        }

        private XmlSerializer GetSerializer(Type type)
        {
            // Any type outside the four mapped classes throws here, before a serializer is built.
            if (!RootNames.TryGetValue (type, out var rootName))
            {
                throw new NotSupportedException ($"No element of {ServiceNamespace} for {type}");
            }

            // The lock stops two concurrent first calls for one type from both calling Add, which
            // throws on a duplicate key.
            lock (serializers)
            {
                if (!serializers.TryGetValue (type, out var serializer))
                {
                    serializer = new XmlSerializer (type, new XmlRootAttribute (rootName) { Namespace = ServiceNamespace });
                    serializers.Add (type, serializer);
                }

                return serializer;
            }
        }

        private static readonly Dictionary<Type, string> RootNames = new Dictionary<Type, string>
        {
            { typeof (PingType), "Ping" },
            { typeof (PingResponseType), "PingResponse" },
            { typeof (CheckInteroperabilityType), "CheckInteroperability" },
            { typeof (CheckInteroperabilityResponseType), "CheckInteroperabilityResponse" },
        };

        private readonly Dictionary<Type, XmlSerializer> serializers = new Dictionary<Type, XmlSerializer> ();
    }
}
