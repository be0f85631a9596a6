/*
 * Office info held in memory rather than in XML: a version, plus a DomainId and an instance name
 * supplied by subclasses, together form the ReceiverId. Comment is always empty and Comments is
 * always null. The XML-facing members Root, RootSdTag, RootSdcTag and RootSdstTag throw
 * NotSupportedException, so callers must not treat this as XML data.
 */
using System;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public abstract class VOfficeInfo : IOfficeInfo
	{
		public abstract DomainId DomainId { get; }

		protected abstract string InstanceName { get; }

		public VOfficeInfo(ElmVersion version)
		{
			Version = version;
		}


		public ReceiverId InstanceId
		{
			get
			{
				return new ReceiverId(DomainId, InstanceName);
			}
		}

		public INotifications Comment
		{
			get
			{
				return Notifications.Empty;
			}
		}

		public string Comments
		{
			get
			{
				return null;
			}
		}

		public ElmVersion Version { get; private set; }

		public decimal DecimalVersion
		{
			get
			{
				return ElmVersions.ToDecimal(Version);
			}
		}

		public XElement Root
		{
			get
			{
				throw new System.NotSupportedException();
			}
		}

		public SdTag RootSdTag
		{
			get
			{
				throw new System.NotSupportedException();
			}
		}

		public SdcTag RootSdcTag
		{
			get
			{
				throw new System.NotSupportedException();
			}
		}

		public SdstTag RootSdstTag
		{
			get
			{
				throw new System.NotSupportedException();
			}
		}


		/// <summary>
		/// Prefixes the indent's margin to ToString, so any override of ToString also changes this
		/// output.
		/// </summary>
		public string ToString(Alririo.IIndent indent)
		{
			return indent.Margin + ToString();
		}

		public override string ToString()
		{
			return InstanceId.ToString();
		}
	}
}
