/*
 * A leaf in a store tree with a 64-bit length; EnsureExists, MoveTo and Delete each return a leaf
 * location, so calls can be chained.
 */
using System;


namespace Quanotra.Swissdec.Storage
{
	
	public interface IStoreLeafLocation : IStoreLocation, IEquatable<IStoreLeafLocation>
	{
		Int64							Length
		{
			get;
		}

		IStoreLeafLocation				EnsureExists();

		IStoreLeafLocation				MoveTo(IStoreLeafLocation value);

		IStoreLeafLocation				Delete();
	}
}
