/*
 * Maps configurations and protocol versions to service addresses stored as resource strings. The
 * ConfigurationId overload splits the id and passes its configuration and version to the
 * two-argument GetUrl. Three private routers, for the Elm, Kle and Sua configurations, switch on
 * the configuration to pick an environment. The nested classes Elm, Kle, Sua and SuaRenew then
 * switch on the version to pick the resource. A configuration a router does not list, or a version
 * a nested class does not know, throws NotImplementedException.
 */
using System;
using Quanotra.Swissdec.Properties;

namespace Quanotra.Swissdec.Services
{
    /// <summary>
    /// The <see cref="PivServiceAddressRepository"/> returns the neceesary URLs.
    /// </summary>
    public static partial class PivServiceAddressRepository
    {
        public static string GetUrl(ConfigurationId configurationId)
        {
            return PivServiceAddressRepository.GetUrl(configurationId.Configuration, configurationId.Version);
        }

        /// <summary>
        /// Release maps to production. Debug and DebugNext map to the refapps stable and next
        /// receivers, and Stable and Next to the matching distributors. QualityTool,
        /// QualityToolNext and ShowCase each have their own addresses. For example, Debug with
        /// version 5.0M resolves to Resources.UrlRaStableReceiverElm5.
        /// </summary>
        private static string GetElmUrl(Configuration configuration, decimal version)
        {
            switch (configuration)
            {
                case Configuration.Release:
                    return Elm.GetProdUrl(version);
                case Configuration.Debug:
                    return Elm.GetRefappsStableReceiverUrl(version);
                case Configuration.Stable:
                    return Elm.GetRefappsStableDistributorUrl(version);
                case Configuration.DebugNext:
                    return Elm.GetRefappsNextReceiverUrl(version);
                case Configuration.Next:
                    return Elm.GetRefappsNextDistributorUrl(version);
                // ElmMock resolves to the same addresses as Next (refapps next distributor).
                case Configuration.ElmMock:
                    return Elm.GetRefappsNextDistributorUrl(version);
                case Configuration.QualityTool:
                    return Elm.GetQualityToolStableUrl(version);
                case Configuration.QualityToolNext:
                    return Elm.GetQualityToolNextUrl(version);
                case Configuration.ShowCase:
                    return Elm.GetShowcaseUrl(version);
            }

            // Every configuration missing from the switch reaches this line, including the Kle and
            // Sua ones, because each router knows only its own family.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Follows the same pattern with the Kle prefix: KleRelease maps to production, KleDebug
        /// and KleDebugNext to the receivers, and KleStable and KleNext to the distributors. There
        /// are no quality tool or showcase entries here.
        /// </summary>
        private static string GetKleUrl(Configuration configuration, decimal version)
        {
            switch (configuration)
            {
                case Configuration.KleRelease:
                    return Kle.GetProdUrl(version);
                case Configuration.KleDebug:
                    return Kle.GetRefappsStableReceiverUrl(version);
                case Configuration.KleStable:
                    return Kle.GetRefappsStableDistributorUrl(version);
                case Configuration.KleDebugNext:
                    return Kle.GetRefappsNextReceiverUrl(version);
                case Configuration.KleNext:
                    return Kle.GetRefappsNextDistributorUrl(version);
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Covers two families: the Sua configurations read the Sua resources and the SuaRenew
        /// configurations read the SuaRenew ones, each with the same Release, Debug, DebugNext,
        /// Stable and Next pattern. For example, SuaRenewDebugNext with 1.0M resolves to
        /// Resources.UrlRaNextReceiverSua1Renew.
        /// </summary>
        private static string GetSuaUrl(Configuration configuration, decimal version)
        {
            switch (configuration)
            {
                case Configuration.SuaRelease:
                    return Sua.GetProdUrl(version);
                case Configuration.SuaDebug:
                    return Sua.GetRefappsStableReceiverUrl(version);
                case Configuration.SuaStable:
                    return Sua.GetRefappsStableDistributorUrl(version);
                case Configuration.SuaDebugNext:
                    return Sua.GetRefappsNextReceiverUrl(version);
                case Configuration.SuaNext:
                    return Sua.GetRefappsNextDistributorUrl(version);
                // The cases below list DebugNext before Stable, unlike the Sua block above, but
                // each name still maps to its matching receiver or distributor.
                case Configuration.SuaRenewRelease:
                    return SuaRenew.GetProdUrl(version);
                case Configuration.SuaRenewDebug:
                    return SuaRenew.GetRefappsStableReceiverUrl(version);
                case Configuration.SuaRenewDebugNext:
                    return SuaRenew.GetRefappsNextReceiverUrl(version);
                case Configuration.SuaRenewStable:
                    return SuaRenew.GetRefappsStableDistributorUrl(version);
                case Configuration.SuaRenewNext:
                    return SuaRenew.GetRefappsNextDistributorUrl(version);
            }

            // Reached by any configuration outside the ten Sua and SuaRenew cases, such as Release
            // or KleRelease.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Elm addresses exist for versions 4 and 5 only. Each method compares the decimal exactly,
        /// so 4.00M matches 4.0M while 4.1M throws NotImplementedException.
        /// </summary>
        private static class Elm
        {
            /// <summary>
            /// Production addresses serve Release, with one resource per supported version.
            /// </summary>
            public static string GetProdUrl(decimal version)
            {
                if (version == 4.0M)
                {
                    return Resources.UrlProdElm4;
                }
                else if (version == 5.0M)
                {
                    return Resources.UrlProdElm5;
                }

                throw new NotImplementedException();
            }

            /// <summary>
            /// The stable receiver addresses serve the Debug configuration.
            /// </summary>
            public static string GetRefappsStableReceiverUrl(decimal version)
            {
                if (version == 4.0M)
                {
                    return Resources.UrlRaStableReceiverElm4;
                }
                else if (version == 5.0M)
                {
                    return Resources.UrlRaStableReceiverElm5;
                }

                throw new NotImplementedException();
            }

            /// <summary>
            /// The stable distributor addresses serve the Stable configuration.
            /// </summary>
            public static string GetRefappsStableDistributorUrl(decimal version)
            {
                if (version == 4.0M)
                {
                    return Resources.UrlRaStableDistributorElm4;
                }
                else if (version == 5.0M)
                {
                    return Resources.UrlRaStableDistributorElm5;
                }

                throw new NotImplementedException();
            }

            /// <summary>
            /// The showcase has its own pair of resources for the same two versions.
            /// </summary>
            public static string GetShowcaseUrl(decimal version)
            {
                if (version == 4.0M)
                {
                    return Resources.UrlShowcaseElm4;
                }
                else if (version == 5.0M)
                {
                    return Resources.UrlShowcaseElm5;
                }

                throw new NotImplementedException();
            }

            /// <summary>
            /// The next receiver addresses serve DebugNext.
            /// </summary>
            public static string GetRefappsNextReceiverUrl(decimal version)
            {
                if (version == 4.0M)
                {
                    return Resources.UrlRaNextReceiverElm4;
                }
                else if (version == 5.0M)
                {
                    return Resources.UrlRaNextReceiverElm5;
                }

                throw new NotImplementedException();
            }

            /// <summary>
            /// The next distributor addresses serve both Next and ElmMock, so a change here affects
            /// both configurations.
            /// </summary>
            public static string GetRefappsNextDistributorUrl(decimal version)
            {
                if (version == 4.0M)
                {
                    return Resources.UrlRaNextDistributorElm4;
                }
                else if (version == 5.0M)
                {
                    return Resources.UrlRaNextDistributorElm5;
                }

                throw new NotImplementedException();
            }

            /// <summary>
            /// The quality tool addresses, stable here and next below, follow the same two-version
            /// rule.
            /// </summary>
            public static string GetQualityToolStableUrl(decimal version)
            {
                if (version == 4.0M)
                {
                    return Resources.UrlQToolStableElm4;
                }
                else if (version == 5.0M)
                {
                    return Resources.UrlQToolStableElm5;
                }

                throw new NotImplementedException();
            }

            public static string GetQualityToolNextUrl(decimal version)
            {
                if (version == 4.0M)
                {
                    return Resources.UrlQToolNextElm4;
                }
                else if (version == 5.0M)
                {
                    return Resources.UrlQToolNextElm5;
                }

                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Kle knows only version 1.0, so 4.0M, which Elm accepts, throws here.
        /// </summary>
        private static class Kle
        {
            /// <summary>
            /// KleRelease with version 1.0M resolves to Resources.UrlProdKle1.
            /// </summary>
            public static string GetProdUrl(decimal version)
            {
                if (version == 1.0M)
                {
                    return Resources.UrlProdKle1;
                }

                throw new NotImplementedException();
            }

            public static string GetRefappsStableReceiverUrl(decimal version)
            {
                if (version == 1.0M)
                {
                    return Resources.UrlRaStableReceiverKle1;
                }

                throw new NotImplementedException();
            }

            public static string GetRefappsStableDistributorUrl(decimal version)
            {
                if (version == 1.0M)
                {
                    return Resources.UrlRaStableDistributorKle1;
                }

                throw new NotImplementedException();
            }

            public static string GetRefappsNextReceiverUrl(decimal version)
            {
                if (version == 1.0M)
                {
                    return Resources.UrlRaNextReceiverKle1;
                }

                throw new NotImplementedException();
            }

            /// <summary>
            /// KleNext reads the next distributor resource; any other version throws.
            /// </summary>
            public static string GetRefappsNextDistributorUrl(decimal version)
            {
                if (version == 1.0M)
                {
                    return Resources.UrlRaNextDistributorKle1;
                }

                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Like Kle, Sua knows only version 1.0, with one resource per environment.
        /// </summary>
        private static class Sua
        {
            public static string GetProdUrl(decimal version)
            {
                if (version == 1.0M)
                {
                    return Resources.UrlProdSua1;
                }

                throw new NotImplementedException();
            }

            public static string GetRefappsStableReceiverUrl(decimal version)
            {
                if (version == 1.0M)
                {
                    return Resources.UrlRaStableReceiverSua1;
                }

                throw new NotImplementedException();
            }

            public static string GetRefappsStableDistributorUrl(decimal version)
            {
                if (version == 1.0M)
                {
                    return Resources.UrlRaStableDistributorSua1;
                }

                throw new NotImplementedException();
            }

            public static string GetRefappsNextReceiverUrl(decimal version)
            {
                if (version == 1.0M)
                {
                    return Resources.UrlRaNextReceiverSua1;
                }

                throw new NotImplementedException();
            }

            /// <summary>
            /// SuaNext with version 1.0M resolves to Resources.UrlRaNextDistributorSua1.
            /// </summary>
            public static string GetRefappsNextDistributorUrl(decimal version)
            {
                if (version == 1.0M)
                {
                    return Resources.UrlRaNextDistributorSua1;
                }

                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The SuaRenew resources are the Sua names with a Renew suffix, and again only version 1.0
        /// is known.
        /// </summary>
        private static class SuaRenew
        {
            public static string GetProdUrl(decimal version)
            {
                if (version == 1.0M)
                {
                    return Resources.UrlProdSua1Renew;
                }

                throw new NotImplementedException();
            }

            public static string GetRefappsStableReceiverUrl(decimal version)
            {
                if (version == 1.0M)
                {
                    return Resources.UrlRaStableReceiverSua1Renew;
                }

                throw new NotImplementedException();
            }

            /// <summary>
            /// SuaRenewStable reads the stable distributor resource.
            /// </summary>
            public static string GetRefappsStableDistributorUrl(decimal version)
            {
                if (version == 1.0M)
                {
                    return Resources.UrlRaStableDistributorSua1Renew;
                }

                throw new NotImplementedException();
            }

            public static string GetRefappsNextReceiverUrl(decimal version)
            {
                if (version == 1.0M)
                {
                    return Resources.UrlRaNextReceiverSua1Renew;
                }

                throw new NotImplementedException();
            }

            /// <summary>
            /// The last SuaRenew lookup: version 1.0 reads the next distributor resource, and any
            /// other version, such as 2.0M, throws NotImplementedException.
            /// </summary>
            public static string GetRefappsNextDistributorUrl(decimal version)
            {
                if (version == 1.0M)
                {
                    return Resources.UrlRaNextDistributorSua1Renew;
                }

                throw new NotImplementedException();
            }
        }
    }
}
