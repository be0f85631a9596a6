using Newtonsoft.Json;
using Quanotra.Swissdec.Data;


namespace Quanotra.Swissdec.Model.Status
{
	/// <summary>
	/// Defines a very light-weight information container for category totals.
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
	public class CategoryTotalMemo
	{
		/// <summary>
		/// Used by Json.NET; values are filled through the private setters.
		/// </summary>
		[JsonConstructor]
		public CategoryTotalMemo()
		{
		}

		/// <summary>
		/// Copies the code and both totals; decimal keeps the amounts exact, e.g. 1234.55 stays
		/// 1234.55 rather than a binary approximation.
		/// </summary>
		public CategoryTotalMemo(GenericCategoryTotal total)
		{
			this.CategoryCode = total.CategoryCode;
			this.FemaleTotal = total.FemaleTotal;
			this.MaleTotal = total.MaleTotal;
		}

		#region Public Properties

		[JsonProperty]
		public string CategoryCode
		{
			get;
			private set;
		}

		[JsonProperty]
		public decimal FemaleTotal
		{
			get;
			private set;
		}

		[JsonProperty]
		public decimal MaleTotal
		{
			get;
			private set;
		}

		#endregion
	}
}
