using System.Collections.Generic;

using Quanotra.Swissdec.Storage;
using Alririo.Collections;
using Alririo.Reactive;

namespace Quanotra.Swissdec.Storage
{
	/// <summary>
	/// The <see cref="IStoreItem"/> version comparer.
	/// </summary>
	/// <seealso cref="System.Collections.Generic.IComparer&lt;T&gt;" />
	public static class StoreVersionComparer<T> where T : IStoreItem
	{
		/// <summary>
		/// Orders store items by the generation of their store, with older generations first.
		/// </summary>
		public static readonly IComparer<T> Default = AnonymousComparer.Create((T item) => item.Store.Generation);
	}
}
