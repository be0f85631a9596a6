/*
 * In-memory Tax office info for an optional canton, named by that canton's ToString text.
 */
namespace Quanotra.Swissdec.Data
{
	public class VTaxInfo : VOfficeInfo, ITaxInfo
	{
		public VTaxInfo(ElmVersion version, Canton? cantonId)
			: base(version)
		{
			CantonId = cantonId;
		}


		public override DomainId DomainId
		{
			get
			{
				return Quanotra.Swissdec.DomainId.Tax;
			}
		}


		public Canton? CantonId { get; private set; }


		public override string ToString()
		{
			return InstanceId.ToString();
		}


		protected override string InstanceName
		{
			get
			{
				// With no canton the name is empty, so every VTaxInfo without a canton builds its
				// ReceiverId from the Tax domain and the same empty name.
				return CantonId.HasValue ? CantonId.Value.ToString() : string.Empty;
			}
		}
	}
}
