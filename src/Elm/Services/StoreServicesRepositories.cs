/*
 * Bundles an error-monitor repository and a store-service repository and creates a default for any
 * that is not supplied. A default store-service repository is built on the same error-monitor
 * repository this instance exposes. Only repositories created here are added to the
 * CompositeDisposable, so Dispose leaves supplied ones to whoever passed them in. Enumeration
 * yields the error-monitor items and then the store-service items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;

namespace Elm.Services
{
    public class StoreServicesRepositories : IStoreServicesRepositories
    {
        public StoreServicesRepositories
            (IErrorMonitorRepository errorMonitorRepository = null,
             IStoreServiceRepository storeServiceRepository = null)
        {
            this.ErrorMonitorRepository = errorMonitorRepository ?? new ErrorMonitorRepository();
            // Uses the property, not the parameter, so a default store-service repository is built
            // on whichever error-monitor repository was just chosen.
            this.StoreServiceRepository = storeServiceRepository ?? new StoreServiceRepository(this.ErrorMonitorRepository);

            // Added before the error-monitor repository, so CompositeDisposable disposes it first,
            // ahead of the repository it was built on.
            if (storeServiceRepository == null)
            {
                this.Disposable.Add((IDisposable) this.StoreServiceRepository);
            }
            
            if (errorMonitorRepository == null)
            {
                this.Disposable.Add((IDisposable) this.ErrorMonitorRepository);
            }
        }

        public IErrorMonitorRepository ErrorMonitorRepository { get; }
        public IStoreServiceRepository StoreServiceRepository { get; }
        protected CompositeDisposable Disposable { get; } = new CompositeDisposable();


        
        #region IDisposable Members

        public void Dispose() => this.Disposable.Dispose();

        #endregion



        #region IEnumerable<object> Members

        public IEnumerator<object> GetEnumerator() => this.Items.GetEnumerator();

        /// <summary>
        /// Cast&lt;object&gt; lets the two differently typed sequences be joined with Concat. The
        /// property is virtual so that a subclass can yield further items.
        /// </summary>
        protected virtual IEnumerable<object> Items => this.ErrorMonitorRepository
                                                           .Cast<object>()
                                                           .Concat(this.StoreServiceRepository);

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
        #endregion
    }
}
