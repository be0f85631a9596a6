using System.Collections.Generic;

namespace Quanotra.Swissdec.Storage
{
	/// <summary>
	/// The <c>IMessage</c> interface maps to the message folder - the containing folder
	/// for <c>Request</c> or <c>Response</c>.
	/// This normally contains one XML and one SOAP document.
	/// </summary>
	public interface IMessage : IEnumerable<IDocument>
	{
		IStore Store
		{
			get;
		}

		IStoreBundle Bundle
		{
			get;
		}

		MessageId Id
		{
			get;
		}

		/// <summary>
		/// Normally one XML and one SOAP document sit in each message folder.
		/// </summary>
		IDocument XmlDocument
		{
			get;
		}

		IDocument SoapDocument
		{
			get;
		}
		
		IEnumerable<IDocument> Documents
		{
			get;
		}

		/// <summary>
		/// Selects the document by kind, XML or SOAP.
		/// </summary>
		IDocument GetDocument(DocumentKind documentKind);
		IDocument GetDocument(DocumentId documentId);
	}
}
