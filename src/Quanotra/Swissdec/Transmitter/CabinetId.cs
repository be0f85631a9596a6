/*
 * Identifies a cabinet by its reference id and carries what is needed to open it: store location,
 * consumer kind and address, and default case settings. Equality, hashing and both operators look
 * only at ReferenceId. Two ids that point at different store locations still compare equal if
 * their reference ids match.
 */
using Alririo;
using Alririo.Logging;
using Quanotra.Swissdec.Storage;
using Quanotra.Swissdec.Model;
using Paul;
using System;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using Quanotra.Swissdec.Commands;
using System.Collections.Generic;
using System.Collections.Immutable;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Messages;
using System.Collections.Concurrent;

namespace Quanotra.Swissdec.Transmitter
{
	public abstract class CabinetId
		: IEquatable<CabinetId>
    {
		public CabinetId(string referenceId, IStoreNodeLocation storeLocation, ConsumerKind consumerKind, Uri consumerUri, CaseSettings defaultCaseSettings)
		{
			this.ReferenceId        = referenceId;
			this.StoreLocation      = storeLocation;
			this.ConsumerKind       = consumerKind;
			this.ConsumerUri        = consumerUri;
			this.DefaultCaseSettings = defaultCaseSettings;
		}
		
		public string								ReferenceId
		{
			get;
		}
		
		public IStoreNodeLocation					StoreLocation
		{
			get;
		}

		public ConsumerKind							ConsumerKind
		{
			get;
		}

		public Uri									ConsumerUri
		{
			get;
		}
		
		public CaseSettings							DefaultCaseSettings
		{
			get;
		}

		public override string ToString()
		{
			return this.StoreLocation.Name;
		}

		public override bool Equals(object obj)
		{
			return this.Equals (obj as CabinetId);
		}

		/// <summary>
		/// Here, other != null goes through the overloaded operator. The default comparer checks
		/// for null before it calls Equals, so this does not recurse.
		/// </summary>
		public bool Equals(CabinetId other)
		{
			return other != null && this.ReferenceId == other.ReferenceId;
		}

		public override int GetHashCode()
		{
			// Only ReferenceId is hashed, which keeps the hash consistent with Equals. A null
			// ReferenceId hashes to the constant alone.
			return -1212082129 + EqualityComparer<string>.Default.GetHashCode(this.ReferenceId);
		}

		public static bool operator ==(CabinetId left, CabinetId right)
		{
			return EqualityComparer<CabinetId>.Default.Equals(left, right);
		}

		public static bool operator !=(CabinetId left, CabinetId right)
		{
			return !(left == right);
		}
	}
}
