/*
 * Collects the repositories that share gRPC channels and the services built on them, on top of the
 * store repositories of the base class. A repository the caller passes in is used as given and
 * stays the caller's to dispose. One left out is created here and registered for disposal with
 * this object. Items exposes the base items followed by what each of the eight repositories
 * contributes.
 */
using System.Collections.Generic;
using System.Linq;
using Alririo.Grpc;
using Alririo.Grpc.Client;
using Sua.Services;

namespace Quanotra.Swissdec.Services
{


	public class SwissdecServicesRepositories : StoreServicesRepositories, ISwissdecServicesRepositories
	{
		/// <summary>
		/// Only the error monitor and store service repositories go to the base constructor; the
		/// other eight are kept here.
		/// </summary>
		public SwissdecServicesRepositories(IGrpcClientChannelRepository grpcChannelRepository = null, IConsumerServiceRepository consumerServiceRepository = null, ICompletionServiceRepository completionServiceRepository = null, IResultIntegrationServiceRepository resultIntegrationServiceRepository = null, IErrorMonitorRepository errorMonitorRepository = null, IStoreServiceRepository storeServiceRepository = null, IEivServiceRepository eivServiceRepository = null, IPivService2Repository pivService2Repository = null, IPaulServiceRepository paulServiceRepository = null, ISuaServiceRepository suaServiceRepository = null) : base(errorMonitorRepository, storeServiceRepository: storeServiceRepository)
		{
						this.GrpcChannelRepository = grpcChannelRepository ?? new GrpcChannelRepository();
			this.ConsumerServiceRepository = consumerServiceRepository ?? new ConsumerServiceRepository();
			this.CompletionServiceRepository = completionServiceRepository ?? new CompletionServiceRepository();
			this.ResultIntegrationServiceRepository = resultIntegrationServiceRepository ?? new ResultIntegrationServiceRepository();
			this.PivService2Repository = pivService2Repository ?? new PivService2Repository();
			this.EivServiceRepository = eivServiceRepository ?? new EivServiceRepository();
			this.PaulServiceRepository = paulServiceRepository ?? new PaulServiceRepository();
			this.SuaServiceRepository = suaServiceRepository ?? new SuaServiceRepository();
			// The null checks test the arguments, not the properties, so only repositories created
			// here are registered; the channel repository is added last, after the consumer
			// service repository whose services use its channels.
			if (suaServiceRepository == null)
			{
				this.Disposable.Add(this.SuaServiceRepository);
			}

			if (paulServiceRepository == null)
			{
				this.Disposable.Add(this.PaulServiceRepository);
			}

			if (eivServiceRepository == null)
			{
				this.Disposable.Add(this.EivServiceRepository);
			}

			if (pivService2Repository == null)
			{
				this.Disposable.Add(this.PivService2Repository);
			}

			if (resultIntegrationServiceRepository == null)
			{
				this.Disposable.Add(this.ResultIntegrationServiceRepository);
			}

			if (completionServiceRepository == null)
			{
				this.Disposable.Add(this.CompletionServiceRepository);
			}

			if (consumerServiceRepository == null)
			{
				this.Disposable.Add(this.ConsumerServiceRepository);
			}

			if (grpcChannelRepository == null)
			{
				this.Disposable.Add(this.GrpcChannelRepository);
			}

		}

        public IGrpcClientChannelRepository GrpcChannelRepository { get; }

        public IConsumerServiceRepository ConsumerServiceRepository { get; }

        public ICompletionServiceRepository CompletionServiceRepository { get; }

		public IResultIntegrationServiceRepository ResultIntegrationServiceRepository { get; }

        public IEivServiceRepository EivServiceRepository { get; }

        public IPivService2Repository PivService2Repository { get; }

        public IPaulServiceRepository PaulServiceRepository { get; }

        public ISuaServiceRepository SuaServiceRepository { get; }

        /// <summary>
        /// Appends the eight repositories' contributions after the base items, channels first; a
        /// caller-supplied repository appears here too, although it is not disposed with this
        /// object.
        /// </summary>
        protected override IEnumerable<object> Items
			=> base.Items.Concat(this.GrpcChannelRepository)
				.Concat(this.ConsumerServiceRepository)
				.Concat(this.CompletionServiceRepository)
				.Concat(this.ResultIntegrationServiceRepository)
				.Concat(this.PivService2Repository)
				.Concat(this.EivServiceRepository)
				.Concat(this.PaulServiceRepository)
				.Concat(this.SuaServiceRepository);
	}

}
