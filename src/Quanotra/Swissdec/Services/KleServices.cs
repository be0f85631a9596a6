/*
 * Adds one Paul service to SwissdecServices. The service is identified by a PaulServiceId built
 * from the CAB reference id, the store location and this instance. One constructor creates the
 * service and disposes it. The other takes it from a repository and releases it, and both defer
 * that teardown to the base class.
 */
using Alririo.Grpc;
using Alririo.Grpc.Client;
using Alririo.Linq;
using Alririo.Reactive;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using Quanotra;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Storage;

namespace Quanotra.Swissdec.Services
{
    public class KleServices
        : SwissdecServices,
          IKleServices
    {
        public KleServices
        (
            string cabReferenceId,
            IStoreNodeLocation storeLocation,
            IScheduler scheduler = null,
            CaseSettings defaultCaseSettings = null,
            IConsumerService consumerService = null
        )
            : base
            (
                scheduler,
                defaultCaseSettings,
                consumerService
            )
        {
            // This instance is passed while it is still being constructed, so the id refers to an
            // object whose PaulService property is still unset.
            PaulService = new PaulService
            (
                new PaulServiceId
                (
                    cabReferenceId,
                    storeLocation,
                    this
                )
            );

            DeferDispose(PaulService);
        }

        /// <summary>
        /// The consumer kind defaults to Anonymous here, unlike Registered in ElmServices.
        /// </summary>
        public KleServices
        (
            string cabReferenceId,
            ISwissdecServicesRepositories repositories,
            IStoreNodeLocation storeLocation,
            IScheduler scheduler = null,
            CaseSettings defaultCaseSettings = null,
            ConsumerKind consumerKind = ConsumerKind.Anonymous,
            Uri consumerServiceUri = null
        )
            : base
            (
                repositories,
                scheduler,
                defaultCaseSettings,
                consumerKind,
                consumerServiceUri
            )
        {
            PaulService = repositories.PaulServiceRepository.Get
            (
                new PaulServiceId
                (
                    cabReferenceId,
                    storeLocation,
                    this
                )
            );

            // The service is released rather than disposed, because the repository may hand it to
            // other holders.
            DeferDispose(Disposable.Create(() => repositories.PaulServiceRepository.Release(PaulService)));
        }

        public IPaulService PaulService { get; }

        protected override IEnumerable<object> Items
        {
            get
            {
                // Null entries are filtered out, for example when a repository returned no
                // service.
                return base.Items.Concat(new object[] { PaulService }).NonNull();
            }
        }
    }
}
