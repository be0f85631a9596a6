/*
 * Read-only view of a send exchange: user agent, declaration id and job key.
 */
using Quanotra.Swissdec.Data;


namespace Quanotra.Swissdec.Model.Memos
{
	public interface ISendBundleMemo
	{
		UserAgent UserAgent { get; }


		string DeclarationId { get; }
		

		string JobKey { get; }
	}
}
