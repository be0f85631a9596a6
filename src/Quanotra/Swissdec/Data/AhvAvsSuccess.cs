/*
 * Reads an AHV/AVS success status, which holds an optional quittance and, when a Staff child is
 * present, a result view with the cut-off date, staff list and summary. The private getters do the
 * XML access and ResultType only forwards to them through its owner, so the Staff check in
 * HasResult is the one guard in front of their unchecked reads. Every property reads the element
 * again on each call, so nothing is cached.
 */
using System;
using System.Collections.Generic;

using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	#region AhvAvsSuccess Class
	/// <summary>XJD "AhvAvs_ReceiverSuccess" 2014-01-08:&lt;p/&gt;Contains the result of an insurant data selection for a receiver.</summary>
	public class AhvAvsSuccess : AhvAvsMinimalResultStatus, IResultSuccess
	{
		/// <param name="element">The XML representation of this instance.</param>
		public AhvAvsSuccess(XElement element)
			: base(element) { }


		/// <param name="element">The XML representation of this instance.</param>
		/// <param name="version">The version of the data format to be enforced.</param>
		public AhvAvsSuccess(XElement element, ElmVersion version)
			: base(element, version) { }


		public AhvAvsTotalsConsumer QuittanceWithoutCompletion
		{
			get
			{
				XElement e = Element(SdcTag.AhvAvsQuittanceWithoutCompletion);
				return e == null ? null : new AhvAvsTotalsConsumer(e, Version);
			}
		}


		public bool HasResult
		{
			get
			{
				// Result is gated on Staff alone, so the cut-off date and summary are then read
				// without a presence check of their own.
				return this.Element(SdcTag.Staff) != null;
			}
		}


		public AhvAvsSuccess.ResultType Result
		{
			get
			{
				// A new view is created on every call and holds only a reference to this instance;
				// null is returned when there is no Staff child.
				return this.HasResult == false ? null : new AhvAvsSuccess.ResultType(this);
			}
		}


		protected override IEnumerable<SdcTag> AllowedSdcRootTags
		{
			get
			{
				yield return SdcTag.Success;
			}
		}


		/// <summary>
		/// A read-only view over the private members of its owner. Its constructor is internal, so
		/// outside code gets one only through Result.
		/// </summary>
		public class ResultType
		{
			internal ResultType(AhvAvsSuccess owner)
			{
				this.owner = owner;
			}


			public AhvAvsSuccess Owner
			{
				get
				{
					return this.owner;
				}
			}


			public DateTime ChangesConsideredUpTo
			{
				get
				{
					return this.owner.ChangesConsideredUpTo;
				}
			}


			public AhvAvsPersons Staff
			{
				get
				{
					return this.owner.Staff;
				}
			}


			public AhvAvsSummary Summary
			{
				get
				{
					return this.owner.Summary;
				}
			}


			private readonly AhvAvsSuccess owner;
		}


		private DateTime ChangesConsideredUpTo
		{
			get
			{
				// The cast is to non-nullable DateTime, so it throws when ChangesConsideredUpTo is
				// missing and throws FormatException when its text is not a valid date.
				return (DateTime)this.Element(SdcTag.ChangesConsideredUpTo);
			}
		}


		private AhvAvsPersons Staff
		{
			get
			{
				// There is no null check here; the getter is reached through ResultType, which
				// exists only after HasResult has confirmed that Staff is present.
				return new AhvAvsPersons(this.Element(SdcTag.Staff), Version);
			}
		}


		private AhvAvsSummary Summary
		{
			get
			{
				return new AhvAvsSummary(this.Element(SdcTag.Summary), Version);
			}
		}
	}
	#endregion
}
