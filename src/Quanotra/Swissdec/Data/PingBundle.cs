/*
 * Pairs a ping request with its response and records the round-trip latency against the local
 * clock. Validate checks that both system times agree, using DualTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alririo;

namespace Quanotra.Swissdec.Data
{
	public struct PingBundle
	{
		public PingBundle(PingRequest request, PingResponse response, ITimeService localTimeService)
		{
			Request = request;
			Response = response;
			// The latency is local now minus the time stamped on the request. Example: a request
			// stamped 10:00:00 and now at 10:00:02 give 2 seconds. A null request throws here.
			Latency = localTimeService.Now.LocalDateTime - request.SystemDateTime;
		}

		public PingRequest Request { get; }

		public PingResponse Response { get; }

		public TimeSpan Latency { get; }

		/// <summary>
		/// Without a response there is nothing to compare, so no check is made. The bundle itself
		/// is returned so the call can be chained.
		/// </summary>
		public PingBundle Validate()
		{
			if (Response != null)
			{
				TimeMismatchException.Validate(DualTime);
			}

			return this;
		}

		public override string ToString()
		{
			return string.Join(Environment.NewLine, ToStringAtoms);
		}

		/// <summary>
		/// The response line comes before the request line; a null side is left out.
		/// </summary>
		private IEnumerable<string> ToStringAtoms
		{
			get
			{
				if (Response != null)
				{
					yield return $"Response: {Response.ToStringInline()}";
				}

				if (Request != null)
				{
					yield return $"Request: {Request.ToStringInline()}";
				}
			}
		}

		/// <summary>
		/// Reads both times, so it needs a non-null request and response.
		/// </summary>
		private DualTime DualTime => new DualTime(Request.SystemDateTime, Response.SystemDateTime);
	}
}
