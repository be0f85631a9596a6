/*
 * Polling strategies per case receiver and request state: create or chain one, flush it, or resume
 * a receiver.
 */
using Alririo;
using Quanotra.Swissdec.Storage;
using System;

namespace Quanotra.Swissdec.Services
{
	public interface IPollingService : IDisposable
	{
		PollingStrategy		CreateOrChainStrategy(CaseReceiverId id, RequestStateKind stateKind);
		void				Flush(CaseReceiverId id, RequestStateKind stateKind);
		void				Resume(CaseReceiverId id);
	}
}
