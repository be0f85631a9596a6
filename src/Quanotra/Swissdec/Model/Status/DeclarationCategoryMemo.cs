using System.Linq;

using Alririo;
using Alririo.Linq;

using Quanotra.Json;
using Quanotra.Swissdec.Data;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


namespace Quanotra.Swissdec.Model.Status
{
	/// <summary>
	/// Defines a very light-weight information container for declaration category information.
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
	public class DeclarationCategoryMemo
	{
		/// <summary>
		/// Used by Json.NET; absent sections simply stay null.
		/// </summary>
		[JsonConstructor]
		public DeclarationCategoryMemo()
		{
		}

		/// <summary>
		/// Each section is optional: null entry or withdrawal and an empty mutation list are all
		/// left null, so they are omitted from the JSON instead of written as null or empty.
		/// </summary>
		public DeclarationCategoryMemo(DeclarationCategory category)
		{
			var entry = category.Entry;

			if (entry != null)
			{
				this.Entry = new DeclarationCategoryEntryMemo (entry);
			}

			// Materialized once so Any and Select do not enumerate the source twice.
			var mutations = category.Mutation.ToArraySlim ();

			if (mutations.Any ())
			{
				this.Mutations = mutations.Select
				(
					mutation => new DeclarationCategoryMutationMemo (mutation)
				)
				.ToArray ();
			}

			var withdrawal = category.Withdrawal;

			if (withdrawal != null)
			{
				this.Withdrawal = new DeclarationCategoryWithdrawalMemo (withdrawal);
			}
		}

		/// <summary>
		/// Gets or sets the entry.
		/// </summary>
		/// <value>The entry.</value>
		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public DeclarationCategoryEntryMemo Entry
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets the mutations.
		/// </summary>
		/// <value>The mutations.</value>
		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public DeclarationCategoryMutationMemo[] Mutations
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets the withdrawal.
		/// </summary>
		/// <value>The withdrawal.</value>
		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public DeclarationCategoryWithdrawalMemo Withdrawal
		{
			get;
			private set;
		}
	}
}
