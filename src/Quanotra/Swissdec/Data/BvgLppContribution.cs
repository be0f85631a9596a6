/*
 * Interprets a BVG/LPP contribution element, which either carries amounts under an
 * EmployeeContribution child or holds one of three marker children: Unknown, Missing or
 * NoContributionsAvailable. Kind classifies the element by testing for these children in a fixed
 * order. Valid and Invalid each return a forwarding view only when their state holds, so callers
 * see just the members that apply. The views keep the contribution and read through its private
 * getters, which query the XML on every access.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	#region BvgLppContribution Class
	/// <summary>XJD "BvgLppContribution" 2014-01-08:&lt;p/&gt;Contains a BVG/LPP contribution.</summary>
	public class BvgLppContribution : SwissdecData
	{
		/// <param name="element">The XML representation of this instance.</param>
		public BvgLppContribution(XElement element)
			: base(element) { }


		/// <param name="element">The XML representation of this instance.</param>
		/// <param name="version">The version of the data format to be enforced.</param>
		public BvgLppContribution(XElement element, ElmVersion version)
			: base(element, version) { }


		/// <summary>
		/// The checks run in the order valid, unknown, missing, none available, and the first match
		/// wins; an element with both EmployeeContribution and Missing reports Valid. Null means
		/// none of the four children exists.
		/// </summary>
		public BvgLppContributionKind? Kind
		{
			get
			{
				if (this.IsValid)
				{
					return BvgLppContributionKind.Valid;
				}
				if (this.Unknown)
				{
					return BvgLppContributionKind.Unknown;
				}
				if (this.Missing)
				{
					return BvgLppContributionKind.Missing;
				}
				if (this.NoContributionsAvailable)
				{
					return BvgLppContributionKind.NoContributionsAvailable;
				}
				return null;
			}
		}


		public BvgLppAssuranceCategoryCodeDiff BvgLppCode
		{
			get
			{
				XElement e = Element(SdTag.BvgLppCode);
				return e == null ? null : new BvgLppAssuranceCategoryCodeDiff(e, Version);
			}
		}


		public BvgLppContribution.ValidType Valid
		{
			get
			{
				// Null when EmployeeContribution is absent, which keeps ValidType's non-nullable
				// EmployeeContribution getter from being reached on a missing element.
				return this.IsValid == false ? null : new BvgLppContribution.ValidType(this);
			}
		}


		public BvgLppContribution.InvalidType Invalid
		{
			get
			{
				// Non-null when any marker child is present, whether or not EmployeeContribution
				// also exists, so this test is independent of Valid and of the order used by Kind.
				return this.IsInvalid == false ? null : new BvgLppContribution.InvalidType(this);
			}
		}


		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.Contribution;
			}
		}


		/// <summary>
		/// Validity rests on EmployeeContribution alone; ValidAsOf, the employer amount and the
		/// third-party amount are optional and are read as nullable values.
		/// </summary>
		private bool IsValid
		{
			get
			{
				return this.Element(SdTag.EmployeeContribution) != null;
			}
		}


		private DateTime? ValidAsOf
		{
			get
			{
				// The nullable cast yields null for a missing element instead of throwing.
				return (DateTime?)this.Element(SdTag.ValidAsOf);
			}
		}


		private decimal EmployeeContribution
		{
			get
			{
				// The non-nullable cast throws when the element is missing, so this value is
				// exposed only through ValidType.
				return (decimal)this.Element(SdTag.EmployeeContribution);
			}
		}


		private decimal? EmployerContribution
		{
			get
			{
				return (decimal?)this.Element(SdTag.EmployerContribution);
			}
		}


		private decimal? ThirdPartyContribution
		{
			get
			{
				return (decimal?)this.Element(SdTag.ThirdPartyContribution);
			}
		}


		private bool IsInvalid
		{
			get
			{
				return this.Unknown == true || this.Missing == true || this.NoContributionsAvailable == true;
			}
		}


		private bool Unknown
		{
			get
			{
				return this.Element(SdTag.Unknown) != null;
			}
		}


		private bool Missing
		{
			get
			{
				return this.Element(SdTag.Missing) != null;
			}
		}


		private bool NoContributionsAvailable
		{
			get
			{
				return this.Element(SdTag.NoContributionsAvailable) != null;
			}
		}

		#region InvalidType Class
		/// <summary>
		/// Exposes the code and marker flags of a contribution that has no amounts; it is created
		/// only through Invalid.
		/// </summary>
		public class InvalidType
		{
			internal InvalidType(BvgLppContribution owner)
			{
				this.owner = owner;
			}


			public BvgLppContribution Owner
			{
				get
				{
					return this.owner;
				}
			}


			public BvgLppAssuranceCategoryCodeDiff BvgLppCode
			{
				get
				{
					return this.owner.BvgLppCode;
				}
			}


			public bool Unknown
			{
				get
				{
					return this.owner.Unknown;
				}
			}


			public bool Missing
			{
				get
				{
					return this.owner.Missing;
				}
			}


			public bool NoContributionsAvailable
			{
				get
				{
					return this.owner.NoContributionsAvailable;
				}
			}


			private readonly BvgLppContribution owner;
		}
		#endregion


		#region ValidType Class
		/// <summary>
		/// Exposes the code, date and amounts of a contribution; it is created only through Valid,
		/// so EmployeeContribution is present whenever it is read here.
		/// </summary>
		public class ValidType
		{
			internal ValidType(BvgLppContribution owner)
			{
				this.owner = owner;
			}


			public BvgLppContribution Owner
			{
				get
				{
					return this.owner;
				}
			}


			public BvgLppAssuranceCategoryCodeDiff BvgLppCode
			{
				get
				{
					return this.owner.BvgLppCode;
				}
			}


			public DateTime? ValidAsOf
			{
				get
				{
					return this.owner.ValidAsOf;
				}
			}


			public decimal EmployeeContribution
			{
				get
				{
					return this.owner.EmployeeContribution;
				}
			}


			public decimal? EmployerContribution
			{
				get
				{
					return this.owner.EmployerContribution;
				}
			}


			public decimal? ThirdPartyContribution
			{
				get
				{
					return this.owner.ThirdPartyContribution;
				}
			}


			private readonly BvgLppContribution owner;
		}
		#endregion
	}
	#endregion
}
