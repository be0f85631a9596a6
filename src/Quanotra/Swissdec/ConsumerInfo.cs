using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Alririo;

namespace Quanotra.Swissdec
{
	/// <summary>
	/// The ConsumerInfo class provides information about consumers/developpers of software.
	/// </summary>
	public class ConsumerInfo : IEquatable<ConsumerInfo>
	{
		/// <summary>
		/// The last request id used.
		/// </summary>
		static private long LastRequestId;

		/// <summary>
		/// The consumer infos map.
		/// They are stored using the <see cref="ConsumerKind"/> as key.
		/// </summary>
		private static readonly ConcurrentDictionary<ConsumerKind, ConsumerInfo> Map = new ConcurrentDictionary<ConsumerKind, ConsumerInfo>();

		/// <summary>
		/// Salaires is registered at type initialization so the Salaires property and Get work
		/// without an explicit Register call. Its schema versions start at the latest of each
		/// standard.
		/// </summary>
		static ConsumerInfo()
		{
			ConsumerInfo.Map[ConsumerKind.Salaires] = new ConsumerInfo
			(
				ConsumerKind.Salaires,
				"Quanotra SA",
				ConsumerKind.Salaires.GetDescription(),
				"13.0",
				"1034.11",
				"quanotra",
				Standard.Elm.LatestVersion(),
				Standard.Kle.LatestVersion(),
				Standard.Sua.LatestVersion()
			);
		}

		public static bool operator ==(ConsumerInfo left, ConsumerInfo right)
		{
			// The default comparer handles nulls before calling Equals, so comparing null with
			// null gives true without throwing.
			return EqualityComparer<ConsumerInfo>.Default.Equals(left, right);
		}

		public static bool operator !=(ConsumerInfo left, ConsumerInfo right)
		{
			return !(left == right);
		}

		/// <summary>
		/// Gets the consumer info for Quanotra Salaires.
		/// </summary>
		/// <value>The ConsumerInfo for Quanotra Salaires.</value>
		public static ConsumerInfo Salaires => ConsumerInfo.Map[ConsumerKind.Salaires];

		/// <summary>
		/// The consumer of the program's own declarations.
		/// </summary>
		public static ConsumerInfo Default => Salaires;

		/// <summary>
		/// Gets the consumer info for a consumer kind.
		/// </summary>
		/// <param name="consumerKind">Consumer kind.</param>
		/// <returns>The registered ConsumerInfo matching the request</returns>
		public static ConsumerInfo Get(ConsumerKind consumerKind)
		{
			// Throws KeyNotFoundException for a kind that was never registered.
			return ConsumerInfo.Map[consumerKind];
		}

		/// <summary>
		/// Registers a consumer item.
		/// </summary>
		/// <param name="consumerInfo">The consumer info.</param>
		/// <returns>The registered ConsumerInfo matching the request</returns>
		public static ConsumerInfo Register(ConsumerInfo consumerInfo)
		{
			// An equal registration returns the stored instance so callers share one object; a
			// differing one replaces the entry.
			ConsumerInfo existingInfo;

			// Do not overwrite, it can screw up existing XSD namespaces
			if (ConsumerInfo.Map.TryGetValue(consumerInfo.ConsumerKind, out existingInfo) && consumerInfo == existingInfo)
			{
				return existingInfo;
			}

			return ConsumerInfo.Map[consumerInfo.ConsumerKind] = consumerInfo;
		}

		/// <summary>
		/// Generates the next request id.
		/// </summary>
		/// <returns>The next request id.</returns>
		public static string NextRequestId()
		{
			var ticks = DateTime.UtcNow.Ticks;

			// Spins until the clock moves past the last issued tick, so two calls in the same tick
			// still get distinct ids. The read and the exchange are separate steps, so concurrent
			// callers can still race to the same tick.
			while (Interlocked.Read(ref ConsumerInfo.LastRequestId) == ticks)
			{
				ticks = DateTime.UtcNow.Ticks;
			}

			Interlocked.Exchange(ref ConsumerInfo.LastRequestId, ticks);

			// With ticks 638000000000000000 the id is "EPSI-638000000000000000".
			return $"EPSI-{ticks}";
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ConsumerInfo"/> class.
		/// </summary>
		/// <param name="consumerKind">Machine-based consumer kind.</param>
		/// <param name="producer">Producing conmpany name.</param>
		/// <param name="name">Consumer resp. software name.</param>
		/// <param name="version">Software version.</param>
		/// <param name="certificate">Consumer resp. software certificate.</param>
		/// <param name="monitoringId">Consumer resp. software monitoring id.</param>
		/// <param name="elmVersion">XML schema version used by Elm.</param>
		/// <param name="kleVersion">XML schema version used by Kle.</param>
		/// <param name="suaVersion">XML schema version used by Sua.</param>
		public ConsumerInfo(ConsumerKind consumerKind, string producer, string name, string version, string certificate, string monitoringId, decimal elmVersion, decimal kleVersion, decimal suaVersion)
		{
			this.ConsumerKind = consumerKind;
			this.Producer = producer;
			this.Name = name;
			this.Version = version;
			this.Certificate = certificate;
			this.MonitoringId = monitoringId;
			this.ElmVersion = elmVersion;
			this.KleVersion = kleVersion;
			this.SuaVersion = suaVersion;
		}

		/// <summary>
		/// Gets the consumer's kind.
		/// </summary>
		/// <value>The consumer kind.</value>
		public ConsumerKind ConsumerKind
		{
			get;
		}

		/// <summary>
		/// Gets the producing name of the company.
		/// </summary>
		/// <value>The producing name.</value>
		/// <remarks>
		/// Not sure when this is used since we already have the producing software name and producing software version.
		/// </remarks>
		public string Producer
		{
			get;
		}

		/// <summary>
		/// Gets the name of the consumer.
		/// </summary>
		/// <value>The consumer name.</value>
		public string Name
		{
			get;
		}

		/// <summary>
		/// Gets the version of the consumer.
		/// </summary>
		/// <value>The consumer version.</value>
		public string Version
		{
			get;
		}

		/// <summary>
		/// Gets the consumer's certificate.
		/// </summary>
		/// <value>The consumer certificate.</value>
		public string Certificate
		{
			get;
		}

		/// <summary>
		/// Gets the consumer's monitoring id.
		/// </summary>
		/// <value>The monitoring id.</value>
		public string MonitoringId
		{
			get;
		}

		/// <summary>
		/// Gets the XML schema version used by ELM.
		/// </summary>
		/// <value>The XML schema version used by ELM.</value>
		public decimal ElmVersion
		{
			get;
		}

		/// <summary>
		/// Gets the XML schema version used by KLE.
		/// </summary>
		/// <value>The XML schema version used by KLE.</value>
		public decimal KleVersion
		{
			get;
		}

		/// <summary>
		/// Gets the XML schema version used by SUA.
		/// </summary>
		/// <value>The XML schema version used by SUA.</value>
		public decimal SuaVersion
		{
			get;
		}

		/// <summary>
		/// Gets the version used by a given consumer configuration.
		/// </summary>
		/// <param name="configuration">Consumer configuration.</param>
		/// <returns>The version for the standardization declination.</returns>
		public decimal GetStandardVersion(Configuration configuration)
		{
			switch (configuration.ToStandard())
			{
				case Standard.Elm:
					return this.ElmVersion;
				case Standard.Kle:
					return this.KleVersion;
				case Standard.Sua:
					return this.SuaVersion;
				default:
					throw new NotImplementedException();
			}
		}

		public IUserAgent GetUserAgent(Configuration configuration)
		{
			switch (configuration.ToStandard())
			{
				case Standard.Elm:
					return new UserAgent(this, this.ElmVersion);
				case Standard.Kle:
					return new UserAgent(this, this.KleVersion);
				case Standard.Sua:
					return new UserAgent(this, this.SuaVersion);
				default:
					throw new NotImplementedException();
			}
		}

		public string GetMonitoringId(Configuration configuration)
		{
			// [E60640 [PIV & ELMPRO] Eine Identifizierung des User ist nicht möglich!]
			// For ShowCase we use a constant monitoring id, known by Swissdec
			// so it will be correctly identifyable in the ELMpiv logs.
			if (configuration == Configuration.ShowCase)
			{
				return "demo";
			}

			// [E60656 [ELMPRO] Monitoring-ID überschreiben]
			// Swissdec forgot to provide a debug monitoring id.
			if (configuration.IsDebug())
			{
				// Only debug configurations may override the monitoring id from the environment;
				// release keeps the registered value.
				var envVarId = Environment.GetEnvironmentVariable("SD_MONITORING_ID");

				// An empty but set variable is still returned as the id.
				if (envVarId != null)
				{
					return envVarId;
				}
			}

			return this.MonitoringId;
		}

		public ConsumerInfo WithElmVersion(decimal elmVersion)
		{
			// Returns the same instance when nothing changes, so an equal registration keeps its
			// identity.
			if (elmVersion == this.ElmVersion)
			{
				return this;
			}

			return new ConsumerInfo(this.ConsumerKind, this.Producer, this.Name, this.Version, this.Certificate, this.MonitoringId, elmVersion, // <-
																																				this.KleVersion,
				this.SuaVersion);
		}

		public ConsumerInfo WithKleVersion(decimal kleVersion)
		{
			if (kleVersion == this.KleVersion)
			{
				return this;
			}

			return new ConsumerInfo(this.ConsumerKind, this.Producer, this.Name, this.Version, this.Certificate, this.MonitoringId, this.ElmVersion, kleVersion, // <-
																																								this.SuaVersion);
		}

		public ConsumerInfo WithSuaVersion(decimal suaVersion)
		{
			if (suaVersion == this.SuaVersion)
			{
				return this;
			}

			return new ConsumerInfo(this.ConsumerKind, this.Producer, this.Name, this.Version, this.Certificate, this.MonitoringId, this.ElmVersion, this.KleVersion, suaVersion); // <-
		}

		private class UserAgent : IUserAgent
		{
			private readonly ConsumerInfo consumerInfo;

			/// <summary>
			/// The agent reads producer, name, version and certificate through the consumer info
			/// but fixes the standard version chosen by the caller.
			/// </summary>
			public UserAgent(ConsumerInfo consumerInfo, decimal standardVersion)
			{
				this.consumerInfo = consumerInfo;
				this.StandardVersion = standardVersion;
			}

			public string Producer
			{
				get
				{
					return this.consumerInfo.Producer;
				}
			}

			public string Name
			{
				get
				{
					return this.consumerInfo.Name;
				}
			}

			public string Version
			{
				get
				{
					return this.consumerInfo.Version;
				}
			}

			public string Certificate
			{
				get
				{
					return this.consumerInfo.Certificate;
				}
			}

			public decimal StandardVersion
			{
				get;
			}
		}

		#region Equality Members

		public override bool Equals(object obj)
		{
			return this.Equals(obj as ConsumerInfo);
		}

		/// <summary>
		/// Every field takes part, so changing any schema version makes a new, unequal consumer
		/// info, which Register then stores over the old one.
		/// </summary>
		public bool Equals(ConsumerInfo other)
		{
			return other != null &&
				   this.ConsumerKind == other.ConsumerKind &&
				   this.Producer == other.Producer &&
				   this.Name == other.Name &&
				   this.Version == other.Version &&
				   this.Certificate == other.Certificate &&
				   this.MonitoringId == other.MonitoringId &&
				   this.ElmVersion == other.ElmVersion &&
				   this.KleVersion == other.KleVersion &&
				   this.SuaVersion == other.SuaVersion;
		}

		public override int GetHashCode()
		{
			// Combines the same fields that Equals compares, so equal infos hash alike; the
			// multiplication may overflow and wrap, which is fine for a hash.
			var hashCode = -1039840104;
			hashCode = hashCode * -1521134295 + EqualityComparer<ConsumerKind>.Default.GetHashCode(this.ConsumerKind);
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.Producer);
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.Name);
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.Version);
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.Certificate);
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.MonitoringId);
			hashCode = hashCode * -1521134295 + this.ElmVersion.GetHashCode();
			hashCode = hashCode * -1521134295 + this.KleVersion.GetHashCode();
			hashCode = hashCode * -1521134295 + this.SuaVersion.GetHashCode();
			return hashCode;
		}

		#endregion

		#region IStringify Members

		public override string ToString()
		{
			return $"{this.Name} v{this.Version}, CERT {this.Certificate}, ELM v{this.ElmVersion}, KLE v{this.KleVersion}, SUA v{this.SuaVersion}";
		}

		#endregion
	}
}
