/*
 * Treats two bundle states as equal when their ids share a RequestKey, whatever their request
 * index or messages. Two nulls are equal, a null is never equal to a non-null, and null hashes to
 * 0, which keeps GetHashCode consistent with Equals.
 */
using Quanotra.Swissdec.Data;
using System;
using System.Collections.Generic;

namespace Quanotra.Swissdec.Storage.Files
{
	internal class BundleStateKeyEqualityComparer : IEqualityComparer<BundleState>
	{
		/// <summary>
		/// Gets the default instance of <see cref="BundleStateKeyEqualityComparer"/>.
		/// </summary>
		/// <returns>The default instance of <see cref="BundleStateKeyEqualityComparer"/>.</returns>
		public static readonly BundleStateKeyEqualityComparer Default = new BundleStateKeyEqualityComparer();

		#region IEqualityComparer<IStepInternal> Members

		public int GetHashCode(BundleState obj)
		{
			return obj?.Id.RequestKey.GetHashCode() ?? 0;
		}

		public bool Equals(BundleState x, BundleState y)
		{
			if (ReferenceEquals(x, y))
			{
				return true;
			}

			if (x == null || y == null)
			{
				return false;
			}

			return x.Id.RequestKey.Equals(y.Id.RequestKey);
		}

		#endregion
	}
}
