/*
 * Describes where a document sits in a Swissdec exchange: request kind and receiver (held together
 * as a RequestKey), request index, message kind, ticks, document kind and name, plus an optional
 * scheme. Instances are immutable; With and Set return either this or a new copy. Equality,
 * hashing and ordering ignore Scheme and DocumentName. The ordering groups documents by request,
 * then message, then time, then kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quanotra.Swissdec.Storage
{
	public sealed class DocumentNameInfo : IEquatable<DocumentNameInfo>, IComparable<DocumentNameInfo>
	{
		#region Public implementation

		public static bool operator ==(DocumentNameInfo left, DocumentNameInfo right)
		{
			return EqualityComparer<DocumentNameInfo>.Default.Equals(left, right);
		}

		public static bool operator !=(DocumentNameInfo left, DocumentNameInfo right)
		{
			return !(left == right);
		}

		/// <summary>
		/// Takes every value explicitly; a null name is stored as StoreName.Empty by the full
		/// constructor.
		/// </summary>
		public static DocumentNameInfo Create(
			IDocumentScheme scheme,
			RequestKind requestKind,
			MessageKind messageKind,
			DocumentKind documentKind,
			StoreReceiverId specificReceiverId,
			int? requestIndex,
			long? documentTicks,
			StoreName documentName
			)
		{
			return new DocumentNameInfo(
				scheme,
				requestKind,
				messageKind,
				documentKind,
				specificReceiverId,
				requestIndex,
				documentTicks,
				documentName
			);
		}

		/// <summary>
		/// A template has no scheme, ticks or name; those are filled in later through With or Set.
		/// </summary>
		public static DocumentNameInfo CreateBuildTemplate(
			RequestKind requestKind,
			MessageKind messageKind,
			DocumentKind documentKind,
			StoreReceiverId specificReceiverId = null,
			int? requestIndex = null
			)
		{
			return new DocumentNameInfo(
				null,
				requestKind,
				messageKind,
				documentKind,
				specificReceiverId,
				requestIndex
			);
		}

		/// <summary>
		/// Rebuilds the info from a stored id by reading request kind, receiver and index from its
		/// bundle and the message kind from its message.
		/// </summary>
		public static DocumentNameInfo FromDocument(IDocumentScheme scheme, DocumentId id)
		{
			return new DocumentNameInfo(
				scheme,
				id.BundleId.RequestKind,
				id.MessageId.Kind,
				id.Kind,
				id.BundleId.SpecificReceiverId,
				id.BundleId.Index,
				id.Ticks,
				id.Name
			);
		}

		public IDocumentScheme Scheme { get; private set; }
		public RequestKind RequestKind { get { return RequestKey.RequestKind; } }
		public RequestKey RequestKey { get; private set; }
		public int? RequestIndex { get; private set; }
		public StoreReceiverId StoreReceiverId { get { return RequestKey.SpecificReceiverId; } }
		public MessageKind MessageKind { get; private set; }
		public DocumentKind DocumentKind { get; private set; }
		public long? DocumentTicks { get; private set; }
		public StoreName DocumentName { get; private set; }

		public override string ToString()
		{
			return string.Join(" - ", ToStringAtomsWithName(string.Join(".", ToStringAtoms)));
		}

		public override int GetHashCode()
		{
			// Parts are combined with XOR. A null receiver adds nothing to the hash, whereas a
			// null index or null ticks still contributes its value's hash.
			return GetHashCodeAtoms.Aggregate(0, (x, y) => x ^ y);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as DocumentNameInfo);
		}

		/// <summary>
		/// Scheme and DocumentName are not compared, so two infos that differ only in name are
		/// equal.
		/// </summary>
		public bool Equals(DocumentNameInfo other)
		{
			return ReferenceEquals(this, other)
				|| (other != null
				&& RequestKind == other.RequestKind
				&& Object.Equals(StoreReceiverId, other.StoreReceiverId)
				&& RequestIndex.Equals(other.RequestIndex)
				&& MessageKind == other.MessageKind
				&& DocumentTicks.Equals(other.DocumentTicks)
				&& DocumentKind == other.DocumentKind);
		}

		/// <summary>
		/// Keys are compared in the order request kind, receiver, index, message kind, ticks,
		/// document kind; a null other sorts first.
		/// </summary>
		public int CompareTo(DocumentNameInfo other)
		{
			if (other == null)
			{
				return 1;
			}
			else
			{
				int c = Comparer<RequestKind>.Default.Compare(RequestKind, other.RequestKind);

				if (c == 0)
				{
					c = Comparer<StoreReceiverId>.Default.Compare(StoreReceiverId, other.StoreReceiverId);
					if (c == 0)
					{
						c = Comparer<int?>.Default.Compare(RequestIndex, other.RequestIndex);
						if (c == 0)
						{
							c = Comparer<MessageKind>.Default.Compare(MessageKind, other.MessageKind);
							if (c == 0)
							{
								c = Comparer<long?>.Default.Compare(DocumentTicks, other.DocumentTicks);
								if (c == 0)
								{
									c = Comparer<DocumentKind>.Default.Compare(DocumentKind, other.DocumentKind);
									// Only the final key is reversed for responses. For example,
									// two Response infos that are equal up to ticks and whose
									// kinds compare as -1 return 1.
									if (MessageKind == MessageKind.Response)
									{
										c = -c;
									}
								}
							}
						}
					}
				}

				return c;
			}
		}

		/// <summary>
		/// Null arguments keep the current values, so With cannot clear the index, ticks or name.
		/// Use Set for that.
		/// </summary>
		public DocumentNameInfo With(RequestKind? requestKind = null, int? requestIndex = null, long? documentTicks = null, StoreName? documentName = null)
		{
			RequestKind newRequestKind = requestKind ?? RequestKind;
			int? newRequestIndex = requestIndex ?? RequestIndex;
			long? newDocumentTicks = documentTicks ?? DocumentTicks;
			StoreName newDocumentName = documentName ?? DocumentName;

			if (newRequestKind == RequestKind
				&& newRequestIndex == RequestIndex
				&& newDocumentTicks == DocumentTicks
				&& newDocumentName == DocumentName)
			{
				return this;
			}
			else
			{
				return new DocumentNameInfo(Scheme, newRequestKind, MessageKind, DocumentKind, StoreReceiverId, newRequestIndex, newDocumentTicks, newDocumentName);
			}
		}

		/// <summary>
		/// Set overwrites all three values, including with null. A null name still becomes
		/// StoreName.Empty, so a later Set with null and an empty name will not compare equal and
		/// returns a new copy.
		/// </summary>
		public DocumentNameInfo Set(int? requestIndex, long? documentTicks, StoreName? documentName)
		{
			if (requestIndex == RequestIndex && documentTicks == DocumentTicks && documentName == DocumentName)
			{
				return this;
			}
			else
			{
				return new DocumentNameInfo(Scheme, RequestKind, MessageKind, DocumentKind, StoreReceiverId, requestIndex, documentTicks, documentName);
			}
		}

		#endregion

		/// <summary>
		/// Used for build templates: ticks and name are left unset, so the name becomes
		/// StoreName.Empty.
		/// </summary>
		private DocumentNameInfo(
			IDocumentScheme scheme, RequestKind requestKind, MessageKind messageKind, DocumentKind documentKind, StoreReceiverId specificReceiverId = null, int? requestIndex = null
		)
			: this(
				scheme, requestKind, messageKind, documentKind, specificReceiverId, requestIndex, null, null)
		{ }

		private DocumentNameInfo(
			IDocumentScheme scheme,
			RequestKind requestKind,
			MessageKind messageKind,
			DocumentKind documentKind,
			StoreReceiverId specificReceiverId,
			int? requestIndex,
			long? documentTicks,
			StoreName? documentName
			)
		{
			this.Scheme = scheme;
			this.RequestKey = new RequestKey(requestKind, specificReceiverId);
			this.MessageKind = messageKind;
			this.DocumentKind = documentKind;
			this.RequestIndex = requestIndex;
			this.DocumentTicks = documentTicks;
			this.DocumentName = documentName ?? StoreName.Empty;
		}

		#region Private implementation

		/// <summary>
		/// ToString joins these pieces with " - ", so a non-empty name is appended as " - 'name'"
		/// after the dotted atoms.
		/// </summary>
		IEnumerable<string> ToStringAtomsWithName(string prefix)
		{
			yield return prefix;

			if (!string.IsNullOrEmpty((string)DocumentName))
			{
				yield return "'" + (string)DocumentName + "'";
			}
		}

		/// <summary>
		/// Optional parts are skipped when absent. A present scheme adds "v" plus its revision at
		/// the end, for example "v3".
		/// </summary>
		IEnumerable<string> ToStringAtoms
		{
			get
			{
				yield return RequestKind.ToString();

				if (StoreReceiverId != null)
				{
					yield return StoreReceiverId.ToString();
				}

				if (RequestIndex.HasValue)
				{
					yield return RequestIndex.Value.ToString();
				}

				yield return MessageKind.ToString();

				if (DocumentTicks.HasValue)
				{
					yield return DocumentTicks.Value.ToString();
				}

				yield return DocumentKind.ToString();

				if (Scheme != null)
				{
					yield return $"v{Scheme.Revision}";
				}
			}
		}

		IEnumerable<int> GetHashCodeAtoms
		{
			get
			{
				yield return RequestKind.GetHashCode();

				if (StoreReceiverId != null)
				{
					yield return StoreReceiverId.GetHashCode();
				}

				yield return RequestIndex.GetHashCode();
				yield return MessageKind.GetHashCode();
				yield return DocumentKind.GetHashCode();
				yield return DocumentTicks.GetHashCode();
			}
		}

		#endregion
	}

	public static class DocumentNameInfoExtensions
	{
		/// <summary>
		/// Only XML documents can qualify, and only when they are responses or belong to an initial
		/// request.
		/// </summary>
		public static bool DocumentMayContainRelevantInfo(this DocumentNameInfo self)
		{
			return self.DocumentKind == DocumentKind.Xml
				&& (self.MessageKind == MessageKind.Response || self.RequestKind.IsInitial());
		}

		/// <summary>
		/// Self must be a request. The other info's message kind and ticks are not checked, so a
		/// response with the same request kind, receiver, index and document kind matches.
		/// </summary>
		public static bool IsAssociatedRequest(this DocumentNameInfo self, DocumentNameInfo other)
		{
			return other != null
				&& self.RequestKind == other.RequestKind
				&& self.MessageKind == MessageKind.Request
				&& Object.Equals(self.StoreReceiverId, other.StoreReceiverId)
				&& self.RequestIndex.Equals(other.RequestIndex)
				&& self.DocumentKind == other.DocumentKind;
		}
	}
}
