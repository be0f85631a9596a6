using System;
using Quanotra.Json;
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


namespace Quanotra.Swissdec.Model.Status
{
	/// <summary>
	/// Defines a very light-weight information container for time periods.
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
	public class TimePeriodMemo
	{
		[JsonConstructor]
		public TimePeriodMemo()
		{
		}

		/// <summary>
		/// Both bounds are required and copied as given; no ordering of From and Until is checked.
		/// </summary>
		public TimePeriodMemo(TimePeriod period)
		{
			this.From = period.From;
			this.Until = period.Until;
		}

		/// <summary>Gets or sets the from.</summary>
		/// <value>The from.</value>
		[JsonProperty]
		[JsonConverter (typeof (DateConverter))]
		public DateTime From
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets the until.
		/// </summary>
		/// <value>The until.</value>
		[JsonProperty]
		[JsonConverter (typeof (DateConverter))]
		public DateTime Until
		{
			get;
			private set;
		}
	}
}
