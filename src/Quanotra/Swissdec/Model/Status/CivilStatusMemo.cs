using System;
using Quanotra.Json;
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


namespace Quanotra.Swissdec.Model.Status
{
	/// <summary>
	/// Defines a very light-weight information container for civil status information.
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
	public class CivilStatusMemo
	{
		/// <summary>
		/// Used by Json.NET; values are filled through the private setters.
		/// </summary>
		[JsonConstructor]
		public CivilStatusMemo()
		{
		}

		/// <summary>
		/// The date is optional; when absent it is left out of the JSON rather than written as
		/// null.
		/// </summary>
		public CivilStatusMemo(ICivilStatusAndDate status)
		{
			this.Status = status.Status;
			this.ValidAsOf = status.ValidAsOf;
		}

		/// <summary>Gets or sets the status.</summary>
		/// <value>The status.</value>
		[JsonProperty]
		[JsonConverter (typeof (StringEnumConverter))]
		public CivilStatus Status
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets the date.
		/// </summary>
		/// <value>The date.</value>
		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter (typeof (DateConverter))]
		public DateTime? ValidAsOf
		{
			get;
			private set;
		}
	}
}
