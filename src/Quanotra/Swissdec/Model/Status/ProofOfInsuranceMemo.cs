using Alririo;
using Alririo.Linq;
using Quanotra.Json;
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


namespace Quanotra.Swissdec.Model.Status
{
	/// <summary>
	/// Defines a very light-weight information container for proof of insurance information.
	/// This summary memo can be moved across the WIPC pipeline.
	/// Please ensure that this class contains all information required for both the .NET
	/// service and the COM client case view.
	/// </summary>
	/// <remarks>
	/// As this class will be scattered all over our application pipeline it needs to be as
	/// light-weight as possible (i.e. should not depend on other (larger) components but solely
	/// use the DTO data types defined in Quanotra.Swissdec.Base.Data.CORE.
	/// </remarks>
	[JsonObject (MemberSerialization.OptIn)]
	public class ProofOfInsuranceMemo
	{
		[JsonConstructor]
		public ProofOfInsuranceMemo()
		{
		}

		public ProofOfInsuranceMemo(ProofOfInsurance proof)
		{
			// Link is the only optional list; when null it is omitted from the JSON.
			var link = proof.Link;
			if (link != null) {
				this.Link = link.ToArraySlim();
			}

			// The other lists are converted without a null check, so the proof must supply them.
			this.CompensationOffice = proof.CompensationOffice.ToArraySlim ();
			this.Company = proof.Company.ToArraySlim ();
			// Date is kept as text exactly as received, not parsed.
			this.Date = proof.Date;
			this.Subject = proof.Subject;
			this.StartingSalutation = proof.StartingSalutation;
			this.Text = proof.Text.ToArraySlim ();
			this.EndingSalutation = proof.EndingSalutation.ToArraySlim ();
		}


		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public string[] Link
		{
			get;
			private set;
		}


		[JsonProperty]
		public string[] CompensationOffice
		{
			get;
			private set;
		}


		[JsonProperty]
		public string[] Company
		{
			get;
			private set;
		}


		[JsonProperty]
		public string Date
		{
			get;
			private set;
		}


		[JsonProperty]
		public string Subject
		{
			get;
			private set;
		}


		[JsonProperty]
		public string StartingSalutation
		{
			get;
			private set;
		}


		[JsonProperty]
		public string[] Text
		{
			get;
			private set;
		}


		[JsonProperty]
		public string[] EndingSalutation
		{
			get;
			private set;
		}
	}
}
