using Alririo.Runtime.Remoting.Channels.Wipc;
using Alririo.Runtime.Remoting.Services.Wipc;
using Quanotra.Swissdec.Model.Wipc;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive.Linq;


namespace Quanotra
{
	/// <summary>
	/// Provides a number of methods that can be called by the client code to secure that the
	/// underlying Wipc protocol runs its course.
	/// </summary>
	public static class WipcServiceExtensions
	{
		/// <summary>
		/// Concatenates the wipc packages of type <see cref="Packet"/> to the wipc service and
		/// checks that an <see cref="PayloadKind.Ack"/> response is returned.
		/// </summary>
		/// <param name="self">
		/// The wipc service.
		/// </param>
		/// <param name="packets">
		/// The packages of type <see cref="Packet"/> to concatenate.
		/// </param>
		/// <param name="timeout">
		/// The timeout (optional).
		/// </param>
		/// <returns>
		/// An observable stream of bulk that can be concatenated.
		/// </returns>
		/// <example>
		/// <code><![CDATA[
		/// var bundle = from wipcService in serviceInstanceObserver.WipcService
		/// 			 from bundle in wipcService.Concat(packets)
		/// 			 select bundle;
		/// ]]></code>
		/// </example>
		public static IObservable<WipcBundle<Packet, Packet>> Concat(
			this IWipcService self,
			IObservable<Packet> packets,
			TimeSpan? timeout = null)
		{
			// The acknowledgement check compares only the entity id and the Ack kind, so any reply
			// packet carrying the sent packet's id with kind Ack completes that packet; replies of
			// other kinds do not match.
			return Alririo.WipcServiceExtensions.Concat<Packet, Packet>(
				self,
				packets,
				input => input.Serialize(),
				output => Packet.Parse(output),
				(input, output) => output.IsAcknowledgeOf(input),
				timeout);
		}

		/// <summary>
		/// Typed variant: the payload travels inside the serialized packet, but replies are parsed
		/// as plain packets because only the header is needed to match an acknowledgement.
		/// </summary>
		public static IObservable<WipcBundle<Packet<TPayload>, Packet>> Concat<TPayload>(
			this IWipcService self,
			IObservable<Packet<TPayload>> packets,
			TimeSpan? timeout = null)
		{
			return Alririo.WipcServiceExtensions.Concat<Packet<TPayload>, Packet>(
				self,
				packets,
				input => input.Serialize(),
				output => Packet.Parse(output),
				(input, output) => output.IsAcknowledgeOf(input),
				timeout);
		}

		/// <summary>
		/// Same serialization and acknowledgement rule as Concat; the sequencing difference lies in
		/// the Alririo Repeat overload.
		/// </summary>
		public static IObservable<WipcBundle<Packet, Packet>> Repeat(
			this IWipcService self,
			IObservable<Packet> packets,
			TimeSpan? timeout = null)
		{
			return Alririo.WipcServiceExtensions.Repeat<Packet, Packet>(
				self,
				packets,
				input => input.Serialize(),
				output => Packet.Parse(output),
				(input, output) => output.IsAcknowledgeOf(input),
				timeout);
		}

		/// <summary>
		/// Typed variant of Repeat; replies are again parsed without a payload type.
		/// </summary>
		public static IObservable<WipcBundle<Packet<TPayload>, Packet>> Repeat<TPayload>(
			this IWipcService self,
			IObservable<Packet<TPayload>> packets,
			TimeSpan? timeout = null)
		{
			return Alririo.WipcServiceExtensions.Repeat<Packet<TPayload>, Packet>(
				self,
				packets,
				input => input.Serialize(),
				output => Packet.Parse(output),
				(input, output) => output.IsAcknowledgeOf(input),
				timeout);
		}
	}
}
