namespace Quanotra.Swissdec.Storage
{
	/// <summary>
	/// A document belongs to a message (<c>Request</c> or <c>Response</c>)
	/// of a bundle.
	/// <para>
	/// A document can be an <b>XML</b> document or a <b>SOAP</b> XML document.
	/// </para>
	/// </summary>
	public interface IDocument
	{
		/// <summary>
		/// These navigation properties lead from the document up through message, bundle, case and
		/// drawer to the store.
		/// </summary>
		IStore Store
		{
			get;
		}

		IDrawer Drawer
		{
			get;
		}

		IStoreCase Case
		{
			get;
		}

		IStoreBundle Bundle
		{
			get;
		}

		IMessage Message
		{
			get;
		}

		/// <summary>
		/// Gets the document id.
		/// </summary>
		DocumentId Id
		{
			get;
		}

		/// <summary>
		/// Gets the naming scheme for the document.
		/// </summary>
		IDocumentScheme Scheme
		{
			get;
		}
	}
}
