/*
 * Abstract single notification; each subclass decides which tag set its quality level, code and
 * text are read from.
 */
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public abstract class Notification : SwissdecData, INotification
    {
        public abstract QualityLevel QualityLevel { get; }
        public abstract decimal DescriptionCode { get; }
        public abstract string Description { get; }

        public Notification(XElement element) : base(element) { }
        public Notification(XElement element, ElmVersion version) : base(element, version) { }        
    }
}
