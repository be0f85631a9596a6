using System;
using Quanotra.Json;
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


namespace Quanotra.Swissdec.Model.Status
{
	/// <summary>
	/// Defines a very light-weight information container for declaration category entry
	/// information. This summary memo can be moved across the WIPC pipeline.
	/// Please ensure that this class contains all information required for both the .NET
	/// service and the COM client case view.
	/// </summary>
	/// <remarks>
	/// As this class will be scattered all over our application pipeline it needs to be as
	/// light-weight as possible (i.e. should not depend on other (larger) components but solely
	/// use the DTO data types defined in Quanotra.Swissdec.Base.Data.CORE.
	/// </remarks>
	[JsonObject (MemberSerialization.OptIn)]
	public class DeclarationCategoryEntryMemo
	{
		/// <summary>
		/// Used by Json.NET when reading; the properties are then set from the JSON.
		/// </summary>
		[JsonConstructor]
		private DeclarationCategoryEntryMemo()
		{
		}

		/// <summary>
		/// Creates the memo from the given entry. Json.NET uses the private parameterless
		/// constructor when reading.
		/// </summary>
		public DeclarationCategoryEntryMemo(DeclarationCategoryDetailEntry entry)
		{
			this.ValidAsOf = entry.ValidAsOf;

			// Reason stays null when absent and is then omitted from the JSON.
			var local = entry.Reason;
			if (local.HasValue) {
				this.Reason = local;
			}
		}

		/// <summary>
		/// Gets or sets the date.
		/// </summary>
		/// <value>The date.</value>
		[JsonProperty]
		[JsonConverter (typeof (DateConverter))]
		public DateTime ValidAsOf
		{
			get;
			private set;
		}


		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter (typeof (StringEnumConverter))]
		public DeclarationCategoryReasonEntry? Reason
		{
			get;
			private set;
		}

	}
}
