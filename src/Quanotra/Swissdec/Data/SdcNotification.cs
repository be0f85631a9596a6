/*
 * One notification whose quality level, code and text are read from the sdc tags; the accepted
 * root is Notification.
 */
using System;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class SdcNotification : Notification
    {
        public SdcNotification(XElement element) : base(element) { }
        public SdcNotification(XElement element, ElmVersion version) : base(element, version) { }

        public override QualityLevel QualityLevel
        {
            get
            {
                // Parsed case-sensitively; Enum.Parse throws when the text is null or names no
                // member.
                var s = Element<string>(SdcTag.QualityLevel);
                return (QualityLevel)Enum.Parse(typeof(QualityLevel), s);
            }
        }

        public override decimal DescriptionCode
            => Element<decimal>(SdcTag.DescriptionCode);

        public override string Description
            => Element<string>(SdcTag.Description);

        protected override System.Collections.Generic.IEnumerable<SdcTag> AllowedSdcRootTags
        {
            get { yield return SdcTag.Notification; }
        }
    }
}
