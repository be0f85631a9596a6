/*
 * Identifies state entries by their store location, runs state actions alongside the notifications
 * an API connection delivers, and builds a ping request and pairs it with its reply.
 * PaulStateService owns one shared-input epic: actions go in through Dispatch, and whatever
 * subscribes through Epic sees both the API notifications and the notifications the actions
 * produce. KlePing is immutable, so each completion, whether a reply or an error, gives a new
 * instance that keeps the original request. That way the local request time and the server's
 * reported time stay paired.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Kle.Xsd.IncidentDeclarationService;
using Alririo;
using Alririo.Epics;
using Alririo.Net;
using Alririo.Xml;
using Alririo.Xml.Security;
using Kle.Data;
using Quanotra.Swissdec.Storage;
using Paul.Actions;
using Paul.Api;

namespace Kle.Services
{
    /// <summary>
    /// Two ids are equal when their locations are equal; CabReferenceId and Services take no part
    /// in equality or hashing, so ids built with different reference ids for the same location
    /// count as the same key in dictionaries and sets.
    /// </summary>
    public class PaulServiceId : IEquatable<PaulServiceId>
    {
        public PaulServiceId(string cabReferenceId, IStoreNodeLocation location, IKleServices services)
        {
            this.CabReferenceId = cabReferenceId;
            this.Location = location;
            this.Services = services;
        }

        public string CabReferenceId { get; }

        public IStoreNodeLocation Location { get; }

        public IKleServices Services { get; }

        public override string ToString() => this.Location.ToString();


        public override bool Equals(object obj)
        {
            return this.Equals(obj as PaulServiceId);
        }

        public bool Equals(PaulServiceId other)
        {
            return other != null &&
                   EqualityComparer<IStoreNodeLocation>.Default.Equals(this.Location, other.Location);
        }

        /// <summary>
        /// Adds the location's hash to a fixed seed, keeping GetHashCode in step with Equals, which
        /// also looks only at Location; the default comparer gives a null location a hash of 0.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = 1369928374;
            hashCode = hashCode + EqualityComparer<IStoreNodeLocation>.Default.GetHashCode(this.Location);
            return hashCode;
        }

        /// <summary>
        /// Goes through the default comparer, so two null references compare equal and a null never
        /// equals an instance, without calling Equals on a null left side.
        /// </summary>
        public static bool operator ==(PaulServiceId left, PaulServiceId right)
        {
            return EqualityComparer<PaulServiceId>.Default.Equals(left, right);
        }

        public static bool operator !=(PaulServiceId left, PaulServiceId right)
        {
            return !(left == right);
        }
    }
}

namespace Kle.Services
{
    public class PaulStateService : IDisposable
    {
        public PaulStateService(APICommunication api, IScheduler scheduler)
        {
            // API notifications are merged with the results of the actions; Concat runs the action
            // observables one after another, so an action starts only once the previous one has
            // completed, while API notifications keep flowing in between.
            var epicInner = new Epic<IPaulStateAction, INotification>(actionS =>

                api.GetNotifications(scheduler)
                    .Merge(actionS.Select(action => action.Execute(scheduler)).Concat())
            );

            this.sharedInput = SharedInputEpic<IPaulStateAction, INotification>.Create(epicInner);

        }

        public Epic<IPaulStateAction, INotification> Epic
        {
            get => this.sharedInput.Epic;
        }

        public void Dispatch(IPaulStateAction action)
        {
            // Only pushes into the shared input; the action's Execute runs as part of the pipeline
            // built in the constructor.
            this.sharedInput.Input.OnNext(action);
        }

        public void Dispose() => this.sharedInput.Dispose();

        private readonly SharedInputEpic<IPaulStateAction, INotification> sharedInput;
    }
}

namespace Kle.Services
{
    [Obsolete("Unused with PivService2")]
    public class KlePing : PingOp
    {
        public KlePing(Quanotra.Swissdec.Configuration configuration, Alririo.ITimeService timeService)
            : this(timeService, KlePing.CreateRequest(configuration, timeService))
        {
        }

        private KlePing(Alririo.ITimeService timeService, Ping request, PingResponse response = null, Exception error = null, DateTimeOffset? completionTime = null, bool? isOnline = null)
            : base(timeService, error, completionTime, isOnline)
        {
            this.request = request;
            this.response = response;
        }

        public override IRequest CreateRequest()
        {
            // The envelope time comes from the system clock at the moment of this call, while the
            // ping's own SystemDateTime was fixed when the instance was built.
            var soapData = KleXmlTypeConverter.Instance.ToXDocument(this.request, null, false).ToSoapData(DateTimeOffset.Now, true);
            return new Request((string)(XmlData)soapData, null);
        }

        /// <summary>
        /// Pairs the local time recorded in the request with the time the server reported, so it
        /// needs an instance whose response was filled by the response overload of With.
        /// </summary>
        protected override DualTime DualTime => new DualTime(
            this.request.SystemDateTime,
            (DateTimeOffset)this.response.SystemDateTime);

        /// <summary>
        /// Reads the body of the SOAP reply, deserializes it as a ping response and returns a new
        /// instance marked online that carries over the request and any earlier error.
        /// </summary>
        protected override IPingOp With(IResponse responseData, DateTimeOffset completionTime)
        {
            var responseDocument = new SoapData(responseData.Data, false).GetBodyDocument();
            var response = KleXmlTypeConverter.Instance.Deserialize<PingResponse>(responseDocument);
            return new KlePing(this.TimeService, this.request, response, this.Error, completionTime, true);
        }

        /// <summary>
        /// Keeps the request and any response already received; only the error, completion time and
        /// online flag change.
        /// </summary>
        protected override IPingOp With(Exception error, DateTimeOffset completionTime, bool isOnline)
        {
            return new KlePing(this.TimeService, this.request, this.response, error, completionTime, isOnline);
        }

        /// <summary>
        /// Monitoring id and user agent come from the configuration; SystemDateTime is the time
        /// service's current time in local form, taken once here and reused by every instance
        /// derived from this one.
        /// </summary>
        private static Ping CreateRequest(Quanotra.Swissdec.Configuration configuration, Alririo.ITimeService timeService)
        {
            var monitoringId = Quanotra.Swissdec.ConsumerInfo.Salaires.GetMonitoringId(configuration);
            var userAgent = Quanotra.Swissdec.ConsumerInfo.Salaires.GetUserAgent(configuration);
            return new Ping
            {
                UserAgent = UserAgent.Convert(userAgent),
                SystemDateTime = timeService.Now.LocalDateTime,
                MonitoringID = monitoringId
            };
        }

        private readonly Ping request;
        private readonly PingResponse response;
    }
}
