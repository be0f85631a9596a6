/*
 * Base for XML-backed receiver descriptions. Subclasses supply a DomainId and the strings that
 * make up an instance name, and this class combines them into a ReceiverId through
 * ReceiverId.CanonicalizeInstanceName. The Comment tag is read differently depending on the
 * version.
 */
using Alririo;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public abstract class ReceiverInfo : SwissdecData, IReceiverInfo
	{
		public abstract DomainId DomainId { get; }

		public ReceiverInfo(ElmVersion version, SdTag tag)
			: base(version, tag)
		{
		}

		public ReceiverInfo(XElement element, ElmVersion version)
			: base(element, version)
		{
		}


		public ReceiverId InstanceId
		{
			get
			{
				return new ReceiverId(DomainId, InstanceName);
			}
		}

		/// <summary>
		/// From V4 the comment is read as notifications. Below V4 this property throws and Comments
		/// must be used instead, while Comments in turn throws from V4 on.
		/// </summary>
		public INotifications Comment
		{
			get
			{
				if (Version < Swissdec.ElmVersion.V4)
				{
					throw PropertyNotAvailableException(SdTag.Comment);
				}
				return GetNotifications(SdTag.Comment);
			}
		}

		public string Comments
		{
			get
			{
				if (Version >= Swissdec.ElmVersion.V4)
				{
					throw PropertyNotAvailableException(SdTag.Comment);
				}
				return (string)Element(SdTag.Comment);
			}
		}

		protected abstract IEnumerable<string> InstanceNameAtoms { get; }


		public override string ToString()
		{
			return string.Format("{0}[{1}]", GetType().Name, InstanceName);
		}


		private string InstanceName
		{
			get
			{
				return ReceiverId.CanonicalizeInstanceName(InstanceNameAtoms);
			}
		}
	}
}
