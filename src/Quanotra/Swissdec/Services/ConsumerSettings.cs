/*
 * Holds the process-wide consumer identity as a settings object that wraps a ConsumerInfo.
 * Instance returns the registered object once Register has stored one, and otherwise a shared
 * default built from ConsumerInfo.Default. Register publishes the replacement with
 * Interlocked.Exchange, and readers fetch it with an interlocked read. The instance members only
 * forward to the wrapped ConsumerInfo.
 */
using System.Threading;

using Quanotra.Swissdec;

namespace Quanotra.Swissdec.Services
{
    public class ConsumerSettings : IConsumerSettings
    {
        /// <summary>
        /// Evaluated on every get, so a later Register changes what callers see from then on. Until
        /// the first Register, every caller gets the same default object.
        /// </summary>
        public static ConsumerSettings Instance
        {
            get
            {
                var registered =
                    ConsumerSettings.GetRegisteredSettings ();
                if (registered != null)
                {
                    return registered;
                }
                else
                {
                    return ConsumerSettings.DefaultSettings;
                }
            }
        }
        /// <summary>
        /// The swap is skipped when the given info equals the one in effect, as judged by
        /// ConsumerInfo's != operator. Re-registering the same info therefore keeps the existing
        /// object.
        /// </summary>
        public static void Register(ConsumerInfo consumerInfo)
        {
            var settings = ConsumerSettings.Instance;
            if (consumerInfo != settings.consumerInfo)
            {
                Interlocked.Exchange (ref ConsumerSettings.RegisteredInstance, new ConsumerSettings (consumerInfo));
            }
        }

        public ConsumerInfo ConsumerInfo
        {
            get
            {
                return this.consumerInfo;
            }
        }
        public ConsumerKind ConsumerKind
        {
            get
            {
                return this.consumerInfo.ConsumerKind;
            }
        }
        public IUserAgent GetUserAgent(Configuration configuration)
        {
            return this.consumerInfo.GetUserAgent (configuration);
        }
        public string GetMonitoringId(Configuration configuration)
        {
            return ConsumerInfo.GetMonitoringId (configuration);
        }
        public string NextRequestId()
        {
            return ConsumerInfo.NextRequestId ();
        }

        internal ConsumerSettings(ConsumerInfo consumerInfo)
        {
            this.consumerInfo = consumerInfo;
        }
        private static ConsumerSettings GetRegisteredSettings()
        {
            // Comparing with null and swapping in null changes nothing, so the call acts only as
            // an atomic read of the field.
            return Interlocked.CompareExchange<ConsumerSettings>(ref ConsumerSettings.RegisteredInstance, null, null);
        }

        private readonly ConsumerInfo consumerInfo;

        private static readonly ConsumerSettings DefaultSettings = new ConsumerSettings (ConsumerInfo.Default);
        private static ConsumerSettings RegisteredInstance = null;
    }
}
