/*
 * Builds and caches X509 certificates, one per configuration id and certificate kind. Get looks in
 * a nested concurrent dictionary and, on a miss, builds the certificate through GetCertificate.
 * The test and per-version production helpers turn resource bytes into Certificate objects; those
 * bytes are loaded once into static fields. Client certificates are opened with a password and key
 * storage flags, while server certificates are built from their bytes alone. The key storage flags
 * come from the SD_CERT_FLAGS environment variable or from a platform default.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using Quanotra.Swissdec;
using Alririo.Resources;
using Alririo.Security;

namespace Quanotra.Swissdec.Security
{
    /// <summary>
    /// The <see cref="Certificate"/> class.
    /// </summary>
    public partial class Certificate : X509Certificate2
    {
        /// <summary>
        /// Builds a configuration id with a null version, which stands for the configuration's
        /// current version; that id is the cache key.
        /// </summary>
        public static Certificate Get(Configuration configuration, CertificateKind kind)
        {
            return Get(new ConfigurationId(configuration, default(decimal?)), kind);
        }

        public static Certificate Get(ConfigurationId configurationId, CertificateKind kind)
        {
            // The outer dictionary holds one inner dictionary per configuration id. GetOrAdd keeps
            // a single inner dictionary even when two threads race to create it, so both threads
            // add to the same one.
            var kinds = Certificate.certificates.GetOrAdd(configurationId, id => new ConcurrentDictionary<CertificateKind, Certificate>());
            // On a miss the factory builds the certificate. Under contention the factory can run
            // more than once, but only one result is stored and returned to every caller, so later
            // calls for this id and kind get the same instance. A build that throws stores
            // nothing, so the next call tries again.
            var certificate = kinds.GetOrAdd(kind, k => Certificate.GetCertificate(configurationId, k));

            return certificate;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Certificate"/> class.
        /// </summary>
        /// <param name="rawData">The raw data.</param>
        public Certificate(byte[] rawData) : base(rawData)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Certificate"/> class.
        /// </summary>
        /// <param name="rawData">The raw data.</param>
        /// <param name="password">The password.</param>
        public Certificate(byte[] rawData, string password)
            : base(rawData, password, Certificate.GetDefaultX509KeyStorageFlags())
        {
        }

        /// <summary>
        /// The client kind gets the .p12 bytes, opened with the decoded password and the configured
        /// key storage flags. The server kind gets the certificate bytes without a password. Any
        /// other kind throws InvalidOperationException.
        /// </summary>
        private static Certificate GetTestCertificate(CertificateKind kind)
        {
            switch (kind)
            {
                case CertificateKind.Client:
                    // The password is kept as bytes and turned back into a string here on each
                    // build.
                    return new Certificate(Certificate.TestClient, System.Text.Encoding.ASCII.GetString(Certificate.TestPass));

                case CertificateKind.Server:
                    return new Certificate(Certificate.TestServer);

                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Picks the helper by exact decimal value, so 3.0M, 4.0M and 5.0M are accepted, and so are
        /// forms such as 4.00M. For 4.5M or 6.0M it throws a SignatureException with reason
        /// ConfigurationInvalid and names the version in its message.
        /// </summary>
        private static Certificate GetProductionCertificate(decimal version, CertificateKind kind)
        {
            if (version == 3.0M)
            {
                return Certificate.GetProductionCertificateV3(kind);
            }
            else if (version == 4.0M)
            {
                return Certificate.GetProductionCertificateV4(kind);
            }
            else if (version == 5.0M)
            {
                return Certificate.GetProductionCertificateV5(kind);
            }
            else
            {
                var reason = SignatureException.Reasons.ConfigurationInvalid;
                var message = $"Transmitter not certified for version {version}";

                throw new SignatureException(reason, message);
            }
        }

        /// <summary>
        /// Has the same shape as the test helper but reads the version 3 production fields and
        /// password.
        /// </summary>
        private static Certificate GetProductionCertificateV3(CertificateKind kind)
        {
            switch (kind)
            {
                case CertificateKind.Client:
                    return new Certificate(Certificate.V3ProductionClient, System.Text.Encoding.ASCII.GetString(Certificate.V3ProdPass));

                case CertificateKind.Server:
                    return new Certificate(Certificate.V3ProductionServer);

                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Has the same switch again, reading the fields named for version 4.
        /// </summary>
        private static Certificate GetProductionCertificateV4(CertificateKind kind)
        {
            switch (kind)
            {
                case CertificateKind.Client:
                    return new Certificate(Certificate.V4ProductionClient, System.Text.Encoding.ASCII.GetString(Certificate.V4ProdPass));

                case CertificateKind.Server:
                    return new Certificate(Certificate.V4ProductionServer);

                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Has the same switch again, reading the fields named for version 5.
        /// </summary>
        private static Certificate GetProductionCertificateV5(CertificateKind kind)
        {
            switch (kind)
            {
                case CertificateKind.Client:
                    return new Certificate(Certificate.V5ProductionClient, System.Text.Encoding.ASCII.GetString(Certificate.V5ProdPass));

                case CertificateKind.Server:
                    return new Certificate(Certificate.V5ProductionServer);

                default:
                    throw new InvalidOperationException();
            }
        }
        /// <summary>
        /// The name is appended to the embedded-resource prefix, so it must match the resource's
        /// file name exactly, extension included. An absent resource gives null: the production
        /// certificates are not embedded in every build, and GetCertificate refuses their
        /// configurations then.
        /// </summary>
        private static byte[] LoadCertificate(string name)
        {
            // Only FileNotFoundException is turned into null; any other failure from the loader
            // still propagates. Because the callers are static field initializers, such a failure
            // surfaces as a type initialization error when the class is first used.
            try
            {
                return ResourceLoader.LoadBinary(Assembly.GetExecutingAssembly(), $"Quanotra.Swissdec.Resources.Certificates.{name}");
            }
            catch (System.IO.FileNotFoundException)
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the x509 key storage flags which have been set or Default if the
        /// environment variable is not set.
        /// </summary>
        /// <returns>X509KeyStorageFlags</returns>
        private static X509KeyStorageFlags GetDefaultX509KeyStorageFlags()
        {
            // This allows to change the value of the flags without recompiling something.
            // macOS currently requires Exportable to be set in order to work.

            const string keyName = "SD_CERT_FLAGS";

            // An unset variable and one holding only whitespace both lead to the platform default.
            var value = Environment.GetEnvironmentVariable(keyName);

            if (string.IsNullOrWhiteSpace(value))
            {
                // On macOS the default is Exportable alone; on other platforms it is a persisted
                // key set in the user store.
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
                {
                    return X509KeyStorageFlags.Exportable;
                }

                return X509KeyStorageFlags.PersistKeySet | X509KeyStorageFlags.UserKeySet;
            }

            // A set value is a list of X509Ksf member names split on any of the five separators.
            // Each piece is trimmed and parsed, and the parsed flags are OR-ed together. For
            // example "U|P" gives UserKeySet | PersistKeySet, and "X" gives Exportable. The cast
            // back is exact because each X509Ksf member carries the value of its matching
            // X509KeyStorageFlags member.
            return (X509KeyStorageFlags)value
                .Split(new[] { ',', ';', ':', '.', '|' })
                .Select((string flag) =>
                {
                    X509Ksf ksf;

                    // Parsing is case-sensitive, so "u" fails. An unknown or empty piece throws
                    // ArgumentException, such as the empty piece left by the trailing separator in
                    // "U,". A plain number parses too, because Enum.TryParse accepts numeric
                    // strings.
                    if (!Enum.TryParse(flag.Trim(), out ksf))
                    {
                        throw new ArgumentException("Unknown X509 key storage flag: " + flag);
                    }

                    return ksf;
                })
                .Aggregate((X509Ksf ksf1, X509Ksf ksf2) => ksf1 | ksf2)
            ;
        }

        /// <summary>
        /// These static fields load once, when the class is first used; a missing resource leaves
        /// its field null.
        /// </summary>
        private static readonly byte[] TestClient = Certificate.LoadCertificate("TestClient.p12");
        private static readonly byte[] TestServer = Certificate.LoadCertificate("TestServer.crt");

        /// <summary>
        /// Each version has a client resource, a password-protected .p12 file, and a server
        /// resource, a .crt file opened without a password.
        /// </summary>
        private static readonly byte[] V3ProductionClient = Certificate.LoadCertificate("V3ProductionClient.p12");
        private static readonly byte[] V3ProductionServer = Certificate.LoadCertificate("V3ProductionServer.crt");

        private static readonly byte[] V4ProductionClient = Certificate.LoadCertificate("V4ProductionClient.p12");
        private static readonly byte[] V4ProductionServer = Certificate.LoadCertificate("V4ProductionServer.crt");

        private static readonly byte[] V5ProductionClient = Certificate.LoadCertificate("V4ProductionClient.p12");
        private static readonly byte[] V5ProductionServer = Certificate.LoadCertificate("V4ProductionServer.crt");

        /// <summary>
        /// Passwords are stored as ASCII bytes and decoded with the same encoding in each builder,
        /// so a password round-trips only if it uses ASCII characters.
        /// </summary>
        private static readonly byte[] TestPass = System.Text.Encoding.ASCII.GetBytes("<TEST_CERTIFICATE_PASSWORD>");
        private static readonly byte[] V3ProdPass = System.Text.Encoding.ASCII.GetBytes("<V3_PRODUCTION_CERTIFICATE_PASSWORD>");
        private static readonly byte[] V4ProdPass = System.Text.Encoding.ASCII.GetBytes("<V4_PRODUCTION_CERTIFICATE_PASSWORD>");
        private static readonly byte[] V5ProdPass = System.Text.Encoding.ASCII.GetBytes("<V4_PRODUCTION_CERTIFICATE_PASSWORD>");

        /// <summary>
        /// This two-level cache is keyed by configuration id and then by kind. It is shared by all
        /// threads and filled lazily by Get.
        /// </summary>
        private static readonly ConcurrentDictionary<ConfigurationId, ConcurrentDictionary<CertificateKind, Certificate>> certificates = new ConcurrentDictionary<ConfigurationId, ConcurrentDictionary<CertificateKind, Certificate>>();

        // https://msdn.microsoft.com/en-us/library/system.security.cryptography.x509certificates.x509keystorageflags(v=vs.110).aspx
        private enum X509Ksf
        {
            /// <summary>
            /// The member names are the short tokens accepted in SD_CERT_FLAGS. O is the default
            /// key set, whose value is zero, so listing it with other flags changes nothing.
            /// </summary>
            O = (int)X509KeyStorageFlags.DefaultKeySet,
            U = (int)X509KeyStorageFlags.UserKeySet,
            M = (int)X509KeyStorageFlags.MachineKeySet,
            X = (int)X509KeyStorageFlags.Exportable,
            UP = (int)X509KeyStorageFlags.UserProtected,
            P = (int)X509KeyStorageFlags.PersistKeySet
        }
    }
}
