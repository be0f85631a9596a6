using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    /// <summary>
    /// Identifies the sending software. Setters are private, so values are fixed once the factory
    /// has built the agent.
    /// </summary>
    public class UserAgent : SwissdecData, IUserAgent
    {
        public static UserAgent Create(ElmVersion version)
            => new UserAgent(new XElement(SdcTag.TagSdc10Agent.XName(version)));
        /// <summary>
        /// Each property is assigned in turn; the ordered tag list keeps the children in schema
        /// order whatever the assignment order.
        /// </summary>
        public static UserAgent Create(ElmVersion version, string producer, string name, string agentVersion, string certificate, string elmSalaryStandardVersion)
        {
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
            get { return Element<string>(SdcTag.TagSdc10AgentProducer); }
            private set { SetValue(SdcTag.TagSdc10AgentProducer, value); }
        }

        public string Name // := sdc10eand2:Name
        {
            get { return Element<string>(SdcTag.TagSdc10AgentName); }
            private set { SetValue(SdcTag.TagSdc10AgentName, value); }
        }

        public string AgentVersion // := sdc10eand2:AgentVersion
        {
            get { return Element<string>(SdcTag.TagSdc10AgentVersion); }
            private set { SetValue(SdcTag.TagSdc10AgentVersion, value); }
        }

        public string Certificate // := sdc10eand2:Certificate
        {
            get { return Element<string>(SdcTag.TagSdc10AgentCertificate); }
            private set { SetValue(SdcTag.TagSdc10AgentCertificate, value); }
        }

        public string ElmSalaryStandardVersion // := sdc10eand2:ElmSalaryStandardVersion
        {
            get { return Element<string>(SdcTag.TagSdc10AgentElmSalaryStandardVersion); }
            private set { SetValue(SdcTag.TagSdc10AgentElmSalaryStandardVersion, value); }
        }

        /// <summary>
        /// The interface reads the salary standard version as a decimal from the same element the
        /// string property exposes, so its text must parse as a number.
        /// </summary>
        string IUserAgent.Version => AgentVersion;
        decimal IUserAgent.StandardVersion => Element<decimal>(SdcTag.TagSdc10AgentElmSalaryStandardVersion);

        /// <summary>
        /// Producer, Name, AgentVersion, Certificate and ElmSalaryStandardVersion must appear in
        /// this order for the XML to validate.
        /// </summary>
        protected override IEnumerable<SdcTag> OrderedSdcTags
        {
            get
            {
                yield return SdcTag.TagSdc10AgentProducer;
                yield return SdcTag.TagSdc10AgentName;
                yield return SdcTag.TagSdc10AgentVersion;
                yield return SdcTag.TagSdc10AgentCertificate;
                yield return SdcTag.TagSdc10AgentElmSalaryStandardVersion;
            }
        }

        protected override IEnumerable<SdcTag> AllowedSdcRootTags
        {
            get { yield return SdcTag.TagSdc10Agent; }
        }
    }
}
