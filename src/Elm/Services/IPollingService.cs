using System;

namespace Elm.Services
{
	/// <summary>
	/// Manages the polling strategies for all managed case receivers.
	/// </summary>
	public interface IPollingService : IDisposable
	{
		/// <summary>
		/// Creates a strategy or chains onto an existing one for this receiver and state kind.
		/// </summary>
		PollingStrategy CreateOrChainStrategy(Storage.CaseReceiverId id, RequestStateKind stateKind);

		/// <summary>
		/// Flushes (removes) any strategies involving a specified case receiver and state kind.
		/// </summary>
		/// <param name="id">The id of the case receiver.</param>
		/// <param name="stateKind">The state kind.</param>
		/// <remarks>
		/// Intended for use when a manual call is made to GetEvolution and a new polling strategy is to be computed.
		/// </remarks>
		void Flush(Storage.CaseReceiverId id, RequestStateKind stateKind);

		/// <summary>
		/// Resumes polling for a specified case receiver, setting the current step to WaitingForExecution and (perhaps)
		/// the request kind to Poll.
		/// </summary>
		/// <param name="id">The case receiver id.</param>
		void Resume(Storage.CaseReceiverId id);
	}
}
