/*
 * A ping operation kept immutable: each With overload returns a new ElmPing that carries the same
 * request plus the updated response, error, completion time and online flag. The public
 * constructor builds the PingRequest from the ELM version and the time service's local time.
 * CreateRequest serializes that request document to a SOAP string. DualTime pairs the system times
 * of the request and the parsed response.
 */
using System;
using Alririo;
using Alririo.Net;
using Alririo.Xml;
using Alririo.Xml.Security;
using Elm.Data;

namespace Elm.Services
{
	[Obsolete ("Unused with PivService2")]
	public class ElmPing : PingOp
	{
		/// <summary>
		/// Starts with no response, error, completion time or online state; only the request exists
		/// at this point.
		/// </summary>
		public ElmPing(ElmVersion version, ITimeService timeService)
			: this (timeService, CreateRequest (version, timeService), null, null, null, null)
		{
		}

		private ElmPing
		(
			ITimeService timeService,
			PingRequest request,
			PingResponse response,
			System.Exception error,

			DateTimeOffset? completionTime,
			bool? isOnline
		)
		 : base (timeService, error, completionTime, isOnline)
		{
			this.request	= request;
			this.response	= response;
		}


		public override IRequest CreateRequest()
		{
			return new Request ((string) (XmlData) this.request.Document.ToSoapData (DateTimeOffset.Now, true), null);
		}

		protected override DualTime DualTime => new DualTime (this.request.SystemDateTime, this.response.SystemDateTime);

		protected override IPingOp With(IResponse responseData, DateTimeOffset completionTime)
		{
			var response = PingResponse.ParseSoap (responseData.Data);

			// A response that parses is recorded as online, and any earlier error is kept.
			return new ElmPing (this.TimeService, this.request, response, this.Error, completionTime, true);
		}

		protected override IPingOp With(System.Exception error, DateTimeOffset completionTime, bool isOnline)
		{
			return new ElmPing (this.TimeService, this.request, this.response, error, completionTime, isOnline);
		}


		private static PingRequest CreateRequest(ElmVersion version, ITimeService timeService)
		{
			return PingRequest.Create (version, null, timeService.Now.LocalDateTime, null);
		}


		private readonly PingRequest	request;
		private readonly PingResponse	response;
	}
}
