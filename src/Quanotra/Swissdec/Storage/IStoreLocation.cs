/*
 * Base shared by store nodes and leaves: an existence flag, short and full names, and the parent
 * node.
 */
namespace Quanotra.Swissdec.Storage
{
	public interface IStoreLocation
	{
		bool							Exists
		{
			get;
		}

		string							Name
		{
			get;
		}
		
		string							FullName
		{
			get;
		}

		IStoreNodeLocation				Parent
		{
			get;
		}
	}
}
