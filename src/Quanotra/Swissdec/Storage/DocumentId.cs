/*
 * Identifies one stored document inside a message. Store, drawer, case, bundle, location and path
 * are all reached through the owning MessageId. Identity rests solely on a Guid, so kind, ticks
 * and name can change through With without changing which document this is.
 */
using Alririo;
using System;
using System.Security.Permissions;

namespace Quanotra.Swissdec.Storage
{
	[Serializable]
	public class DocumentId : IEquatable<DocumentId>
	{
		/// <summary>
		/// Every public constructor draws a fresh Guid, so two ids built from identical values are
		/// never equal.
		/// </summary>
		public DocumentId(MessageId messageId, DocumentNameInfo nameInfo)
			: this(messageId, nameInfo.DocumentKind, nameInfo.DocumentTicks, nameInfo.DocumentName, Guid.NewGuid())
		{
			//Do nothing
		}

		public DocumentId(MessageId messageId, DocumentKind documentKind, long? documentTicks, StoreName documentName)
			: this(messageId, documentKind, documentTicks, documentName, Guid.NewGuid())
		{
			//Do nothing
		}

		public StoreId StoreId
		{
			get { return messageId.StoreId; }
		}

		public DrawerId DrawerId
		{
			get { return messageId.DrawerId; }
		}

		public CaseId CaseId
		{
			get { return messageId.CaseId; }
		}

		public BundleId BundleId
		{
			get { return messageId.BundleId; }
		}

		public MessageId MessageId
		{
			get { return messageId; }
		}

		public Guid Guid
		{
			get { return guid; }
		}

		public DocumentKind Kind
		{
			get { return kind; }
		}

		public long? Ticks
		{
			get { return ticks; }
		}

		public StoreName Name
		{
			get { return name; }
		}

		public IStoreLeafLocation Location
		{
			// The document's leaf is the message location's subleaf named by Name.
			get { return messageId.Location.GetSubleaf((string)Name); }
		}

		public string RelativePath
		{
			get { return StoreNamingServiceRepository.NamingService.Combine(messageId.RelativePath, (string)Name); }
		}

		/// <summary>
		/// A null argument keeps the current value, so With can change ticks or name but never
		/// clear them back to null. Kind and Guid are always carried over, so the copy stays equal
		/// to this id.
		/// </summary>
		public DocumentId With(MessageId messageId = null, long? documentTicks = null, StoreName? documentName = null)
		{
			var newMessageId = messageId ?? this.messageId;
			var newName = documentName ?? Name;
			var newTicks = documentTicks ?? Ticks;

			// The message is compared by reference, so an equal but distinct MessageId still
			// produces a new copy.
			if (ReferenceEquals(newMessageId, this.messageId) && newName == Name && newTicks == Ticks)
			{
				return this;
			}
			else
			{
				return new DocumentId(newMessageId, Kind, newTicks, newName, Guid);
			}
		}

		public override string ToString()
		{
			// Output is the message's text followed by the kind, such as "<message>.Xml"; only the
			// kind is shown when there is no message.
			return MessageId == null
				? Label
				: $"{MessageId}.{Label}";
		}

		/// <summary>
		/// Hash and equality use only the Guid, matching how the constructors and With assign it.
		/// </summary>
		public override int GetHashCode()
		{
			return Guid.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as DocumentId);
		}

		public bool Equals(DocumentId other)
		{
			return other != null
				&& Guid == other.Guid;
		}

		DocumentId(MessageId messageId, DocumentKind documentKind, long? documentTicks, StoreName documentName, Guid id)
		{
			this.messageId = messageId;
			this.guid = id;
			this.kind = documentKind;
			this.ticks = documentTicks;
			this.name = documentName;
		}

		string Label
		{
			get
			{
				return Kind.ToString();
			}
		}

		readonly MessageId messageId;
		readonly Guid guid;
		/// <summary>
		/// Unlike messageId and guid these fields are not readonly, but nothing shown writes them
		/// outside the constructor.
		/// </summary>
		DocumentKind kind;
		Nullable<long> ticks;
		StoreName name;
	}
}
