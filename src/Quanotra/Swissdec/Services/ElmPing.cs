/*
 * Immutable ping operation for the ELM service. The public constructor stamps a PingRequest with
 * the current local time. CreateRequest turns that request's document into SOAP data. Each With
 * overload returns a new ElmPing that holds either the parsed response or an error, along with the
 * completion time and online flag passed to the base PingOp.
 */
using System;
using Alririo;
using Alririo.Net;
using Alririo.Xml.Security;
using Quanotra.Swissdec.Data;

namespace Quanotra.Swissdec.Services
#pragma warning disable 612
{
	[Obsolete ("Unused with PivService2")]
	public class ElmPing : PingOp
	{
		public ElmPing(ElmVersion version, ITimeService timeService)
			: this (timeService, CreateRequest (version, timeService), null, null, null, null)
		{
		}

		private ElmPing(ITimeService timeService, PingRequest request, PingResponse response, Exception error, DateTimeOffset? completionTime, bool? isOnline)
			: base (timeService, error, completionTime, isOnline)
		{
			this.request = request;
			this.response = response;
		}

		public override IRequest CreateRequest()
		{
			return new Request (this.request.Document.ToSoapData (true));
		}

		/// <summary>
		/// Pairs the time sent in the request with the time the response reports; it needs a parsed
		/// response, because response stays null until With(IResponse, …) has built this instance.
		/// </summary>
		protected override DualTime DualTime
		{
			get { return new DualTime (this.request.SystemDateTime, this.response.SystemDateTime); }
		}

		protected override IPingOp With(IResponse responseData, DateTimeOffset completionTime)
		{
			PingResponse response = PingResponse.ParseSoap (responseData.Data);

			return new ElmPing (this.TimeService, this.request, response, this.Error, completionTime, true);
		}

		protected override IPingOp With(Exception error, DateTimeOffset completionTime, bool isOnline)
		{
			return new ElmPing (this.TimeService, this.request, this.response, error, completionTime, isOnline);
		}

		private static PingRequest CreateRequest(ElmVersion version, ITimeService timeService)
		{
			return PingRequest.Create (version, timeService.Now.LocalDateTime);
		}

		private readonly PingRequest request;
		private readonly PingResponse response;
	}
}
#pragma warning restore 612
