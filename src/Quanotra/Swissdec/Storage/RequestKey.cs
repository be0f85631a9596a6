/*
 * Pairs a request kind with an optional specific receiver and gives it value equality, hashing,
 * ordering and a dotted label. DocumentNameInfo stores its request kind and receiver in one of
 * these.
 */
using Quanotra.Swissdec;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quanotra.Swissdec.Storage
{
	public class RequestKey : IEquatable<RequestKey>, IComparable<RequestKey>
	{
		public RequestKey(RequestKind requestKind, StoreReceiverId specificReceiverId)
		{
			RequestKind = requestKind;
			SpecificReceiverId = specificReceiverId;
		}

		public RequestKind RequestKind { get; private set; }
		public StoreReceiverId SpecificReceiverId { get; private set; }

		public override string ToString()
		{
			return Label;
		}

		public override int GetHashCode()
		{
			return GetHashCodeAtoms.Aggregate(0, (x, y) => x ^ y);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as RequestKey);
		}

		/// <summary>
		/// RequestKey defines no == operator, so the first test is a plain reference check before
		/// the fields are compared.
		/// </summary>
		public bool Equals(RequestKey other)
		{
			return this == other
				|| (other != null
				&& RequestKind == other.RequestKind
				&& Object.Equals(SpecificReceiverId, other.SpecificReceiverId)
			);
		}

		/// <summary>
		/// A null other sorts first. Otherwise the request kind decides, and the receiver breaks
		/// ties through the default comparer for its type.
		/// </summary>
		public int CompareTo(RequestKey other)
		{
			if (other == null)
			{
				return 1;
			}
			else
			{
				int c = Comparer<RequestKind>.Default.Compare(RequestKind, other.RequestKind);

				return c != 0
					? c
					: Comparer<StoreReceiverId>.Default.Compare(SpecificReceiverId, other.SpecificReceiverId);
			}
		}

		private string Label
		{
			// Gives the kind alone when there is no receiver, otherwise the kind and the receiver
			// joined by a dot.
			get { return string.Join(".", LabelAtoms); }
		}

		private IEnumerable<string> LabelAtoms
		{
			get
			{
				yield return RequestKind.ToString();

				if (SpecificReceiverId != null)
				{
					yield return SpecificReceiverId.ToString();
				}
			}
		}

		/// <summary>
		/// A null receiver is skipped, so the hash then equals the request kind's hash alone.
		/// </summary>
		private IEnumerable<int> GetHashCodeAtoms
		{
			get
			{
				yield return RequestKind.GetHashCode();

				if (SpecificReceiverId != null)
				{
					yield return SpecificReceiverId.GetHashCode();
				}
			}
		}
	}
}
