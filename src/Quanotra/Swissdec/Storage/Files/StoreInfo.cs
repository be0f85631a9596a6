/*
 * Holds a store's id immutably; With returns the same instance when it is given no id or the
 * current one.
 */
namespace Quanotra.Swissdec.Storage.Files
{
	public sealed class StoreInfo
	{
		public StoreInfo(StoreId id)
		{
			this.id = id;
		}

		public StoreId Id
		{
			get
			{

				return this.id;
			}
		}
		
		public StoreInfo With(StoreId id = null)
		{
			var newId = id ?? this.Id;

			if (newId == this.Id)
			{
				return this;
			}

			return new StoreInfo(newId);
		}

		public override string ToString()
		{
			return string.Format("{0}[{1}]", this.GetType().Name, this.Id);
		}

		private readonly StoreId id;
	}
}
