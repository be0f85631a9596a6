/*
 * Extends the shared Swissdec service container with a Paul service, which it adds to the items
 * the base class exposes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;

using Alririo.Collections;
using Alririo.Data;
using Alririo.Diagnostics;
using Alririo.Linq;
using Alririo.Reactive;
using Alririo.Reactive.Linq;

using Quanotra.Swissdec;
using Quanotra.Swissdec.Services;

using Kle.Data;
using Kle.Services;

using Paul.Api;
using Paul.Data;
using Paul.Messages;



namespace Kle.Services
{
	public class KleServices
		: SwissdecServices
		, IKleServices
	{
		public IPaulService                      PaulService                       { get; }


		/// <summary>
		/// Appends PaulService to the base items; the result goes through NonNull, so an unset
		/// PaulService does not add an entry.
		/// </summary>
		protected override IEnumerable<object>        Items                  => base.Items.Concat(this.PaulService).NonNull();
	}
}
