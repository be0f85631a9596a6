/*
 * Immutable holder of a BundleId whose With returns the same instance when the id does not change.
 */
namespace Quanotra.Swissdec.Storage.Files
{
	public sealed class BundleInfo
	{
		private readonly BundleId id;

		public BundleInfo(BundleId id)
		{
			this.id = id;
		}

		public BundleId Id => this.id;

		/// <summary>
		/// A null id keeps the current one.
		/// </summary>
		public BundleInfo With(BundleId id = null)
		{
			var newId = id ?? this.Id;

			if (newId == this.Id)
			{
				return this;
			}

			return new BundleInfo(newId);
		}

		public override string ToString()
		{
			return string.Format("{0}[{1}]", this.GetType().Name, this.Id);
		}
	}
}
