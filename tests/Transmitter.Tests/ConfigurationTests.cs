/*
 * Checks three lookups keyed by configuration: the parsing of open and create options into case
 * settings, the service URL PivServiceAddressRepository gives for a configuration and version, and
 * the test certificates from Certificate. OpenConfiguration wraps the given options into an open
 * command for a cabinet named cab and reads back the default configuration. Names with no
 * configuration, versions with no address and production certificates must throw.
 */
using System;
using Alririo.Security;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Security;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Transmitter;
using Xunit;

namespace Transmitter.Tests
{
    /// <summary>
    /// From a configuration name on the command line to the configuration, its service address and
    /// its certificates.
    /// </summary>
    public class ConfigurationTests
    {
        [Fact]
        public void CommandLineNamesReachTheConfigurationOfTheSameMeaning()
        {
            // Without a --piv option, open uses Debug, the same configuration as RefappsStable.
            Assert.Equal(Configuration.Debug, OpenConfiguration());
            Assert.Equal(Configuration.Debug, OpenConfiguration("--piv=RefappsStable"));
            Assert.Equal(Configuration.Release, OpenConfiguration("--piv=prod"));
            Assert.Equal(Configuration.Stable, OpenConfiguration("--piv=DistributorStable"));
            // Names are matched regardless of case, as distributornext shows.
            Assert.Equal(Configuration.Next, OpenConfiguration("--piv=distributornext"));
            Assert.Equal(Configuration.ShowCase, OpenConfiguration("--piv=demo"));
            Assert.Equal(Configuration.ElmMock, OpenConfiguration("--piv=mock"));

            var create = (CabinetCreateCaseOptions)CommandOptions.CreateCommandLineOptions(new[] { "create", "--cfg=eivplain", "d.xml" });
            // create takes the configuration from --cfg, where open takes it from --piv.
            Assert.Equal(Configuration.EivPlain, create.CaseSettings.Configuration);

            // Names without a configuration of their own are refused.
            Assert.Throws<ArgumentOutOfRangeException>(() => OpenConfiguration("--piv=DebugPatch"));
            Assert.Throws<ArgumentOutOfRangeException>(() => OpenConfiguration("--piv=ReleaseTest"));
        }

        [Fact]
        public void ServiceAddressFollowsConfigurationAndVersion()
        {
            var debug = PivServiceAddressRepository.GetUrl(Configuration.Debug, 4.0m);

            Assert.EndsWith("/debug/elm4", debug);
            Assert.True(Uri.IsWellFormedUriString(debug, UriKind.Absolute));
            // The version may be given as a decimal, as an enum or inside a ConfigurationId, and
            // all three give the same URL.
            Assert.Equal(debug, PivServiceAddressRepository.GetUrl(Configuration.Debug, SwissdecVersion.V4));
            Assert.Equal(debug, PivServiceAddressRepository.GetUrl(new ConfigurationId(Configuration.Debug, ElmVersion.V4)));
            Assert.EndsWith("/release/elm4", PivServiceAddressRepository.GetUrl(Configuration.Release, 4m));
            Assert.EndsWith("/debug/elm5", PivServiceAddressRepository.GetUrl(Configuration.Debug, 5.0m));
            Assert.EndsWith("/stable/elm4", PivServiceAddressRepository.GetUrl(Configuration.Stable, 4.0m));
            Assert.EndsWith("/debug/kle1", PivServiceAddressRepository.GetUrl(Configuration.KleDebug, 1.0m));
            // ElmMock uses the same address as Next.
            Assert.Equal(PivServiceAddressRepository.GetUrl(Configuration.Next, 4.0m), PivServiceAddressRepository.GetUrl(Configuration.ElmMock, 4.0m));

            // EIV sends to no service; a version the standard does not have has no address.
            Assert.Throws<NotImplementedException>(() => PivServiceAddressRepository.GetUrl(Configuration.Eiv, 4.0m));
            Assert.Throws<NotImplementedException>(() => PivServiceAddressRepository.GetUrl(Configuration.Debug, 3.0m));
            // The KLE configurations have an address for version 1 only, so asking for 4.0 fails.
            Assert.Throws<NotImplementedException>(() => PivServiceAddressRepository.GetUrl(Configuration.KleDebug, 4.0m));
        }

        [Fact]
        public void TestConfigurationsUseTheTestCertificatesAndProductionIsRefused()
        {
            var client = Certificate.Get(Configuration.Debug, CertificateKind.Client);
            var server = Certificate.Get(Configuration.Debug, CertificateKind.Server);

            Assert.True(client.HasPrivateKey);
            // Only the client certificate carries a private key.
            Assert.False(server.HasPrivateKey);
            Assert.NotEqual(client.Thumbprint, server.Thumbprint);
            // The same instance comes back, so Get caches per configuration and kind.
            Assert.Same(client, Certificate.Get(Configuration.Debug, CertificateKind.Client));
            // ShowCase uses the same client certificate as Debug.
            Assert.Equal(client.Thumbprint, Certificate.Get(Configuration.ShowCase, CertificateKind.Client).Thumbprint);

            // No production certificate is built in: production configurations fail as the code says.
            var e = Assert.Throws<SignatureException>(() => Certificate.Get(Configuration.Release, CertificateKind.Client));
            Assert.Equal(SignatureException.Reasons.ConfigurationInvalid, e.Reason);
            // KleRelease fails as well, here through the ConfigurationId overload.
            Assert.Throws<SignatureException>(() => Certificate.Get(new ConfigurationId(Configuration.KleRelease, 1.0m), CertificateKind.Server));
        }

        private static Configuration OpenConfiguration(params string[] options)
        {
            // Two slots more than the options: the verb goes first and the cabinet name last, so
            // --piv=prod gives open, --piv=prod, cab.
            var args = new string[options.Length + 2];
            args[0] = "open";
            options.CopyTo(args, 1);
            args[args.Length - 1] = "cab";

            // The open verb parses to EngineOpenCabinetOptions, whose DefaultCaseSettings hold the
            // configuration.
            return ((EngineOpenCabinetOptions)CommandOptions.CreateCommandLineOptions(args)).DefaultCaseSettings.Configuration;
        }
    }
}
