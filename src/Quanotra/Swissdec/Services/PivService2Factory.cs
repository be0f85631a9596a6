/*
 * Maps a configuration id to one of three service kinds and builds a PivService2 for it. Each kind
 * gets its own middleware, made of an options factory, a type converter and a timestamper, plus
 * its own type factory, while the PivService2 wiring is the same for all. The consumer info is
 * defaulted before dispatch, and any other kind throws NotImplementedException. Each builder
 * writes the proxy hint inside a traced method scope. Nothing is cached, so every call returns a
 * new service with its own monitor and clocks.
 */
using Alririo.Diagnostics;
using Quanotra.Swissdec.Data;
using Kle.Data;
using Sua.Data;
using Sua.Services;
using System;

namespace Quanotra.Swissdec.Services
{
    public static class PivService2Factory
    {
        /// <summary>
        /// Creates the specific implementation of <see cref="IPivService2"/> for the underlying service
        /// depending on the configuration id.
        /// </summary>
        /// <param name="id">
        /// The <see cref="ConfigurationId"/> to use.
        /// </param>
        /// <param name="consumerInfo">
        /// The <see cref="ConsumerInfo"/> to use.
        /// Using the piv service, this is used for the Ping and CheckInterop pseudo services.
        /// This argument is optional; <see cref="ConsumerInfo.Salaires"/> is used when omitted.
        /// </param>
        /// <returns></returns>
        public static IPivService2 CreateService(ConfigurationId id, ConsumerInfo consumerInfo = null)
        {
            consumerInfo = consumerInfo ?? ConsumerInfo.Salaires;
            
            // Dispatch depends only on the kind derived from the id's configuration, not on the
            // consumer info.
            switch (id.Configuration.ToService ())
            {
                case ServiceKind.ElmPiv: return CreateElmService (id, consumerInfo);
                case ServiceKind.KlePiv: return CreateKleService (id, consumerInfo);
                case ServiceKind.SuaPiv: return CreateSuaService (id, consumerInfo);
            }
            
            // Reached for every kind without a case above. No fallback service is built.
            throw new NotImplementedException ();
        }
        
        
        private static IPivService2 CreateElmService(ConfigurationId configurationId, ConsumerInfo consumerInfo)
        {
            using (TraceMT.Method ("PivService2Factory", "CreateElmService", configurationId, consumerInfo))
            {
                TraceMT.WriteLine ("#### " + configurationId.GetSwissdecProxyHint ());

                // The new middleware carries a new connection monitor. PivService2 takes ownership
                // and disposes the middleware with itself.
                var middleware = new PivMiddleware (new ElmXmlSoapOptionsFactory (configurationId), ElmXmlTypeConverter.Instance, ElmXmlTimestamper.Instance);
                // The consumer info is passed only to the type factory, which builds the Ping and
                // CheckInterop requests.
                var typeFactory = new ElmXmlTypeFactory (configurationId, consumerInfo);

                return new PivService2 (new PivService2Settings (configurationId, middleware, typeFactory));
            }
        }
        
        private static IPivService2 CreateKleService(ConfigurationId configurationId, ConsumerInfo consumerInfo)
        {
            using (TraceMT.Method ("PivService2Factory", "CreateKleService", configurationId, consumerInfo))
            {
                TraceMT.WriteLine ("#### " + configurationId.GetSwissdecProxyHint ());

                // Same assembly as the first builder, using the converter, timestamper and options
                // factory of this kind.
                var middleware = new PivMiddleware (new KleSoapOptionsFactory (configurationId), KleXmlTypeConverter.Instance,  KleTimestamper.Instance);
                var typeFactory = new KleXmlTypeFactory (configurationId, consumerInfo);

                return new PivService2 (new PivService2Settings (configurationId, middleware, typeFactory));
            }
        }

        private static IPivService2 CreateSuaService(ConfigurationId configurationId, ConsumerInfo consumerInfo)
        {
            using (TraceMT.Method ("PivService2Factory", "CreateSuaService", configurationId, consumerInfo))
            {
                TraceMT.WriteLine ("#### " + configurationId.GetSwissdecProxyHint ());

                // Same assembly again, with this kind's options factory, converter, timestamper
                // and type factory.
                var middleware = new PivMiddleware (new SuaSoapOptionsFactory (configurationId), SuaXmlTypeConverter.Instance,  SuaTimestamper.Instance);
                var typeFactory = new SuaXmlTypeFactory (configurationId, consumerInfo);

                return new PivService2 (new PivService2Settings (configurationId, middleware, typeFactory));
            }
        }
    }
}
