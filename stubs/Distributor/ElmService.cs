// Stand-in for the Swissdec distributor (not Swissdec software): the answers, each computed from
// the request and the declarations taken before.

using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Stubs.Distributor
{
  /// <summary>
  /// Answers a payload by the local name of its root; the reply is in the request's namespaces.
  /// Ping and CheckInteroperability are answered at every address (ELM, KLE, SUA); the
  /// declaration process (DeclareSalary, SynchronizeContract, GetStatusFrom…, GetResultFrom…)
  /// at the ELM addresses, for the ELM version of the address.
  /// </summary>
  internal sealed class ElmService
  {
    /// <summary>
    /// The string and the operand the transmitter sends in CheckInteroperability.
    /// </summary>
    public const string UmlautString = "ÄËÖÜÁÉÓÚÀÈÒÙÂÊÔÛ";
    public const decimal FirstOperand = 999000000000.00m;

    /// <summary>
    /// The description code of an unknown job key (read by the transmitter's
    /// SalaryDeclarationFaultException.IsJobKeyInvalid).
    /// </summary>
    public const int JobKeyInvalid = 1100;

    public const string InstitutionName = "Swissdec distributor (stand-in)";

    public ElmService(JobStore store, CompletionPortal completion)
    {
      this.store = store;
      this.completion = completion;
    }

    public Answer Handle(ServiceAddress address, XElement request)
    {
      var operation = request.Name.LocalName;

      if (operation == "Ping")
      {
        return Answer.Reply(operation, Ping(request));
      }
      if (operation == "CheckInteroperability")
      {
        return CheckInteroperability(request);
      }

      var ns = ElmNamespaces.FromServiceTypes(request.Name.Namespace);
      if (address.ElmVersion == null || ns == null)
      {
        return Answer.Fault(500, "soap:Client", $"{operation} in {request.Name.NamespaceName} is not served at {address}.", null, operation);
      }
      if (ns.Version != address.ElmVersion)
      {
        return Answer.Fault(500, "soap:Client", $"An ELM {ns.Version} message was sent to the ELM {address.ElmVersion} address {address}.", null, operation);
      }

      switch (operation)
      {
        case "DeclareSalary":
        case "SynchronizeContract":
          return Declare(ns, request, operation);

        case "GetStatusFromDeclareSalary":
          return GetStatus(ns, request, "DeclareSalary");
        case "GetStatusFromSynchronizeContract":
          return GetStatus(ns, request, "SynchronizeContract");

        case "GetResultFromDeclareSalary":
          return GetResult(ns, request, "DeclareSalary");
        case "GetResultFromSynchronizeContract":
          return GetResult(ns, request, "SynchronizeContract");

        default:
          return Answer.Fault(500, "soap:Client", $"Unknown operation {operation}.", null, operation);
      }
    }

    /// <summary>
    /// PingResponse with the stand-in's clock. From ELM 5.0 (and in KLE, SUA) the children
    /// are in the Common namespace and a user agent leads: the reply takes the namespace of
    /// the request's children and answers a user agent with its own.
    /// </summary>
    private static XElement Ping(XElement request)
    {
      var childNs = request.Elements().FirstOrDefault()?.Name.Namespace ?? request.Name.Namespace;
      return new XElement(request.Name.Namespace + "PingResponse",
        NamespaceDeclarations(request),
        StandInUserAgent(Child(request, "UserAgent")),
        new XElement(childNs + "SystemDateTime", Now()));
    }

    /// <summary>
    /// The checks the transmitter expects back (002 CheckInterop.cs): whether the umlaut string
    /// and the first operand arrived unchanged, the lower-cased string, the sum and the
    /// difference of the operands, and the stand-in's clock.
    /// </summary>
    private static Answer CheckInteroperability(XElement request)
    {
      const string operation = "CheckInteroperability";
      var umlauts = (string) Child(request, "UmlautString");
      var first = Amount(Child(request, "FirstOperand"));
      var second = Amount(Child(request, "SecondOperand"));
      if (umlauts == null || first == null || second == null)
      {
        return Answer.Fault(500, "soap:Client", "CheckInteroperability needs UmlautString, FirstOperand and SecondOperand.", null, operation);
      }

      var childNs = Child(request, "UmlautString").Name.Namespace;
      return Answer.Reply(operation, new XElement(request.Name.Namespace + "CheckInteroperabilityResponse",
        NamespaceDeclarations(request),
        StandInUserAgent(Child(request, "UserAgent")),
        new XElement(childNs + "UmlautStringIsCorrect", Bool(umlauts == UmlautString)),
        new XElement(childNs + "FirstOperandIsCorrect", Bool(first.Value == FirstOperand)),
        new XElement(childNs + "UmlautString", umlauts.ToLowerInvariant()),
        new XElement(childNs + "AdditionResult", Amount(first.Value + second.Value)),
        new XElement(childNs + "SubtractionResult", Amount(first.Value - second.Value)),
        new XElement(childNs + "SystemDateTime", Now())));
    }

    /// <summary>
    /// Takes the declaration: a new job with the receivers it names; the reply carries the
    /// job key.
    /// </summary>
    private Answer Declare(ElmNamespaces ns, XElement request, string operation)
    {
      var context = request.Element(ns.Sdc + "RequestContext");
      var jobElement = request.Element(ns.Sdc + "Job");
      var declaration = request.Element(ns.Sdc + "SalaryDeclaration");
      if (context == null || jobElement == null || declaration == null)
      {
        return Answer.Fault(500, "soap:Client", $"{operation} needs RequestContext, Job and SalaryDeclaration.", null, operation);
      }

      var job = new Job(operation, ns, context, declaration, Receiver.FromDeclaration(ns, jobElement, declaration));
      if (job.Receivers.Count == 0)
      {
        return Answer.Fault(500, "soap:Client", $"{operation} names no receiver.", null, operation);
      }
      store.Add(job);
      Log.Write("{0}: job {1} for {2} persons, receivers {3}", operation, job.Key, job.Persons.Count(),
        string.Join(", ", job.Receivers.Select(r => r + (r.Served ? "" : " (ignored)"))));

      return Answer.Reply(operation, new XElement(ns.Sdst + (operation + "Response"),
        ns.Declarations(),
        ResponseContext(ns, context, job),
        new XElement(ns.Sdc + "JobKey", job.Key)));
    }

    /// <summary>
    /// The state of a job, one step further per poll (see <see cref="Job"/>); an unknown job key
    /// gets the fault with description code 1100.
    /// </summary>
    private Answer GetStatus(ElmNamespaces ns, XElement request, string jobOperation)
    {
      var operation = request.Name.LocalName;
      var context = request.Element(ns.Sdc + "RequestContext");
      var key = ((string) request.Element(ns.Sdc + "JobKey"))?.Trim();
      var job = store.Find(key);
      if (context == null || job == null || job.Operation != jobOperation || job.Ns != ns)
      {
        return JobKeyFault(ns, context, key, operation);
      }

      var step = job.Poll();
      object state;
      if (step == Job.Checking)
      {
        state = new XElement(ns.Sdc + "ValidityPlausibilityChecking");
      }
      else
      {
        var receivers = ns.JobStateOrder.SelectMany(domain => job.Receivers.Where(r => r.Domain == domain));
        state = new XElement(ns.Sdc + "Plausible",
          new XElement(ns.Sdc + "JobState",
            receivers.Select(r => ReceiverState(ns, job, r, step))));
      }

      Log.Write("{0}: job {1} step {2}", operation, job.Key, step);
      return Answer.Reply(operation, new XElement(ns.Sdst + (operation + "Response"),
        ns.Declarations(),
        ResponseContext(ns, context, job),
        new XElement(ns.Sdc + "PlausibilityState", state),
        new XElement(ns.Sdc + "JobFinished", Bool(step >= Job.Finished))));
    }

    private XElement ReceiverState(ElmNamespaces ns, Job job, Receiver receiver, int step)
    {
      object working;
      if (!receiver.Served)
      {
        working = new XElement(ns.Sdc + "Ignored");
      }
      else if (step < Job.Finished)
      {
        working = new XElement(ns.Sdc + "Processing");
      }
      else
      {
        // A receiver with a completion gets CompletionAndResult: the credentials and where and
        // until when the company can complete and release its data.
        var credentials = new XElement(ns.Sdc + "Credentials",
          new XElement(ns.Common + "Key", receiver.Key),
          new XElement(ns.Common + "Password", receiver.Password));
        working = new XElement(ns.Sdc + "Success",
          AddresseeContext(ns, job.RequestContext, receiver),
          new XElement(ns.Sdc + "ResponseState",
            new XElement(ns.Sdc + "Code", "accepted")),
          receiver.NeedsCompletion
            ? new XElement(ns.Sdc + "CompletionAndResult",
                credentials,
                new XElement(ns.Sdc + "Completion",
                  new XElement(ns.Common + "Url", completion.UrlOf(receiver)),
                  new XElement(ns.Common + "ExpiryDate", XmlConvert.ToString(receiver.CompletionExpiry, XmlDateTimeSerializationMode.Local))))
            : new XElement(ns.Sdc + "Result", credentials));
      }

      return new XElement(ns.Sdc + receiver.Domain,
        receiver.InstitutionId == null ? null : new XAttribute("institutionIDRef", receiver.InstitutionId),
        receiver.Canton == null ? null : new XAttribute("canton", receiver.Canton),
        working);
    }

    /// <summary>
    /// The result for the receiver the credentials of the request's domain identification
    /// belong to: Processing while its job is not finished, CompletionReleaseIsMissing while a
    /// receiver with a completion waits for the company's release there, then the result worked
    /// out from the declaration (<see cref="Results"/>).
    /// </summary>
    private Answer GetResult(ElmNamespaces ns, XElement request, string jobOperation)
    {
      var operation = request.Name.LocalName;
      var context = request.Element(ns.Sdc + "RequestContext");
      var identification = request.Element(ns.Sdc + "Domain")?.Elements().FirstOrDefault();
      var key = (string) identification?.Elements().FirstOrDefault(e => e.Name.LocalName == "Key");
      var password = (string) identification?.Elements().FirstOrDefault(e => e.Name.LocalName == "Password");
      var receiver = store.FindReceiver(key?.Trim());
      if (context == null || receiver == null || receiver.Password != password?.Trim() || receiver.Job.Operation != jobOperation || receiver.Job.Ns != ns)
      {
        return Answer.Fault(500, "soap:Client", $"{operation}: unknown credentials.", null, operation);
      }

      var job = receiver.Job;
      var institution = identification.Elements().FirstOrDefault(e => e.Name.LocalName == "Institution") ?? receiver.Institution;
      var result = !job.IsFinished
        ? Results.Processing(ns, receiver, AddresseeContext(ns, context, receiver), institution)
        : receiver.NeedsCompletion && receiver.ReleasedAt == null
        ? Results.CompletionReleaseIsMissing(ns, receiver, AddresseeContext(ns, context, receiver), institution)
        : Results.Success(ns, job, receiver, AddresseeContext(ns, context, receiver), institution);

      Log.Write("{0}: {1} of job {2}: {3}", operation, receiver, job.Key, ((XElement) result.FirstNode).Name.LocalName);
      return Answer.Reply(operation, new XElement(ns.Sdst + (operation + "Response"),
        ns.Declarations(),
        ResponseContext(ns, context, job),
        new XElement(ns.Sdc + "SalaryResult", result)));
    }

    /// <summary>
    /// The SOAP fault for an unknown job key, its detail a SalaryDeclarationFault with error
    /// description code 1100.
    /// </summary>
    private static Answer JobKeyFault(ElmNamespaces ns, XElement context, string key, string operation)
    {
      var detail = new XElement(ns.Sdst + "SalaryDeclarationFault",
        ns.Declarations(),
        new XElement(ns.Sdc + "FaultContext",
          StandInUserAgent(context?.Element(ns.Sdc + "UserAgent")),
          new XElement(ns.Sdc + "InstitutionName", InstitutionName),
          new XElement(ns.Sdc + "TransmissionDate", Now()),
          new XElement(ns.Sdc + "ResponseID", NewId()),
          new XElement(ns.Sdc + "RequestID", (string) context?.Element(ns.Sdc + "RequestID") ?? "-"),
          TestCase(ns, context)),
        new XElement(ns.Sdc + "FaultState",
          new XElement(ns.Common + "Code", "NOT_accepted"),
          new XElement(ns.Common + "Error",
            new XElement(ns.Common + "Notification",
              new XElement(ns.Common + "QualityLevel", "Acceptance"),
              new XElement(ns.Common + "DescriptionCode", JobKeyInvalid),
              new XElement(ns.Common + "Description", $"The job key '{key}' is unknown.")))));

      return Answer.Fault(500, "soap:Client", $"Invalid JobKey '{key}' (code {JobKeyInvalid}).", detail, operation);
    }

    private static XElement ResponseContext(ElmNamespaces ns, XElement requestContext, Job job)
    {
      return new XElement(ns.Sdc + "ResponseContext",
        StandInUserAgent(requestContext.Element(ns.Sdc + "UserAgent")),
        new XElement(ns.Sdc + "InstitutionName", InstitutionName),
        new XElement(ns.Sdc + "TransmissionDate", Now()),
        new XElement(ns.Sdc + "DeclarationID", job.DeclarationId),
        new XElement(ns.Sdc + "ResponseID", NewId()),
        new XElement(ns.Sdc + "RequestID", (string) requestContext.Element(ns.Sdc + "RequestID") ?? "-"),
        TestCase(ns, requestContext));
    }

    public static XElement AddresseeContext(ElmNamespaces ns, XElement requestContext, Receiver receiver)
    {
      return new XElement(ns.Sdc + "AddresseeContext",
        StandInUserAgent(requestContext.Element(ns.Sdc + "UserAgent")),
        new XElement(ns.Sdc + "InstitutionName", receiver.Name),
        new XElement(ns.Sdc + "TransmissionDate", Now()),
        new XElement(ns.Sdc + "ResponseID", NewId()),
        new XElement(ns.Sdc + "RequestID", (string) requestContext.Element(ns.Sdc + "RequestID") ?? "-"),
        TestCase(ns, requestContext));
    }

    private static XElement TestCase(ElmNamespaces ns, XElement requestContext)
    {
      return requestContext?.Element(ns.Sdc + "TestCase") == null ? null : new XElement(ns.Sdc + "TestCase");
    }

    /// <summary>
    /// The request's user agent with the stand-in as producer, name and version (element names
    /// and namespaces as the request has them); null without one.
    /// </summary>
    private static XElement StandInUserAgent(XElement userAgent)
    {
      if (userAgent == null)
      {
        return null;
      }
      var result = new XElement(userAgent);
      foreach (var field in result.Elements())
      {
        switch (field.Name.LocalName)
        {
          case "Producer": field.Value = "Quanotra test (stand-in)"; break;
          case "Name": field.Value = "Swissdec distributor stand-in"; break;
          case "Version": field.Value = "1.0"; break;
        }
      }
      return result;
    }

    private static object[] NamespaceDeclarations(XElement request)
    {
      return request.Attributes().Where(a => a.IsNamespaceDeclaration).Select(a => (object) new XAttribute(a)).ToArray();
    }

    private static XElement Child(XElement parent, string localName)
    {
      return parent.Elements().FirstOrDefault(e => e.Name.LocalName == localName);
    }

    public static string Now() => XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Local);

    public static string NewId() => Guid.NewGuid().ToString("N");

    public static string Bool(bool value) => value ? "true" : "false";

    public static string Amount(decimal value) => value.ToString("0.00", CultureInfo.InvariantCulture);

    public static decimal? Amount(XElement element)
    {
      return element != null && decimal.TryParse(element.Value.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out var value) ? value : (decimal?) null;
    }

    private readonly JobStore store;
    private readonly CompletionPortal completion;
  }
}
