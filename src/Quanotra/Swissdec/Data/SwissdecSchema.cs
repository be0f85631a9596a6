/*
 * Builds and caches a compiled XML schema set for each supported ELM version from three schema
 * texts stored as resources. The constructor parses each text, adds it and compiles the set. Get
 * hands out one shared instance per version through a lock over a static dictionary.
 */
using Alririo.Collections.Generic;
using Quanotra.Swissdec.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;

namespace Quanotra.Swissdec.Data
{
    public class SwissdecSchema : XmlSchemaSet
    {
        public ElmVersion ElmVersion { get; private set; }

        public SwissdecSchema(ElmVersion version)
        {
            ElmVersion = version;
            // With no resolver, imports and includes are not fetched from outside the set, so
            // references are resolved only among the added schemas.
            XmlResolver = null;
            // GetSchemas is lazy, so each resource text is parsed only as ForEach enumerates it
            // here.
            GetSchemas(version).ForEach(x =>
            {
                Add(x);
            });
            // Compile runs after all the Add calls so that references between the three schemas
            // can be resolved together.
            Compile();
        }

        static readonly Dictionary<ElmVersion, SwissdecSchema> schemas = new Dictionary<ElmVersion, SwissdecSchema>();

        public static SwissdecSchema Get(ElmVersion version)
        {
            // The lock serializes access to the shared dictionary, so concurrent callers asking
            // for the same version don't race on it.
            lock (schemas)
                return schemas.GetOrAdd(version, x => new SwissdecSchema(version));
        }

        private static IEnumerable<string> SchemaResourcesV2
        {
            get
            {
                yield return Resources.V2SalaryDeclaration;
                yield return Resources.V2SalaryDeclarationContainer;
                yield return Resources.V2SalaryDeclarationServiceTypes;
            }
        }
        private static IEnumerable<string> SchemaResourcesV3
        {
            get
            {
                yield return Resources.V3SalaryDeclaration;
                yield return Resources.V3SalaryDeclarationContainer;
                yield return Resources.V3SalaryDeclarationServiceTypes;
            }
        }
        private static IEnumerable<string> SchemaResourcesV4
        {
            get
            {
                yield return Resources.V4SalaryDeclaration;
                yield return Resources.V4SalaryDeclarationContainer;
                yield return Resources.V4SalaryDeclarationServiceTypes;
            }
        }
        private static IEnumerable<string> GetSchemaResources(ElmVersion version)
        {
            switch (version)
            {
                case ElmVersion.V2: return SchemaResourcesV2;
                case ElmVersion.V3: return SchemaResourcesV3;
                case ElmVersion.V4: return SchemaResourcesV4;
                // Any version other than V2, V3 or V4 throws NotImplementedException out of the
                // constructor, before any schema is added.
                default: throw new NotImplementedException();
            }
        }

        private static IEnumerable<XmlSchema> GetSchemas(ElmVersion version) => GetSchemaResources(version).Select(x => ParseSchema(x));

        private static XmlSchema ParseSchema(string schemaContent)
        {
            // The resource string is encoded as UTF-8 bytes for reading. With a null handler,
            // XmlSchema.Read throws on schema errors instead of reporting them.
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(schemaContent)))
                return XmlSchema.Read(ms, null);
        }
    }
}
