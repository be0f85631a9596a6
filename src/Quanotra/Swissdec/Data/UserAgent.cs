/*
 * Builds and reads a user agent element with producer, name, version, certificate and salary
 * standard version. The two Create methods are the only way to fill it in, because every setter is
 * private.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class UserAgent : SwissdecData, IUserAgent
    {
        /// <summary>
        /// Creates an empty UserAgent element named for the given version.
        /// </summary>
        public static UserAgent Create(ElmVersion version)
            => new UserAgent(new XElement(SdcTag.UserAgent.XName(version)));
        public static UserAgent Create(ElmVersion version, string producer, string name, string agentVersion, string certificate, string elmSalaryStandardVersion)
        {
            // The values are written one by one through the setters, after the empty element has
            // been created.
            var e = Create(version);
            e.Producer = producer;
            e.Name = name;
            e.AgentVersion = agentVersion;
            e.Certificate = certificate;
            e.ElmSalaryStandardVersion = elmSalaryStandardVersion;
            return e;
        }

        public UserAgent(XElement element) : base(element) { }
        public UserAgent(XElement element, ElmVersion version) : base(element, version) { }

        public string Producer // := sdc10eand2:Producer
        {
            get { return Element<string>(SdcTag.Producer); }
            private set { SetValue(SdcTag.Producer, value); }
        }

        public string Name // := sdc10eand2:Name
        {
            get { return Element<string>(SdcTag.Name); }
            private set { SetValue(SdcTag.Name, value); }
        }

        public string AgentVersion // := sdc10eand2:AgentVersion
        {
            // Stored under the Version tag; the property is named AgentVersion so that it does not
            // clash with the inherited Version.
            get { return Element<string>(SdcTag.Version); }
            private set { SetValue(SdcTag.Version, value); }
        }

        public string Certificate // := sdc10eand2:Certificate
        {
            get { return Element<string>(SdcTag.Certificate); }
            private set { SetValue(SdcTag.Certificate, value); }
        }

        public string ElmSalaryStandardVersion // := sdc10eand2:ElmSalaryStandardVersion
        {
            get { return Element<string>(SdcTag.ElmSalaryStandardVersion); }
            private set { SetValue(SdcTag.ElmSalaryStandardVersion, value); }
        }

        string IUserAgent.Version => AgentVersion;
        /// <summary>
        /// Reads the same element as ElmSalaryStandardVersion, converted to a decimal instead of a
        /// string.
        /// </summary>
        decimal IUserAgent.StandardVersion => Element<decimal>(SdcTag.ElmSalaryStandardVersion);

        /// <summary>
        /// Yields the five child tags from Producer to ElmSalaryStandardVersion.
        /// </summary>
        protected override IEnumerable<SdcTag> OrderedSdcTags
        {
            get
            {
                yield return SdcTag.Producer;
                yield return SdcTag.Name;
                yield return SdcTag.Version;
                yield return SdcTag.Certificate;
                yield return SdcTag.ElmSalaryStandardVersion;
            }
        }

        protected override IEnumerable<SdcTag> AllowedSdcRootTags
        {
            get { yield return SdcTag.UserAgent; }
        }
    }
}
