/*
 * Abstract enumerable of notifications built over an element; each subclass provides its own
 * enumeration. The base accepts Comment, Warning or Info in the sd tags, or Error, Warning or Info
 * in the sdc tags, as root. The static Empty instance is a shared value that is never null and
 * never yields anything, for callers that need a sequence even when no element exists.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public abstract class Notifications : SwissdecData, INotifications
    {
        #region EMPTY STATIC
        /// <summary>
        /// Represents notifications that do not contain anything, but should be non null.
        /// </summary>
        public static readonly INotifications Empty = new EmptyNotifications();
        /// <summary>
        /// Represents empty notifications.
        /// </summary>
        private class EmptyNotifications : EmptyData, INotifications
        {
            /// <summary>
            /// Always iterates an empty enumerator.
            /// </summary>
            /// <returns></returns>
            public IEnumerator<INotification> GetEnumerator() { return Enumerable.Empty<INotification>().GetEnumerator(); }

            // ReSharper disable once RedundantOverriddenMember
            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        }
        #endregion

        public Notifications(XElement element) : base(element) { }
        public Notifications(XElement element, ElmVersion version) : base(element, version) { }
        
        /// <summary>
        /// Each subclass wraps its own notification children here; the non-generic enumerator below
        /// forwards to this one.
        /// </summary>
        public abstract IEnumerator<INotification> GetEnumerator();

        // ReSharper disable once RedundantOverriddenMember
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        /// <summary>
        /// SdcNotifications overrides this list so that only Comment remains.
        /// </summary>
        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get
            {
                yield return SdTag.Comment;
                yield return SdTag.Warning;
                yield return SdTag.Info;
            }
        }

        protected override IEnumerable<SdcTag> AllowedSdcRootTags
        {
            get
            {
                yield return SdcTag.Error;
                yield return SdcTag.Warning;
                yield return SdcTag.Info;
            }
        }
    }
}
