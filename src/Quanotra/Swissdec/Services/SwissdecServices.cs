/*
 * Keeps the services a caller needs for one scheduler and one set of default case settings: an
 * optional consumer service and a cache of IPivService2 instances keyed by configuration id. The
 * public constructor borrows both from shared repositories and gives them back on Dispose. All
 * cleanup runs through one composite disposable, to which subclasses can add their own resources
 * through DeferDispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using Alririo.Collections;
using Alririo.Grpc;
using Alririo.Grpc.Client;
using Alririo.Linq;

namespace Quanotra.Swissdec.Services
{
	public static class SwissdecServicesExtensions
	{
		/// <summary>
		/// Builds the id from the chosen configuration, Release by default, and the version of the
		/// default case settings, so only the configuration varies between calls.
		/// </summary>
		public static IPivService2 GetPivService(this ISwissdecServices self, Configuration configuration = Configuration.Release)
		{
			return self.GetPivService(new ConfigurationId(configuration, self.DefaultCaseSettings.Version));
		}
	}
	public abstract class SwissdecServices : ISwissdecServices
	{

		public SwissdecServices(ISwissdecServicesRepositories repositories, IScheduler scheduler, CaseSettings defaultCaseSettings, ConsumerKind consumerKind, Uri consumerServiceUri)
		{
			this.Scheduler = scheduler ?? TaskPoolScheduler.Default;
			this.DefaultCaseSettings = defaultCaseSettings;
			// PIV services come from the shared repository without a ConsumerInfo, so the
			// repository creates them with that argument left null.
			this.pivServiceFactory = id => repositories.PivService2Repository.Get(id);
			// Releases every cached PIV service to the repository before clearing the cache; the
			// consumer service and channel releases added below run after these.
			this.disposable = new CompositeDisposable(
				Disposable.Create(() => this.pivServices.Values.ForEach(pivService => repositories.PivService2Repository.Release(pivService))),
				Disposable.Create(() => this.pivServices.Clear())
			);
			if (consumerServiceUri != null)
			{
				var consumerChannel = repositories.GrpcChannelRepository.GetConsumerChannel(consumerServiceUri);
				this.ConsumerService = repositories.ConsumerServiceRepository.Get(consumerChannel, channel => new ConsumerService(channel, consumerKind));
				this.disposable.Add(Disposable.Create(() => repositories.ConsumerServiceRepository.Release(this.ConsumerService)));
				this.disposable.Add(Disposable.Create(() => repositories.GrpcChannelRepository.Release(consumerChannel)));
			}
		}

		/// <summary>
		/// Services of their own, without repositories: the PIV services are created here and
		/// disposed with this object; the consumer service stays the caller's.
		/// </summary>
		protected SwissdecServices(IScheduler scheduler, CaseSettings defaultCaseSettings, IConsumerService consumerService)
		{
			this.Scheduler = scheduler ?? TaskPoolScheduler.Default;
			this.DefaultCaseSettings = defaultCaseSettings;
			this.ConsumerService = consumerService;
			this.pivServiceFactory = id => PivService2Factory.CreateService(id);
			this.disposable = new CompositeDisposable(
				Disposable.Create(() => this.pivServices.Values.ForEach(pivService => pivService.Dispose())),
				Disposable.Create(() => this.pivServices.Clear())
			);
		}

        public IScheduler Scheduler { get; }

        public CaseSettings DefaultCaseSettings { get; }

		public IConsumerService ConsumerService { get; }

		public Configuration DefaultConfiguration => this.DefaultCaseSettings.Configuration;

		public IPivService2 GetPivService(ConfigurationId configurationId)
		{
			// Each id goes through the factory chosen by the constructor, and the service is then
			// kept in the cache under that id.
			return this.pivServices.GetOrAdd(configurationId, this.pivServiceFactory);
		}

		public void Dispose()
		{
			this.disposable.Dispose();
		}

		public IEnumerator<object> GetEnumerator()
		{
			return this.Items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		protected void DeferDispose(IDisposable disposable)
		{
			// Adding to a composite that is already disposed disposes the item at once, so late
			// registrations are still cleaned up.
			this.disposable.Add(disposable);
		}

		/// <summary>
		/// Lists the consumer service first, then the cached PIV services, dropping nulls, so a
		/// missing consumer service simply does not appear; subclasses can extend the list.
		/// </summary>
		protected virtual IEnumerable<object> Items => new[] { this.ConsumerService }.Cast<object>().Concat(this.pivServices.Values).NonNull();

		readonly Func<ConfigurationId, IPivService2> pivServiceFactory;
		readonly WeakReferenceDictionary<ConfigurationId, IPivService2> pivServices = new WeakReferenceDictionary<ConfigurationId, IPivService2>();
		readonly CompositeDisposable disposable;
	}
}
