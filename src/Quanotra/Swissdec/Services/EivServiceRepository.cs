/*
 * Keeps one IEivService per ConfigurationId in a keyed Repository, building an EivService on the
 * first Get for an id. Each new service is handed the repository's time service. Release goes by
 * the service's ConfigurationId, Dispose disposes the stored services, and enumeration lists them.
 */
using Alririo;
using Alririo.Collections;
using Alririo.Diagnostics;
using Alririo.Reactive;
using Alririo.Linq;

using Quanotra.Swissdec;

using System.Collections;
using System.Collections.Generic;
using System.Composition;

namespace Quanotra.Swissdec.Services
{
	[Export (typeof(IEivServiceRepository))]
	public class EivServiceRepository : IEivServiceRepository
	{
		/// <summary>
		/// A null argument falls back to LocalTimeService.Default. Because the property carries
		/// [Import], composition can assign it after construction and replace this value.
		/// </summary>
		public EivServiceRepository(ITimeService localTimeService = null)
		{
			this.LocalTimeService = localTimeService ?? Alririo.Reactive.LocalTimeService.Default;
        }

		[Import]
		internal ITimeService LocalTimeService
		{
			get;
			set;
        }

		public IEivService Get(ConfigurationId configurationId)
		{
			// The time service is read when a service is first created, so a later change to the
			// property has no effect on services already stored.
			return this.repo.GetOrAdd (configurationId, id => new EivService (id, this.LocalTimeService));
		}

		public void Release(IEivService service)
		{
			this.repo.Release (service.ConfigurationId);
		}

		public void Dispose()
		{
			TraceMT.WriteLine(">> EivServiceRepository.Dispose()");
			this.repo.Values.Dispose ();
			TraceMT.WriteLine("<< EivServiceRepository.Dispose()");
        }

		public IEnumerator<IEivService> GetEnumerator()
		{
			return this.repo.GetEnumerator ();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator ();
		}

		readonly Repository<ConfigurationId, IEivService> repo = new Repository<ConfigurationId, IEivService> ();
	}
}
