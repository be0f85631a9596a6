/*
 * Base for the receiver identification classes: it holds Key and Password string children and
 * leaves DomainId, InstanceId and Institution to subclasses. The ordered tags put Key first, then
 * Password, then Institution.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public abstract class ReceiverIdentification : SwissdecData, IReceiverIdentification
	{
		public abstract DomainId DomainId { get; }

		public abstract ReceiverId InstanceId { get; }

		public abstract IReceiverConsumer Institution { get; }

		/// <summary>
		/// Only unpacks Key and Password and chains to the string constructor. credentials must be
		/// non-null, because its members are read before any base constructor runs.
		/// </summary>
		protected ReceiverIdentification(ElmVersion version, SdcTag tag, Credentials credentials)
			: this(version, tag, credentials.Key, credentials.Password)
		{
		}

		protected ReceiverIdentification(ElmVersion version, SdcTag tag, string key, string password)
			: base(version, tag)
		{
			Key = key;
			Password = password;
		}

		protected ReceiverIdentification(XElement element, ElmVersion version)
			: base(element, version)
		{
		}


		public string Key
		{
			get
			{
				return (string) Element(SdTag.Key);
			}
			private set
			{
				SetValue(SdTag.Key, value);
			}
		}

		public string Password
		{
			get
			{
				return (string) Element(SdTag.Password);
			}
			private set
			{
				SetValue(SdTag.Password, value);
			}
		}


		protected override IEnumerable<SdTag> OrderedSdTags
		{
			get
			{
				yield return SdTag.Key;
				yield return SdTag.Password;
				yield return SdTag.Institution;
			}
		}
	}
}
