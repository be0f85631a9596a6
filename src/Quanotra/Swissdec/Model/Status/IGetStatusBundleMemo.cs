/*
 * Bundles a status request memo and its response memo with the user agent and declaration id taken
 * from that exchange.
 */
using Quanotra.Swissdec.Data;

namespace Quanotra.Swissdec.Model.Status
{
	public interface IGetStatusBundleMemo
	{
		GetStatusRequestMemo Request { get; }
		GetStatusResponseMemo Response { get; }
		UserAgent	UserAgent { get; }
		string		DeclarationId { get; }
	}
}
