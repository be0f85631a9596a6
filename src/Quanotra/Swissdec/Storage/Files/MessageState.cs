/*
 * Holds one message's documents as an immutable map from DocumentKind to DocumentState, with add,
 * remove and visitor methods that each return a new MessageState, or the same instance when
 * nothing changed. Create ensures the message's location exists before returning an empty state.
 * Enumeration order depends on the message kind: ascending DocumentKind for Request, reversed for
 * Response, and any other kind throws NotImplementedException. Accept walks the documents in that
 * order and collects changed document states into a builder only when at least one changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace Quanotra.Swissdec.Storage.Files
{
	internal class MessageState : IEnumerable<DocumentState>
	{
		private readonly MessageInfo info;
		private readonly ImmutableDictionary<DocumentKind, DocumentState> documentStates;

		public static MessageState Create(BundleId bundleId, MessageKind messageKind)
		{
			// The id nests under the bundle id, so the message location sits within the bundle's
			// location.
			var documentId = new MessageId(bundleId, messageKind);

			documentId.Location.EnsureExists();

			return new MessageState(new MessageInfo(documentId));
		}

		public MessageState(MessageInfo info)
			: this(info, ImmutableDictionary<DocumentKind, DocumentState>.Empty)
		{
		}

		public MessageState(MessageInfo info, DocumentState xmlDocumentState, DocumentState soapDocumentState)
			: this(info, MessageState.ToImmutable(MessageState.ToEnumerable(xmlDocumentState, soapDocumentState)))
		{
		}

		public MessageState(MessageInfo info, ImmutableDictionary<DocumentKind, DocumentState> documentStates)
		{
			this.info = info;
			this.documentStates = documentStates;
		}

		public MessageId Id => this.info.Id;

		public MessageInfo Info => this.info;

		public DocumentState XmlDocumentState
		{
			get
			{
				return this.GetDocumentState(DocumentKind.Xml);
			}
		}

		public DocumentState SoapDocumentState
		{
			get
			{
				return this.GetDocumentState(DocumentKind.Soap);
			}
		}

		public DocumentState GetDocumentState(DocumentId documentId)
		{
			return this.GetDocumentState(documentId.Kind);
		}

		public DocumentState GetDocumentState(DocumentKind documentKind)
		{
			DocumentState documentState;
			documentStates.TryGetValue(documentKind, out documentState);
			return documentState;
		}

		/// <summary>
		/// Adds a document only if none of that DocumentKind exists; otherwise the existing state
		/// is returned through the out parameter and nameInfo and scheme are ignored.
		/// </summary>
		public MessageState AddDocumentState(out DocumentState documentState, DocumentNameInfo nameInfo, IDocumentScheme scheme)
		{
			var messageId = this.Id;
			documentState = this.GetDocumentState(nameInfo.DocumentKind);

			if (documentState == null)
			{
				documentState = DocumentState.Create(messageId, nameInfo, scheme);

				return With(
					documentStates: this.documentStates.Add(documentState.Id.Kind, documentState));
			}
			else
			{
				return this;
			}
		}

		/// <summary>
		/// Returns this, with a null out value, when the kind is absent;
		/// BundleState.RemoveDocumentState drops the whole message when this leaves it empty.
		/// </summary>
		public MessageState RemoveDocumentState(out DocumentState documentState, DocumentKind documentKind)
		{
			documentState = this.GetDocumentState(documentKind);

			if (documentState == null)
			{
				return this;
			}

			return With(
				documentStates: this.documentStates.Remove(documentKind));
		}

		/// <summary>
		/// Mirrors BundleState.Accept one level down: VisitEnter gates descent, an aborting
		/// document stops the loop but keeps changes made so far, and VisitLeave decides the return
		/// value.
		/// </summary>
		public bool Accept(StateVisitor visitor, out MessageState newMessage)
		{
			newMessage = this;

			if (visitor.VisitEnter(this))
			{
				var newInfo = visitor.Visit(this.Info);

				// We need to preserver the ordering of documents, so we have
				// reproduce it in the documentStates builder...

				ImmutableDictionary<DocumentKind, DocumentState>.Builder builder = null;

				foreach (var documentState in this)
				{
					DocumentState newDocumentState;

					var wasAborted = !documentState.Accept(visitor, out newDocumentState);

					// Reference comparison; DocumentState.Accept is expected to return the same
					// instance when unchanged.
					if (documentState != newDocumentState)
					{
						if (builder == null)
						{
							builder = this.documentStates.ToBuilder();
						}

						builder[newDocumentState.Id.Kind] = newDocumentState;
					}

					if (wasAborted)
					{
						break;
					}
				}

				if (builder == null)
				{
					newMessage = this.With(info: newInfo);
				}
				else
				{
					newMessage = this.With(info: newInfo, documentStates: builder.ToImmutable());
				}
			}

			return visitor.VisitLeave(this, newMessage);
		}

		#region IEnumerable<DocumentState> Members

		public IEnumerator<DocumentState> GetEnumerator()
		{
			// The order chosen here also sets the order of Message.Documents and of visitor
			// traversal.
			switch (this.Id.Kind)
			{
				case MessageKind.Request:
					// The Xml message has priority over the Soap message.

					return this.documentStates.Values.OrderBy(x => x.Id.Kind).GetEnumerator();

				case MessageKind.Response:
					// The Soap message has priority over the Xml message.

					return this.documentStates.Values.OrderBy(x => x.Id.Kind).Reverse().GetEnumerator();

				default:
					throw new NotImplementedException();
			}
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
			return string.Format("{0}[{1}]", this.GetType().Name, this.Id);
		}

		/// <summary>
		/// Null states are skipped, so a message may have only one or neither of the two documents.
		/// </summary>
		private static IEnumerable<DocumentState> ToEnumerable(DocumentState xmlDocumentState, DocumentState soapDocumentState)
		{
			if (xmlDocumentState != null)
			{
				yield return xmlDocumentState;
			}

			if (soapDocumentState != null)
			{
				yield return soapDocumentState;
			}
		}

		private static ImmutableDictionary<DocumentKind, DocumentState> ToImmutable(IEnumerable<DocumentState> documentStates)
		{
			return ImmutableDictionary.CreateRange(documentStates.Select(s => new KeyValuePair<DocumentKind, DocumentState>(s.Id.Kind, s)));
		}

		/// <summary>
		/// Null arguments keep current values; identical references return this, which is how
		/// Accept and BundleState detect an unchanged message.
		/// </summary>
		private MessageState With(MessageInfo info = null, ImmutableDictionary<DocumentKind, DocumentState> documentStates = null)
		{
			var newInfo = info ?? this.info;
			var newDocumentStates = documentStates ?? this.documentStates;

			if (newInfo == this.info && newDocumentStates == this.documentStates)
			{
				return this;
			}

			return new MessageState(newInfo, newDocumentStates);
		}
	}
}
