/*
 * Identifies a SUA service by configuration and store location. It also carries the CAB reference
 * and the owning services object, which the service reads its scheduler from. Equality and hashing
 * use only ConfigurationId and Location, so the id can key a repository.
 */
using System;
using System.Collections.Generic;

using Alririo;

using Quanotra.Swissdec;
using Quanotra.Swissdec.Storage;



namespace Sua.Services
{
	public class SuaServiceId
		: IEquatable<SuaServiceId>
	{
		public SuaServiceId(ConfigurationId configurationId, string cabReferenceId, IStoreNodeLocation location, ISuaServices services)
		{
			this.ConfigurationId = configurationId;
			this.CabReferenceId  = cabReferenceId;
			this.Location        = location;
			this.Services        = services;
		}


		public ConfigurationId              ConfigurationId { get; }
		public string                       CabReferenceId  { get; }
		public IStoreNodeLocation           Location        { get; }
		public ISuaServices                 Services        { get; }



		/// <summary>
		/// Only the location appears, so ids differing in configuration can print the same.
		/// </summary>
		public override string ToString() => this.Location.ToString();



		public override bool Equals(object obj)
		{
			return this.Equals(obj as SuaServiceId);
		}


		/// <summary>
		/// Null gives false. CabReferenceId and Services are ignored, so ids differing only in
		/// those compare equal.
		/// </summary>
		public bool Equals(SuaServiceId other)
		{
			return
				other               != null                                                                    &&
				EqualityComparer<ConfigurationId>.Default.Equals(this.ConfigurationId, other.ConfigurationId)  &&
				EqualityComparer<IStoreNodeLocation>.Default.Equals(this.Location, other.Location);
		}


		/// <summary>
		/// Hashes the same two fields Equals compares, so equal ids always hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			var hash = -308126110;

			hash = hash * -1521134295 + EqualityComparer<ConfigurationId>.Default.GetHashCode(this.ConfigurationId);
			hash = hash * -1521134295 + EqualityComparer<IStoreNodeLocation>.Default.GetHashCode(this.Location);

			return hash;
		}


		/// <summary>
		/// EqualityComparer.Default treats two nulls as equal and one null as unequal before
		/// calling Equals.
		/// </summary>
		public static bool operator ==(SuaServiceId left, SuaServiceId right)
		{
			return EqualityComparer<SuaServiceId>.Default.Equals(left, right);
		}


		public static bool operator !=(SuaServiceId left, SuaServiceId right)
		{
			return !(left == right);
		}
	}
}
