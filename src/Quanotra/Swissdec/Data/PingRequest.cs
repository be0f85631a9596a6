/*
 * Creates ping requests in a version-specific form and parses them back from XML. V3 and V4 differ
 * in where the system time lives: V3 keeps it in a plain property, V4 in an XML element. The
 * Create methods choose the form from an explicit version or from the document root.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public abstract class PingRequest : ControlRequest
	{
		/// <summary>
		/// Only V3 and V4 are supported; any other version throws NotImplementedException.
		/// </summary>
		public static PingRequest Create(ElmVersion version, DateTime systemDateTime)
		{
			switch (version)
			{
				case ElmVersion.V3:
					return new V3(systemDateTime);

				case ElmVersion.V4:
					return new V4(systemDateTime);

				default:
					throw new NotImplementedException();
			}
		}

		internal static PingRequest Create(XDocument document)
		{
			// The version is read from the document root, so one entry point can parse either
			// form.
			var version = document.Root.Version();

			switch (version)
			{
				case ElmVersion.V3:
					return new V3(document, version);

				case ElmVersion.V4:
					return new V4(document, version);

				default:
					throw new NotImplementedException();
			}
		}

		protected PingRequest(ElmVersion version)
			: base(version, SdstTag.Ping)
		{
		}

		protected PingRequest(XDocument document, ElmVersion version)
			: base(document, version)
		{
		}

		/// <summary>
		/// SystemDateTime is the only ordered child element.
		/// </summary>
		protected override IEnumerable<SdstTag> OrderedSdstTags
		{
			get
			{
				yield return SdstTag.SystemDateTime;
			}
		}

		protected override IEnumerable<SdstTag> AllowedSdstRootTags
		{
			get
			{
				yield return SdstTag.Ping;
			}
		}

		/// <summary>
		/// Each version form decides how the time is stored.
		/// </summary>
		public abstract DateTime SystemDateTime { get; set; }

		/// <summary>
		/// V3 holds the time in an auto-property and never writes it to the XML; when parsed from a
		/// document, the property starts at default(DateTime).
		/// </summary>
		private class V3 : PingRequest
		{
			public V3(DateTime systemDateTime)
				: base(ElmVersion.V3)
			{
				SystemDateTime = systemDateTime;
			}

			internal V3(XDocument document, ElmVersion version)
				: base(document, version)
			{
			}

			public override DateTime SystemDateTime { get; set; }
		}

		/// <summary>
		/// V4 writes the time into the SystemDateTime element at construction and reads it back on
		/// every access.
		/// </summary>
		private class V4 : PingRequest
		{
			public V4(DateTime systemDateTime)
				: base(ElmVersion.V4)
			{
				SetValue(SdstTag.SystemDateTime, systemDateTime);
			}

			internal V4(XDocument document, ElmVersion version)
				: base(document, version)
			{
			}

			public override DateTime SystemDateTime
			{
				get { return (DateTime)Element(SdstTag.SystemDateTime); }
				set { SetValue(SdstTag.SystemDateTime, value); }
			}
		}
	}
}
