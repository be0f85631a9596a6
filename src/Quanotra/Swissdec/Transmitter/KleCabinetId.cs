using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;
using Quanotra.Swissdec.Services;

namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// Identifies a KLE cabinet; defaults to the Kle1DebugNext case settings when none are given.
    /// </summary>
    public class KleCabinetId : CabinetId
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KleCabinetId"/> class.
        /// </summary>
        /// <param name="referenceId">The consumer reference ID.</param>
        /// <param name="storeLocation">The store node location.</param>
        /// <param name="consumerKind">The consumer kind.</param>
		/// <param name="consumerUri">The consumer URI.</param>
		/// <param name="defaultCaseSettings">The default case settings.</param>
        public KleCabinetId(
            string referenceId,
            IStoreNodeLocation storeLocation,
            ConsumerKind consumerKind = ConsumerKind.Kle,
            System.Uri consumerUri = null,
            CaseSettings defaultCaseSettings = null)
            : base(referenceId, storeLocation, consumerKind, consumerUri, defaultCaseSettings ?? CaseSettings.Kle1DebugNext)
        {
        }

        /// <summary>
        /// Creates the services.
        /// </summary>
        /// <param name="repositories">The repositories.</param>
        /// <param name="scheduler">The scheduler.</param>
        /// <returns>The KLE services.</returns>
        public IKleServices CreateServices(ISwissdecServicesRepositories repositories, System.Reactive.Concurrency.IScheduler scheduler = null)
        {
            // Creates a new services instance on every call; the reference ID is passed along,
            // unlike for ELM services.
            return new KleServices(
                this.ReferenceId,
                repositories,
                this.StoreLocation,
                scheduler,
                this.DefaultCaseSettings,
                this.ConsumerKind,
                this.ConsumerUri);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns><c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.</returns>
        public sealed override bool Equals(object obj)
        {
            // Objects of any other type, including an ElmCabinetId, are never equal.
            return this.Equals(obj as KleCabinetId);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // Hashing is left to the base class, while equality also requires the KLE type.
            return base.GetHashCode();
        }
    }
}
