/*
 * One notification whose quality level, note code and note text are read from the sd tags; the
 * accepted root is Notification.
 */
using System;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class SdNotification : Notification
    {
        public SdNotification(XElement element) : base(element) { }
        public SdNotification(XElement element, ElmVersion version) : base(element, version) { }

        public override QualityLevel QualityLevel
        {
            get
            {
                // Parsed case-sensitively; Enum.Parse throws when the text is null or names no
                // member.
                var s = Element<string>(SdTag.QualityLevel);
                return (QualityLevel)Enum.Parse(typeof(QualityLevel), s);
            }
        }

        /// <summary>
        /// Read as a decimal from the text of the code element.
        /// </summary>
        public override decimal DescriptionCode // := sd:noteCode
            => Element<decimal>(SdTag.DescriptionCode);

        public override string Description // := sd:noteText
            => Element<string>(SdTag.Description);

        protected override System.Collections.Generic.IEnumerable<SdTag> AllowedSdRootTags
        {
            get { yield return SdTag.Notification; }
        }
    }
}
