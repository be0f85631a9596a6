/*
 * Public view over one MessageState, reached through its parent bundle. Document wrappers for the
 * message are created on demand and cached per DocumentId, and Documents enumerates them in the
 * order MessageState defines: by ascending DocumentKind for requests and by descending
 * DocumentKind for responses.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace Quanotra.Swissdec.Storage.Files
{
	public sealed class Message : IMessage
	{
		private readonly IStoreBundle parent;
		private readonly MessageState state;
		/// <summary>
		/// Document wrappers keyed by DocumentId; it is replaced atomically by
		/// GetDocument(DocumentState) and starts empty.
		/// </summary>
		private ImmutableDictionary<DocumentId, Document> documents;

		internal Message(IStoreBundle parent, MessageState state)
		{
			this.parent = parent;
			this.state = state;
			this.documents = ImmutableDictionary<DocumentId, Document>.Empty;
		}

		public IStore Store => this.Bundle.Store;

		public IStoreBundle Bundle => this.parent;

		public MessageId Id => this.state.Id;

		/// <summary>
		/// Lazily enumerated; each document state is wrapped through the cache.
		/// </summary>
		public IEnumerable<IDocument> Documents => this.state.Select(s => this.GetDocument(s));

		public IDocument XmlDocument
		{
			get
			{
				var xmlDocumentState = this.state.XmlDocumentState;

				if (xmlDocumentState != null)
				{
					return new Document(this, xmlDocumentState);
				}

				return null;
			}
		}

		public IDocument SoapDocument
		{
			get
			{
				var soapDocumentState = this.state.SoapDocumentState;

				if (soapDocumentState != null)
				{
					return new Document(this, soapDocumentState);
				}

				return null;
			}
		}

		public IDocument GetDocument(DocumentKind documentKind)
		{
			var documentState = this.state.GetDocumentState(documentKind);

			if (documentState != null)
			{
				return this.GetDocument(documentState);
			}

			return null;
		}

		public IDocument GetDocument(DocumentId documentId)
		{
			// Only the Kind of the id is used.
			return this.GetDocument(documentId.Kind);
		}

		#region IEnumerable<IDocument> Members

		public IEnumerator<IDocument> GetEnumerator()
		{
			return this.Documents.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion

		public override string ToString()
		{
			// Includes the store's current Generation, so the text can differ between calls for
			// the same message.
			return string.Format("{0}[{1}][V{2}]", this.GetType().Name, this.Id, this.Store.Generation);
		}

		internal Document GetDocument(DocumentState documentState)
		{
			// Concurrent callers receive the one stored wrapper for a given id.
			return ImmutableInterlocked.GetOrAdd(ref this.documents, documentState.Id, _ => new Document(this, documentState));
		}

		/// <summary>
		/// Returns this when the state is null or the same reference; otherwise a new Message for
		/// the same bundle with an empty document cache.
		/// </summary>
		private Message With(MessageState state = null)
		{
			if (state == null)
			{
				state = this.state;
			}

			if (state == this.state)
			{
				return this;
			}

			return new Message(this.Bundle, state);
		}
	}
}
