/*
 * Pairs a case id with an optional receiver id and matches them against compound wildcard patterns
 * of the form "case:receiver". Its own equality compares case ids by Guid and receivers strictly;
 * CaseReceiverIdComparer offers the same check or a loose receiver comparison. WithoutReceiverId
 * drops the receiver and reuses the instance when the receiver is already absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using _Swissdec = Quanotra.Swissdec;


namespace Quanotra.Swissdec.Storage
{
	public sealed class CaseReceiverId : IEquatable<CaseReceiverId>
	{
		public CaseReceiverId(CaseId caseId, _Swissdec.ReceiverId receiverId)
		{
			this.CaseId = caseId;
			this.ReceiverId = receiverId;
		}

		public CaseId CaseId
        {
            get;
            private set;
        }

		public _Swissdec.ReceiverId ReceiverId
        {
            get;
            private set;
        }

		public CaseReceiverId WithoutReceiverId()
		{
			if (this.ReceiverId == null)
            {
				return this;
            }

			return new CaseReceiverId(this.CaseId, null);
		}

		public IEnumerable<string> BestMatches(string wildcardCompoundPattern)
		{
			// Text after a second colon is ignored; a pattern without a colon matches on the case
			// alone.
			var patterns = wildcardCompoundPattern.Split(':');

			var caseIdPattern = patterns[0];
			var caseMatches = this.CaseId.BestMatches(caseIdPattern);

			if (caseMatches.Any())
			{
				if (patterns.Length > 1)
				{
					var receiverPattern = patterns[1];
					// A receiver part with a null ReceiverId matches nothing.
					var receiverIdMatches = this.ReceiverId?.BestMatches(receiverPattern);

					if (receiverIdMatches != null && receiverIdMatches.Any())
					{
						// Every case match is paired with every receiver match, so case matches
						// {"12"} and receiver matches {"a", "b"} give "12:a" and "12:b".
						return caseMatches.SelectMany(caseIdMatch => receiverIdMatches.Select(receiverIdMatch => $"{caseIdMatch}:{receiverIdMatch}"));
					}
				}

				else
				{
					return caseMatches;
				}
			}

			// Reached when the case part misses or the receiver part finds nothing.
			return Enumerable.Empty<string>();
		}

		public IEnumerable<string> BestMatches(params string[] wildcardPatterns)
		{
			return this.BestMatches(wildcardPatterns.AsEnumerable());
		}

		public IEnumerable<string> BestMatches(IEnumerable<string> wildcardPatterns)
		{
			// ToArray evaluates all patterns at once; results from several patterns are
			// concatenated, so the same match may appear more than once.
			return wildcardPatterns.SelectMany(wildcardPattern => this.BestMatches(wildcardPattern)).ToArray();
		}

		public override string ToString()
		{
            if (this.ReceiverId != null)
			{
				return string.Format("{0}[{1}]", this.CaseId, this.ReceiverId);
			}

			return this.CaseId.ToString();
		}

		public override int GetHashCode()
		{
			// Hashes through the strict receiver comparer so the result agrees with Equals below.
			return this.CaseId.GetHashCode() ^ _Swissdec.ReceiverIdComparer.Strict.GetHashCode(this.ReceiverId);
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as CaseReceiverId);
		}

		public bool Equals(CaseReceiverId other)
		{
			return other != null && Equals(this.CaseId, other.CaseId) && _Swissdec.ReceiverIdComparer.Strict.Equals(this.ReceiverId, other.ReceiverId);
		}
	}

	public class CaseReceiverIdComparer
	{
		public static readonly IEqualityComparer<CaseReceiverId> Loose = new LooseComparer();
		public static readonly IEqualityComparer<CaseReceiverId> Strict = new StrictComparer();

		/// <summary>
		/// Maps a strictness flag to Strict or Loose.
		/// </summary>
		public static IEqualityComparer<CaseReceiverId> Get(bool strict)
		{
			if (strict)
			{
				return Strict;
			}

			return Loose;
		}

		private class LooseComparer : IEqualityComparer<CaseReceiverId>
		{
			public bool Equals(CaseReceiverId x, CaseReceiverId y)
			{
				if (object.ReferenceEquals(x, y))
				{
					return true;
				}
				else if (x == null || y == null)
				{
					return false;
				}

				// Loose differs from Strict only in the receiver comparison; case ids always
				// compare by Guid through CaseId.Equals.
				return EqualityComparer<CaseId>.Default.Equals(x.CaseId, y.CaseId) && _Swissdec.ReceiverIdComparer.Loose.Equals(x.ReceiverId, y.ReceiverId);
			}

			public int GetHashCode(CaseReceiverId x)
			{
				return EqualityComparer<CaseId>.Default.GetHashCode(x.CaseId) ^ _Swissdec.ReceiverIdComparer.Loose.GetHashCode(x.ReceiverId);
			}
		}

		private class StrictComparer : IEqualityComparer<CaseReceiverId>
		{
			public bool Equals(CaseReceiverId x, CaseReceiverId y)
			{
				if (object.ReferenceEquals(x, y))
				{
					return true;
				}
				else if (x == null || y == null)
				{
					return false;
				}

				return EqualityComparer<CaseId>.Default.Equals(x.CaseId, y.CaseId) && _Swissdec.ReceiverIdComparer.Strict.Equals(x.ReceiverId, y.ReceiverId);
			}

			public int GetHashCode(CaseReceiverId x)
			{
				return EqualityComparer<CaseId>.Default.GetHashCode(x.CaseId) ^ _Swissdec.ReceiverIdComparer.Strict.GetHashCode(x.ReceiverId);
			}
		}
	}
}
