/*
 * Identifies a case by drawer, name, settings and Guid, and derives store, location, relative path
 * and configuration from these. Equality and hashing use only the Guid, so ids that differ in
 * drawer or name still compare equal. BestMatches selects a case by its Guid text first and falls
 * back to its relative path.
 */
using Alririo;

using System;
using System.Collections.Generic;
using System.Linq;

using _Swissdec = Quanotra.Swissdec;


namespace Quanotra.Swissdec.Storage
{
	[Serializable]
	public class CaseId : IEquatable<CaseId>
	{
		/// <summary>
		/// Derives the case name from the full names of the drawer and case locations through the
		/// store naming service.
		/// </summary>
		public CaseId(DrawerId drawerId, IStoreNodeLocation caseLocation, _Swissdec.CaseSettings settings, Guid id) : this(drawerId, GetName(drawerId.Location.FullName, caseLocation.FullName), settings, id)
		{
		}

		public CaseId(DrawerId drawerId, StoreName name, _Swissdec.CaseSettings settings, Guid id)
		{
			this.DrawerId = drawerId;

			this.Name = name;
			this.Settings = settings;
			this.Guid = id;
		}

		public DrawerId DrawerId { get; }
		public Guid Guid { get; }
		public StoreName Name { get; }
		public _Swissdec.CaseSettings Settings { get; }

		public StoreId StoreId => this.DrawerId.StoreId;
		public IStoreNodeLocation Location => this.DrawerId.Location.GetSubnode(this.Name);
		public StoreName RelativePath => StoreName.Combine(this.DrawerId.RelativePath, this.Name);
		public _Swissdec.Configuration Configuration => this.Settings.Configuration;

		public bool Match(string wildcardPattern)
		{
			return this.BestMatches(wildcardPattern).Any();
		}

		public IEnumerable<string> BestMatches(string wildcardPattern)
		{
			var regexPattern = wildcardPattern.Wildcard2RegexPattern(true, wildcardPattern.ContainsWildcards());

			// Both Guid formats are tried first, for example 32 digits without hyphens and 36
			// characters with them; the path is tried only when neither matches.
			var matches = new[] { this.Guid.ToString("N"), this.Guid.ToString("D") }.BestMatches(regexPattern);

			if (!matches.Any())
			{
				var path = this.RelativePath.ToString();

				// Offers the path with forward slashes as well, so a pattern may use either
				// separator.
				matches = new[] { path, path.Replace('\\', '/') }.BestMatches(regexPattern);
			}

			return matches.Distinct(System.StringComparer.InvariantCultureIgnoreCase);
		}

		public CaseId With(DrawerId drawerId = null, string name = null)
		{
			var compatibleDrawerId = drawerId ?? this.DrawerId;
			var compatibleName = name ?? this.Name;

			// Returns the same instance when nothing changes; the Guid and settings are always
			// kept.
			if (ReferenceEquals(compatibleDrawerId, this.DrawerId) && compatibleName == this.Name)
			{
				return this;
			}

			return new CaseId(compatibleDrawerId, compatibleName, this.Settings, this.Guid);
		}

		public override string ToString()
		{
			if (this.DrawerId != null)
			{
				return string.Format("{0}.{1}", this.DrawerId, this.Label);
			}

			return this.Label;
		}

		public override int GetHashCode()
		{
			return this.Guid.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as CaseId);
		}

		public bool Equals(CaseId other)
		{
			return other != null && this.Guid == other.Guid;
		}

		private string Label => $"{this.Name}.{this.Settings}";

		private static StoreName GetName(string drawerLocation, string caseLocation)
		{
			var storeName = StoreNamingServiceRepository.NamingService.Dissociate(drawerLocation, caseLocation);
			return storeName;
		}
	}


}
