using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;
using System;
using System.Reactive.Concurrency;

namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// Identifies an ELM cabinet; defaults to the Elm4Debug case settings when none are given.
    /// </summary>
    public class ElmCabinetId : CabinetId
    {
        /// <summary>
		/// Initializes a new instance of the <see cref="ElmCabinetId"/> class.
		/// </summary>
		/// <param name="storeLocation">The store location.</param>
        public ElmCabinetId(IStoreNodeLocation storeLocation)
            : this(Guid.NewGuid().ToString("N"), storeLocation)
        {
        }

        /// <summary>
		/// Initializes a new instance of the <see cref="ElmCabinetId"/> class.
		/// </summary>
		/// <param name="storeLocation">The store location.</param>
		/// <param name="caseSettings">The default case settings.</param>
        public ElmCabinetId(IStoreNodeLocation storeLocation, CaseSettings caseSettings)
            : this(Guid.NewGuid().ToString("N"), storeLocation, defaultCaseSettings: caseSettings)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ElmCabinetId"/> class.
        /// </summary>
        /// <param name="referenceId">The consumer reference ID.</param>
        /// <param name="storeLocation">The store node location.</param>
        /// <param name="completionKind">The completion kind.</param>
        /// <param name="resultIntegrationServiceKind">The result integration service kind.</param>
        /// <param name="consumerKind">The consumer kind.</param>
        /// <param name="consumerUri">The consumer URI.</param>
        /// <param name="defaultCaseSettings">The default case settings.</param>
        /// <param name="instantiateCantonsOfTaxation">If <c>true</c>, instantiate a canton of taxation per case.</param>
        public ElmCabinetId(
            string referenceId,
            IStoreNodeLocation storeLocation,
            CompletionKind completionKind = CompletionKind.None,
            ResultIntegrationServiceKind resultIntegrationServiceKind = ResultIntegrationServiceKind.None,
            ConsumerKind consumerKind = ConsumerKind.Elm,
            Uri consumerUri = null,
            CaseSettings defaultCaseSettings = null,
            bool instantiateCantonsOfTaxation = true)
            : base(
                  referenceId,
                  storeLocation,
                  consumerKind,
                  consumerUri,
                  defaultCaseSettings ?? CaseSettings.Elm4Debug)
        {
            this.CompletionKind = completionKind;
            this.ResultIntegrationServiceKind = resultIntegrationServiceKind;
            
            // Passed on to the services created in CreateServices.
            this.InstantiateCantonsOfTaxation = instantiateCantonsOfTaxation;
        }

        /// <summary>
        /// Gets a value indicating whether to instantiate a canton of taxation per case.
        /// </summary>
        public bool InstantiateCantonsOfTaxation { get; }

        /// <summary>
        /// Gets the completion kind.
        /// </summary>
        public CompletionKind CompletionKind { get; }
        /// <summary>
        /// Gets the integration service kind.
        /// </summary>
        public ResultIntegrationServiceKind ResultIntegrationServiceKind { get; }
        
        /// <summary>
        /// Creates the services.
        /// </summary>
        /// <param name="repositories">The repositories.</param>
        /// <param name="scheduler">The scheduler.</param>
        /// <returns>The Elm services.</returns>
        public IElmServices CreateServices(ISwissdecServicesRepositories repositories, IScheduler scheduler = null)
        {
            // Creates a new services instance on every call; the caller owns it and must dispose
            // it.
            return new ElmServices(
                repositories,
                this.StoreLocation,
                scheduler,
                this.DefaultCaseSettings,
                this.ConsumerKind,
                this.ConsumerUri,
                this.CompletionKind,
                this.ResultIntegrationServiceKind,
                null,
                this.InstantiateCantonsOfTaxation,
                true);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns><c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.</returns>
        public sealed override bool Equals(object obj)
        {
            // Any object that is not an ElmCabinetId, including a KleCabinetId with the same
            // values, compares as unequal; the typed comparison is done by the base class.
            return this.Equals(obj as ElmCabinetId);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // Hashing is left to the base class, while equality also requires the ELM type.
            return base.GetHashCode();
        }
    }
}
