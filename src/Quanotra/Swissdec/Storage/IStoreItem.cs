namespace Quanotra.Swissdec.Storage
{
	/// <summary>
	/// The <c>IStoreItem</c> interface is the base interface for other store items (such
	/// as a bundle, a case or a drawer).
	/// </summary>
	public interface IStoreItem
	{
		/// <summary>
		/// Every store item can reach the store that holds it.
		/// </summary>
		IStore Store
		{
			get;
		}
	}
}
