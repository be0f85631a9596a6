// Stand-in for the outside KLE payroll engine (the Paul payroll SDK), which can't be had; written
// from the project's calls (006 PaulService: new APICommunication (StorageType.SQLite, ...)).
// The stand-in keeps its data as JSON files in the storage folder, whatever the storage type.

namespace Paul.Storage
{
	/// <summary>
	/// The kind of storage the engine keeps its data in.
	/// </summary>
	public enum StorageType
	{
		SQLite,
	}
}
