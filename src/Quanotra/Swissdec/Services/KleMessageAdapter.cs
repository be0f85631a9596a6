using Quanotra.Swissdec.Consumer;

namespace Quanotra.Swissdec.Services
{
    /// <summary>
    /// Converts the KLE cabinet's bus messages to the consumer channel's wire message and back,
    /// with the KLE JSON domain (the counterpart of ElmMessageAdapter).
    /// </summary>
    public class KleMessageAdapter : ConsumerMessageAdapter
    {
        public static readonly KleMessageAdapter Default = new KleMessageAdapter ();

        private KleMessageAdapter()
            : base (KleDomainSettings.Default)
        {
        }
    }
}
