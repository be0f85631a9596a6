/*
 * Extends SwissdecServices with the services Elm needs, most of them taken from the shared
 * repositories. These are completion in Manual kind, result integration in Auto kind, an error
 * monitor and a store service, plus a polling service that is created locally. EIV services are
 * cached per configuration id and produced on demand by the EIV service repository. Dispose hands
 * every repository-obtained service and each cached EIV service back to its repository before the
 * base class disposes itself, and Items lists the services for enumeration.
 */
using Alririo;
using Alririo.Collections;
using Alririo.Diagnostics;
using Alririo.Linq;
using Alririo.Net;
using Elm.Services;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elm.Services
{
	/// <summary>
	/// Represents Elm services.
	/// </summary>
	public class ElmServices : SwissdecServices, IElmServices
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ElmServices"/> class.
		/// </summary>
		/// <param name="productDescription">The product description.</param>
		/// <param name="instantiateCantonsOfTaxation">If <c>true</c> then include cantons of taxation support.</param>
		/// <param name="storeLocation">Location of the store or <c>null</c> of none is required.</param>
		/// <param name="defaultCaseSetting">Default case settings.</param>
		/// <param name="stowOnDisposal">If <c>true</c> then stow the contents of the opened store when disposed.</param>
		/// <param name="timeService">The time service.</param>
		public ElmServices(ISwissdecServicesRepositories repositories, ProductDescription productDescription, ConsumerInfo defaultConsumerInfo, ITimeService timeService, IStoreNodeLocation storeLocation, ConfigurationFilter configurationFilter = ConfigurationFilter.Production, CaseSettings defaultCaseSetting = null, Boolean instantiateCantonsOfTaxation = true, Boolean stowOnDisposal = false, IProductInfoService productInfoService = null)
			: base(repositories, productDescription, defaultConsumerInfo, timeService, storeLocation, configurationFilter, defaultCaseSetting, instantiateCantonsOfTaxation, stowOnDisposal, productInfoService)
		{
			// The factory runs only for an id not yet in the cache, and each service it produces
			// must later be released back to the same repository.
			this.eivServiceFactory = id => repositories.EivServiceRepository.Get(id);

			// Maps a configuration id to the EIV service built for it, so repeated GetEivService
			// calls with the same id share one service.
			this.eivServices = new WeakReferenceDictionary<ConfigurationId, IEivService>();

			// The shared services come from the repositories, with the default kinds, and Dispose
			// releases them there.
			this.PollingService = new PollingService();
			// Manual kind means sessions added through this service are not started automatically;
			// a caller must invoke NotifySessionStarted.
			this.CompletionService = repositories.CompletionServiceRepository.Get(CompletionKind.Manual);
			this.ResultIntegrationService = repositories.ResultIntegrationServiceRepository.Get(ResultIntegrationServiceKind.Auto);
			this.ErrorMonitor = repositories.ErrorMonitorRepository.Get();
			// The same location, settings and stow flag passed to the base constructor are used
			// here.
			this.StoreService = repositories.StoreServiceRepository.Get(storeLocation, defaultCaseSetting, stowOnDisposal);

			this.InstantiateCantonsOfTaxation = instantiateCantonsOfTaxation;
		}


		#endregion

		#region IElmServices Members

		public Boolean InstantiateCantonsOfTaxation { get; }

		public IPollingService PollingService
		{
			get;
		}

		public IEivService GetEivService(ConfigurationId configurationId)
		{
			// Returns the cached service for the id, or calls eivServiceFactory once and stores
			// the result.
			return this.eivServices.GetOrAdd(configurationId, this.eivServiceFactory);
		}

		public ICompletionService CompletionService
		{
			get;
		}

		public IResultIntegrationService ResultIntegrationService
		{
			get;
		}

		public IErrorMonitor ErrorMonitor
		{
			get;
		}

		public IStoreService StoreService
		{
			get;
		}

		#endregion

		#region ISwissdecServices Members

		/// <summary>
		/// Falls back to ConsumerInfo.Salaires when there is no consumer service or its info is
		/// null.
		/// </summary>
		public ConsumerInfo ConsumerInfo => base.ConsumerService?.ConsumerInfo ?? Quanotra.Swissdec.ConsumerInfo.Salaires;

		#endregion

		#region IDisposable Members

		public override void Dispose()
		{
			// Repository services are released before base.Dispose runs, while the base's
			// Repositories is still read and used.
			var repositories = base.Repositories;

			repositories.CompletionServiceRepository.Release(this.CompletionService);
			repositories.ResultIntegrationServiceRepository.Release(this.ResultIntegrationService);
			repositories.StoreServiceRepository.Release(this.StoreService);
			repositories.ErrorMonitorRepository.Release(this.ErrorMonitor);

			// Each cached EIV service is released, and the cache is then cleared, so GetEivService
			// afterwards would fetch a new one instead of returning a released one.
			this.eivServices.Values.ForEach(eivService => repositories.EivServiceRepository.Release(eivService));
			this.eivServices.Clear();

			base.Dispose();
		}

		#endregion

		#region Protected Properties

		protected override IEnumerable<Object> Items
		{
			get
			{
				// NonNull drops any null entry, and the current EIV services are appended to the
				// base items.
				return base.Items.Concat(new Object[] { PollingService, ResultIntegrationService, ErrorMonitor, StoreService }).Concat(this.eivServices.Values).NonNull();
			}
		}

		#endregion

		#region Private Fields

		readonly Func<ConfigurationId, IEivService> eivServiceFactory;
		readonly WeakReferenceDictionary<ConfigurationId, IEivService> eivServices;

		#endregion
	}
}
