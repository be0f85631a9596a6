/*
 * Immutable ping operation for the Sua service. The public constructor builds a PingType from the
 * consumer settings for the configuration and the current local time. CreateRequest serializes it
 * through SuaXmlTypeConverter into SOAP data. The With overloads return new SuaPing instances that
 * hold either the deserialized response body or an error, along with the completion time and
 * online flag.
 */
using Alririo;
using Alririo.Net;
using Alririo.Xml;
using Alririo.Xml.Security;
using System;
using Sua.Data.V1;

namespace Quanotra.Swissdec.Services
#pragma warning disable 612
{
	[Obsolete ("Unused with PivService2")]
	public class SuaPing : PingOp
	{
		public SuaPing(Configuration configuration, ITimeService timeService)
			: this (timeService, SuaPing.CreateRequest (configuration, timeService), null, null, null, null)
		{
		}

		private SuaPing(ITimeService timeService, PingType request, PingResponseType response, Exception error, DateTimeOffset? completionTime, bool? isOnline)
			: base (timeService, error, completionTime, isOnline)
		{
			this.request = request;
			this.response = response;
		}

		public override IRequest CreateRequest()
		{
			var xml = SuaXmlTypeConverter.Instance.ToXDocument (this.request);

			return new Request (xml.ToSoapData (true));
		}

		/// <summary>
		/// Pairs the time sent with the time the reply states; response is null until
		/// With(IResponse, …) has run, so this needs a parsed reply.
		/// </summary>
		protected override DualTime DualTime
		{
			get { return new DualTime (this.request.SystemDateTime, this.response.SystemDateTime); }
		}

		/// <summary>
		/// The SOAP body is extracted before deserializing; a parsed reply marks the ping online,
		/// and an earlier error is carried over.
		/// </summary>
		protected override IPingOp With(IResponse responseData, DateTimeOffset completionTime)
		{
			var document = new SoapData (responseData.Data).GetBodyDocument ();
			var response = SuaXmlTypeConverter.Instance.Deserialize<PingResponseType> (document);

			return new SuaPing (this.TimeService, this.request, response, this.Error, completionTime, true);
		}

		/// <summary>
		/// Keeps any response already parsed, so recording a later failure does not discard it.
		/// </summary>
		protected override IPingOp With(Exception error, DateTimeOffset completionTime, bool isOnline)
		{
			return new SuaPing (this.TimeService, this.request, this.response, error, completionTime, isOnline);
		}

		/// <summary>
		/// LocalDateTime converts Now to local time and drops the offset, so SystemDateTime carries
		/// no zone; user agent and monitoring ID come from ConsumerSettings.Instance.
		/// </summary>
		private static PingType CreateRequest(Configuration configuration, ITimeService timeService)
		{
			var settings = ConsumerSettings.Instance;
			var userAgent = settings.GetUserAgent (configuration);
			var monitoringId = settings.GetMonitoringId (configuration);

			return new PingType
			{
				UserAgent = global::Sua.Data.V1.UserAgent.Convert (userAgent),
				SystemDateTime = timeService.Now.LocalDateTime,
				MonitoringID = monitoringId,
			};
		}

		private readonly PingType request;
		private readonly PingResponseType response;
	}
}
#pragma warning restore 612
