/*
 * Offers one shared consumer message adapter bound to ElmDomainSettings.Default; the private
 * constructor makes Default its only instance.
 */
using Quanotra.Swissdec.Consumer;
using Newtonsoft.Json;

namespace Quanotra.Swissdec.Messages
{
	public class ElmMessageAdapter :
		ConsumerMessageAdapter
	{
		public static readonly ElmMessageAdapter Default = new ElmMessageAdapter
		(
		);


		private ElmMessageAdapter
		(
		)
			: base(ElmDomainSettings.Default)
		{
		}
	}
}
