/*
 * Models one ping to the SUA endpoint as an immutable operation. The public constructor builds the
 * request from the configuration's monitoring id and user agent, stamped with the time service's
 * local time. CreateRequest serializes it to SOAP. Each With overload returns a new instance that
 * carries the response, or the error, plus the completion time, instead of changing this one.
 */
using System;

using Alririo;
using Alririo.Data;
using Alririo.Linq;
using Alririo.Net;
using Alririo.Xml.Security;

using Paul.Actions;
using Paul.Api;
using Paul.Data;
using Paul.Domains.Salaires;
using Paul.Storage;

using Sua.Data;
using Sua.Xsd.OrganizationAuthenticationService;




namespace Sua.Services
{
	[Obsolete("Unused with PivService2")]
	public class SuaPing
		: PingOp
	{
		/// <summary>
		/// Starts with no response. DualTime reads response, so it needs an instance produced by
		/// With(IResponse, …).
		/// </summary>
		public SuaPing(Quanotra.Swissdec.Configuration configuration, ITimeService timeService)
			: this(timeService, CreateRequest(configuration, timeService), null)
		{

		}


		private SuaPing(ITimeService timeService, Ping request, PingResponse response, Exception error = null, DateTimeOffset? completionTime = null, bool? isOnline = null)
			: base(timeService, error, completionTime, isOnline)
		{
			this.request  = request;
			this.response = response;
		}


		public override IRequest CreateRequest()
		{
			// The SOAP data is stamped with DateTimeOffset.Now, while the request body carries the
			// time service's time.
			var requestData = SuaXmlTypeConverter.Instance.ToXDocument(this.request).ToSoapData(DateTimeOffset.Now);
			var request     = new Request(requestData);

			return request;
		}


		protected override DualTime DualTime => new DualTime(this.request.SystemDateTime, this.response.SystemDateTime);


		/// <summary>
		/// Deserializes the SOAP body into a PingResponse, keeps any earlier Error, and marks the
		/// result online.
		/// </summary>
		protected override IPingOp With(IResponse responseData, DateTimeOffset completionTime)
		{
			var responseBody = new SoapData(responseData.Data).GetBodyDocument();
			var response     = SuaXmlTypeConverter.Instance.Deserialize<PingResponse>(responseBody);

			return new SuaPing(this.TimeService, this.request, response, this.Error, completionTime, true);
		}


		/// <summary>
		/// Keeps the request and any response already received, and replaces only the error,
		/// completion time and online state.
		/// </summary>
		protected override IPingOp With(Exception error, DateTimeOffset completionTime, bool isOnline)
		{
			return new SuaPing(this.TimeService, this.request, this.response, error, completionTime, isOnline);
		}


		private static Ping CreateRequest(Quanotra.Swissdec.Configuration configuration, ITimeService timeService)
		{
			var monitoringId = Quanotra.Swissdec.ConsumerInfo.Salaires.GetMonitoringId(configuration);
			var userAgent    = Quanotra.Swissdec.ConsumerInfo.Salaires.GetUserAgent(configuration);

			var request =
				new Ping
				{
					UserAgent       = UserAgent.Convert(userAgent),
					SystemDateTime  = timeService.Now.LocalDateTime,
					MonitoringID    = monitoringId
				};

			return request;
		}


		private readonly Ping         request;
		private readonly PingResponse response;
	}
}
