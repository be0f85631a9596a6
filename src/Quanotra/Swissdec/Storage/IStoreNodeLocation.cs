/*
 * A node in a store tree that enumerates its children, both nodes and leaves, and can look one up
 * or create one by name. Children can also be created under a generated name from a Guid, from a
 * timestamp with a prefix and suffix, or from an integer index with an optional prefix, suffix and
 * escaping. Each naming scheme has a node and a leaf variant. The Guid, timestamp and index
 * schemes also have overloads that hand back the generated Guid, ticks or index through an out
 * parameter. ExtractSubleafIndexes takes the same prefix, suffix and escaped parameters as the
 * indexed create methods.
 */
using System;
using System.Collections.Generic;


namespace Quanotra.Swissdec.Storage
{
	
	public interface IStoreNodeLocation : IStoreLocation, IEquatable<IStoreNodeLocation>, IEnumerable<IStoreLocation>
	{
		IStoreNodeLocation				EnsureExists();

		IStoreNodeLocation				MoveTo(IStoreNodeLocation value);

		IStoreNodeLocation				Delete();

		IStoreNodeLocation				Clean();

		IEnumerable<IStoreNodeLocation>	EnumerateNodes();

		IEnumerable<IStoreLeafLocation>EnumerateLeaves();
		
		IEnumerable<string>				EnumerateNodeNames();

		IEnumerable<string>				EnumerateLeafNames();
		
		IStoreNodeLocation				GetSubnode(string name);

		IStoreLeafLocation				GetSubleaf(string name);

		IStoreNodeLocation				CreateSubnode(string name);

		IStoreLeafLocation				CreateSubleaf(string name);

		IStoreNodeLocation				CreateGuidDSubnode(out Guid guid);

		IStoreLeafLocation				CreateGuidDSubleaf(out Guid guid);

		IStoreNodeLocation				CreateGuidDSubnode();

		IStoreLeafLocation				CreateGuidDSubleaf();

		IStoreNodeLocation				CreateTimeStampedSubnode(out Int64 ticks, string prefix, string suffix);
		
		IStoreLeafLocation				CreateTimeStampedSubleaf(out Int64 ticks, string prefix, string suffix);

		IStoreNodeLocation				CreateTimeStampedSubnode(string prefix, string suffix);
		
		IStoreLeafLocation				CreateTimeStampedSubleaf(string prefix, string suffix);

		IStoreNodeLocation				CreateIndexedSubnode(out int index, string prefix = null, string suffix = null, bool escaped = false);
		
		IStoreLeafLocation				CreateIndexedSubleaf(out int index, string prefix = null, string suffix = null, bool escaped = false);

		IStoreNodeLocation				CreateIndexedSubnode(string prefix = null, string suffix = null, bool escaped = false);
		
		IStoreLeafLocation				CreateIndexedSubleaf(string prefix = null, string suffix = null, bool escaped = false);

		IEnumerable<int>				ExtractSubleafIndexes(string prefix = null, string suffix = null, bool escaped = false);
	}
}
