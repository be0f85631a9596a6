/*
 * Read-only view of a get-status exchange: request and response memos, user agent and declaration
 * id.
 */
using Quanotra.Swissdec.Data;


namespace Quanotra.Swissdec.Model.Memos
{
	public interface IGetStatusBundleMemo
	{
		GetStatusRequestMemo Request { get; }
		

		GetStatusResponseMemo Response { get; }


		UserAgent UserAgent { get; }


		string DeclarationId { get; }
	}
}
