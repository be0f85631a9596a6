namespace Quanotra.Swissdec.Storage
{
	/// <summary>
	/// The <c>IDrawerScheme</c> interface provides meta data which relates to
	/// naming and placing a drawer.
	/// Different storage providers can have different names for the drawer.
	/// </summary>
	public interface IDrawerScheme : INamingScheme
	{
		/// <summary>
		/// Returns null when the folder name is not a drawer name under this scheme.
		/// </summary>
		DrawerKind? Parse(string drawerName);
		string GetName(DrawerKind drawerKind);
		/// <summary>
		/// Resolves where a drawer of the given kind sits relative to the drawer location.
		/// </summary>
		IStoreNodeLocation GetStoreLocation(DrawerKind drawerKind, IStoreNodeLocation drawerLocation);
	}
}
