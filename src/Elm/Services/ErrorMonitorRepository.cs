/*
 * Shares a single ErrorMonitor. Get obtains it through the Singleton's GetOrCreate. Enumeration
 * reads the current Value and yields the monitor only when it is not null. Release goes through
 * the IDisposable Release extension on the monitor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alririo;
using Alririo.Threading;

namespace Elm.Services
{
    public class ErrorMonitorRepository : IErrorMonitorRepository
    {
        public IErrorMonitor Get()
        {
            return this.singleton.GetOrCreate();
        }

        public void Release(IErrorMonitor monitor)
        {
            ((IDisposable) monitor).Release();
        }

        public IEnumerator<IErrorMonitor> GetEnumerator() => this.Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

        private readonly Singleton<IErrorMonitor> singleton = new Singleton<IErrorMonitor>(() => new ErrorMonitor());

        /// <summary>
        /// Reads Value rather than GetOrCreate, and yields nothing while it is null.
        /// </summary>
        private IEnumerable<IErrorMonitor> Items
        {
            get 
            {
                var value = this.singleton.Value;

                if (value != null)
                {
                    yield return value;
                }
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Left empty, so disposing the repository does nothing to the monitor; the monitor is let
        /// go only through Release.
        /// </summary>
        public void Dispose()
        {
        }
        #endregion
    }
}
