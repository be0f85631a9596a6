/*
 * Constructor that stores the case receiver id of a manual result-integration instance.
 */
using Quanotra.Swissdec.Storage;

namespace Quanotra.Swissdec.Services
{
	public partial class ResultIntegrationService
	{
		public partial class Manual
		{
			public sealed partial class Instance
			{
				public Instance(CaseReceiverId id)
				{
					this.Id = id;
				}
			}
		}
	}
}
