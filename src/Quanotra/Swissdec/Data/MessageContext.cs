/*
 * Shared base for context elements, with the concrete context type as the generic parameter. It
 * reads and writes the user agent, transmission date, request id and test-case flag, and defines
 * equality by request id.
 */
using System;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public abstract class MessageContext<T> : SwissdecData where T : MessageContext<T>
    {
        protected MessageContext(ElmVersion version, SdcTag tag) : base(version, tag) { }
        protected MessageContext(XElement element) : base(element) { }
        protected MessageContext(XElement element, ElmVersion version) : base(element, version) { }

        public UserAgent UserAgent
        {
            get
            {
                var e = Element(SdcTag.UserAgent);
                return e == null ? null : new UserAgent(e, Version);
            }
            set
            {
                SetElement(SdcTag.UserAgent, value);
            }
        }

        public DateTimeOffset TransmissionDate // := sdc10eand2:TransmissionDate
        {
            get { return Element<DateTimeOffset>(SdcTag.TransmissionDate); }
            set { SetValue(SdcTag.TransmissionDate, value); }
        }

        public string RequestId
        {
            get { return Element<string>(SdcTag.RequestId); }
            set { SetValue(SdcTag.RequestId, value); }
        }

        public bool? TestCase
        {
            // Depends only on whether the element is present: true when it is, false when it is
            // not, and never null.
            get { return Element(SdcTag.TestCase) != null; }
            // The value is passed to ToggleElement, which adds or removes the TestCase element.
            internal set { ToggleElement(SdcTag.TestCase, value); }
        }

        public override void AssertValid()
        {
        }

        public override bool Equals(ISwissdecData other)
        {
            // Throws when this context has no RequestId, even before the other object is checked.
            if(string.IsNullOrEmpty(RequestId)) throw new InvalidOperationException("RequestId not initialized");
            // The cast fails across different contexts, so a RequestContext and a ResponseContext
            // never compare equal, even when they share a RequestId.
            var o = other as MessageContext<T>;
            // Compares with the invariant culture and is case-sensitive; for example, "ab" and
            // "AB" are not equal.
            return o == null ? false : string.Compare(RequestId, o.RequestId, System.StringComparison.InvariantCulture) == 0;
        }
    }
}
