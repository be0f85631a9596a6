namespace Quanotra.Swissdec.Storage
{
	/// <summary>
	/// The <c>IDocumentScheme</c> interface provides meta data which relates
	/// to a naming scheme for saving a document's name.
	/// Different storage providers can have different names.
	/// </summary>
	public interface IDocumentScheme : INamingScheme
	{
		/// <summary>
		/// Turns a stored document name back into its name info; the counterpart of naming a new
		/// document.
		/// </summary>
		DocumentNameInfo Parse(string name);
		DocumentNameInfo FromName(DocumentNameInfo originalNameInfo);
		/// <summary>
		/// Chooses a name not yet taken under the parent location, starting from the template.
		/// </summary>
		DocumentNameInfo NextName(IStoreNodeLocation parentLocation, DocumentNameInfo nameInfoTemplate);
	}
}
