/*
 * Identifies one message within a bundle and exposes the bundle's store, drawer, case, location
 * and path. Identity is a Guid, so rebasing onto another bundle with With keeps the message equal
 * to itself.
 */
using System;

namespace Quanotra.Swissdec.Storage
{
	[Serializable]
	public class MessageId : IEquatable<MessageId>
	{
		/// <summary>
		/// Each call draws a new Guid, so separately built ids are never equal even when the bundle
		/// and kind match.
		/// </summary>
		public MessageId(BundleId bundleId, MessageKind messageKind)
			: this(bundleId, messageKind, Guid.NewGuid())
		{ }

		public StoreId StoreId
		{
			get { return bundleId.StoreId; }
		}

		public DrawerId DrawerId
		{
			get { return bundleId.DrawerId; }
		}

		public CaseId CaseId
		{
			get { return bundleId.CaseId; }
		}

		public BundleId BundleId
		{
			get { return bundleId; }
		}

		public Guid Id
		{
			get { return id; }
		}

		public MessageKind Kind
		{
			get { return kind; }
		}

		public IStoreNodeLocation Location
		{
			get { return bundleId.Location; }
		}

		public string RelativePath
		{
			get { return bundleId.RelativePath; }
		}

		/// <summary>
		/// A null argument keeps the current bundle. A different bundle reference yields a copy
		/// with the same kind and Guid.
		/// </summary>
		public MessageId With(BundleId bundleId = null)
		{
			var newBundleId = bundleId ?? this.bundleId;

			if (ReferenceEquals(newBundleId, this.bundleId))
			{
				return this;
			}
			else
			{
				return new MessageId(newBundleId, kind, id);
			}
		}

		public override string ToString()
		{
			// Output is the bundle's text followed by the kind; only the kind is shown when there
			// is no bundle.
			return BundleId == null
				? Label
				: $"{BundleId}.{Label}";
		}

		/// <summary>
		/// Hash and equality use only the Guid.
		/// </summary>
		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as MessageId);
		}

		public bool Equals(MessageId other)
		{
			return other != null
				&& Id == other.Id;
		}

		MessageId(BundleId bundleId, MessageKind messageKind, Guid id)
		{
			this.bundleId = bundleId;
			this.kind = messageKind;
			this.id = id;
		}

		string Label
		{
			get { return Kind.ToString(); }
		}

		readonly BundleId bundleId;
		readonly Guid id;
		readonly MessageKind kind;
	}
}
