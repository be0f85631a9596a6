using Alririo;

using Newtonsoft.Json;

using System;


namespace Quanotra.Swissdec.Model.Wipc
{
	/// <summary>
	/// Provides the message that is sent between the Quanotra.Swissdec.Client/ Addin and 
	/// the Quanotra.Swissdec.Service.
	/// </summary>
	/// <remarks>
	/// This class does not provide the full Wipc implementation per se, it provides
	/// the content of the information that is sent via the Swissdec middleware pipeline
	/// (i.e. the packet).
	/// </remarks>
	[Serializable]
	public class Packet
		: IEntity
		, IEquatable<IEntity>
	{
		/// <summary>
		/// Each call builds a new header, so packets created here carry the header's own entity id
		/// rather than one supplied by the caller.
		/// </summary>
		public static Packet Create(PayloadKind messageKind)
		{
			return new Packet (messageKind);
		}

		public static Packet<T> Create<T>(PayloadKind messageKind, T content)
		{
			return new Packet<T> (messageKind, content);
		}

		/// <summary>
		/// Parses the specified value and creates a new packet instance for it("ctor.").
		/// </summary>
		/// <param name="value">
		/// The value.
		/// </param>
		/// <returns>
		/// The new packet instance.
		/// </returns>
		public static Packet Parse(string value)
		{
			// The JsonConstructor taking a header is used, so a typed payload in the text is not
			// read here; use Parse<T> to keep it.
			return JsonConvert.DeserializeObject<Packet> (value);
		}

		public static Packet<T> Parse<T>(string value)
		{
			return JsonConvert.DeserializeObject<Packet<T>> (value);
		}
		
		/// <summary>
		/// Used for acknowledgements, which must reuse the id of the packet they answer.
		/// </summary>
		protected Packet(PayloadKind payloadKind, Guid entityId)
			: this (new PacketHeader (payloadKind, entityId))
		{
		}

		protected Packet(PayloadKind payloadKind)
			: this (new PacketHeader (payloadKind))
		{
		}

		[JsonConstructor]
		protected Packet(PacketHeader header)
		{
			this.Header = header;
		}
		
		/// <summary>
		/// Gets the header.
		/// </summary>
		/// <value>
		/// The header.
		/// </value>
		public PacketHeader Header
		{
			get;
		}

		Guid IEntity.EntityId => Header.EntityId;

		/// <summary>
		/// The reply keeps this packet's entity id so the sender's IsAcknowledgeOf can pair the
		/// two.
		/// </summary>
		public Packet CreateAcknowledge()
		{
			return new Packet (PayloadKind.Ack, Header.EntityId);
		}

		/// <summary>
		/// Only meaningful when called on the reply: this packet must be the Ack and other the
		/// original. Throws if other is null.
		/// </summary>
		public bool IsAcknowledgeOf(Packet other)
		{
			return Header.PayloadKind == PayloadKind.Ack && Header.EntityId == other.Header.EntityId;
		}

		public string Serialize(Formatting? formatting = null)
		{
			// Defaults to compact output so a packet stays on one line across the pipeline.
			formatting = formatting ?? Formatting.None;

			return JsonConvert.SerializeObject (this, formatting.Value);
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return string.Format ("Header={0}", this.Header);
		}

		#region Object Override

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// Hash uses the header only, matching Equals, which also ignores any payload.
			return this.Header.GetHashCodeEx ();
		}

		/// <summary>
		/// Determines whether the specified <see cref="object" /> is equal to this instance.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			var other = obj as Packet;

			if (other == null)
			{
				return false;
			}

			// Two packets with the same header are equal here even if one is a typed packet with a
			// payload.
			return object.Equals (this.Header, other.Header);
		}

		#endregion

		bool IEquatable<IEntity>.Equals(IEntity other)
		{
			// Returns false for non-packet entities, since the cast yields null.
			return this.Header.Equals ((other as Packet)?.Header);
		}
	}

	[Serializable]
	public class Packet<T>
		: Packet
	{
		public Packet(PayloadKind payloadKind, T payload)
			: base (payloadKind)
		{
			this.Payload = payload;
		}

		/// <summary>
		/// Gets the payload content.
		/// </summary>
		/// <value>
		/// The payload content.
		/// </value>
		[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
		public T Payload
		{
			get;
			private set;
		}

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return string.Format
			(
				"{0}, {1}={2}",
				base.ToString (),
				nameof (Payload),
				this.Payload
			);
		}

		#region Object Override

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// Payload is combined via GetHashCodeEx, which is used here on a payload that may be
			// null.
			return this.Header.GetHashCodeEx () ^ this.Payload.GetHashCodeEx ();
		}

		/// <summary>
		/// Determines whether the specified <see cref="object" /> is equal to this instance.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			// A plain Packet never equals a Packet<T>, because the cast fails; equality needs the
			// same payload type.
			var other = obj as Packet<T>;

			if (other == null)
			{
				return false;
			}
			else if (!object.Equals (this.Header, other.Header))
			{
				return false;
			}
			else
			{
				return object.Equals (this.Payload, other.Payload);
			}
		}

		#endregion
	

		/// <summary>
		/// Chosen by Json.NET; the parameter name content is matched against the Payload property.
		/// </summary>
		[JsonConstructor]
		private Packet(PacketHeader header, T content)
			: base (header)
		{
			this.Payload = content;
		}
	}

	[Serializable]
	public class PacketHeader
		: Entity
	{
		/// <summary>
		/// No id is passed, so the id comes from the Entity base default constructor.
		/// </summary>
		public PacketHeader(PayloadKind payloadKind)
		{
			this.PayloadKind = payloadKind;
		}

		/// <summary>
		/// Chosen when deserializing so the sent entity id is preserved and acknowledgements still
		/// match.
		/// </summary>
		[JsonConstructor]
		public PacketHeader(PayloadKind payloadKind, Guid entityId)
			: base (entityId)
		{
			this.PayloadKind = payloadKind;
		}
		
		/// <summary>
		/// Gets or sets the payload kind.
		/// </summary>
		/// <value>
		/// The payload kind.
		/// </value>
		[JsonProperty]
		[JsonConverter (typeof (Newtonsoft.Json.Converters.StringEnumConverter))]
		public PayloadKind PayloadKind
		{
			get;
			private set;
		}

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return string.Format
			(
				"{0}, {1}={2}",
				base.ToString (),
				nameof (PayloadKind),
				this.PayloadKind
			);
		}

		#region Object Override

		public override int GetHashCode()
		{
			return base.GetHashCode () ^ this.PayloadKind.GetHashCode ();
		}

		/// <summary>
		/// Same entity id is not enough: an Ack and the packet it answers share an id but differ by
		/// kind, so they are not equal.
		/// </summary>
		public override bool Equals(IEntity other)
		{
			if (base.Equals (other) == false)
			{
				return false;
			}

			return (other as PacketHeader)?.PayloadKind == this.PayloadKind;
		}

		#endregion
	}
}
