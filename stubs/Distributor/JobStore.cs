// Stand-in for the Swissdec distributor (not Swissdec software): the jobs it has taken, in memory.

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Stubs.Distributor
{
  /// <summary>
  /// The jobs of this run (nothing is written to disk), by job key, and their receivers by the
  /// credentials handed out for fetching results.
  /// </summary>
  internal sealed class JobStore
  {
    public void Add(Job job)
    {
      lock (jobs)
      {
        jobs.Add(job.Key, job);
        foreach (var receiver in job.Receivers.Where(r => r.Key != null))
        {
          credentials.Add(receiver.Key, receiver);
        }
      }
    }

    public Job Find(string jobKey)
    {
      lock (jobs)
      {
        return jobKey != null && jobs.TryGetValue(jobKey, out var job) ? job : null;
      }
    }

    public Receiver FindReceiver(string key)
    {
      lock (jobs)
      {
        return key != null && credentials.TryGetValue(key, out var receiver) ? receiver : null;
      }
    }

    private readonly Dictionary<string, Job> jobs = new Dictionary<string, Job>();
    private readonly Dictionary<string, Receiver> credentials = new Dictionary<string, Receiver>();
  }

  /// <summary>
  /// One declaration taken by DeclareSalary or SynchronizeContract. Each status poll moves it
  /// one step on: 1 = validity and plausibility checking, 2 = the receivers are processing,
  /// 3 and later = finished, each served receiver with its result ready.
  /// </summary>
  internal sealed class Job
  {
    public const int Checking = 1;
    public const int Processing = 2;
    public const int Finished = 3;

    public Job(string operation, ElmNamespaces ns, XElement requestContext, XElement declaration, IEnumerable<Receiver> receivers)
    {
      Operation = operation;
      Ns = ns;
      RequestContext = requestContext;
      Declaration = declaration;
      Key = Guid.NewGuid().ToString("N");
      DeclarationId = "SD-" + Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
      Receivers = receivers.ToList();
      foreach (var receiver in Receivers)
      {
        receiver.Job = this;
      }
    }

    /// <summary>
    /// DeclareSalary or SynchronizeContract.
    /// </summary>
    public string Operation { get; }

    public ElmNamespaces Ns { get; }

    public XElement RequestContext { get; }

    public XElement Declaration { get; }

    public string Key { get; }

    /// <summary>
    /// The distributor's id of the declaration (ResponseContext/DeclarationID).
    /// </summary>
    public string DeclarationId { get; }

    public IReadOnlyList<Receiver> Receivers { get; }

    /// <summary>
    /// The persons of the declaration.
    /// </summary>
    public IEnumerable<XElement> Persons => Declaration.Elements(Ns.Sd + "Company").Elements(Ns.Sd + "Staff").Elements(Ns.Sd + "Person");

    public bool IsFinished
    {
      get { lock (this) return polls >= Finished; }
    }

    /// <summary>
    /// Counts a status poll and gives the step the job is at after it.
    /// </summary>
    public int Poll()
    {
      lock (this)
      {
        return ++polls;
      }
    }

    private int polls;
  }

  /// <summary>
  /// A receiver the declaration names (sdc:Job/sdc:Addressees): a domain with its institution
  /// (sd:Company/sd:Institutions), or a canton of taxation, or the statistic office.
  /// </summary>
  internal sealed class Receiver
  {
    /// <summary>
    /// The receivers of a declaration. Receivers with ProcessByDistributor false and the
    /// offices (Tax per canton of residence of the staff, as the transmitter instantiates them,
    /// and Statistic), which the stand-in does not serve, are kept as ignored receivers.
    /// </summary>
    public static IEnumerable<Receiver> FromDeclaration(ElmNamespaces ns, XElement job, XElement declaration)
    {
      var company = declaration.Element(ns.Sd + "Company");
      var institutions = company?.Element(ns.Sd + "Institutions");
      var addressees = job.Element(ns.Sdc + "Addressees")?.Elements() ?? Enumerable.Empty<XElement>();

      foreach (var addressee in addressees)
      {
        var domain = addressee.Name.LocalName;
        var processed = (string) addressee.Elements().FirstOrDefault(e => e.Name.LocalName == "ProcessByDistributor") == "true";

        if (domain == "Tax")
        {
          var cantons = company?.Elements(ns.Sd + "Staff").Elements(ns.Sd + "Person")
            .Select(p => (string) p.Element(ns.Sd + "Particulars")?.Element(ns.Sd + "ResidenceCanton"))
            .Where(c => c != null)
            .Distinct() ?? Enumerable.Empty<string>();
          foreach (var canton in cantons)
          {
            yield return new Receiver(domain, null, canton, null, false, "Tax " + canton);
          }
        }
        else if (domain == "Statistic")
        {
          yield return new Receiver(domain, null, null, null, false, "Statistic");
        }
        else
        {
          var id = (string) addressee.Attribute("institutionIDRef");
          var institution = institutions?.Elements(ns.Sd + domain).FirstOrDefault(i => (string) i.Attribute("institutionID") == id);
          var name = (string) institution?.Element(ns.Sd + "InsuranceCompanyName")
            ?? (institution?.Element(ns.Sd + "AK-CC-BranchNumber") is XElement branch ? "AK-CC " + branch.Value : domain + " " + id);
          yield return new Receiver(domain, id, null, institution, processed && institution != null, name);
        }
      }
    }

    private Receiver(string domain, string institutionId, string canton, XElement institution, bool served, string name)
    {
      Domain = domain;
      InstitutionId = institutionId;
      Canton = canton;
      Institution = institution;
      Served = served;
      Name = name;
      if (served)
      {
        Key = Guid.NewGuid().ToString("N");
        Password = Guid.NewGuid().ToString("N").Substring(0, 12);
      }
      NeedsCompletion = served && Array.IndexOf(CompletionDomains, domain) >= 0;
      CompletionExpiry = DateTime.Now.Add(CompletionLifetime);
    }

    /// <summary>
    /// The domains whose GetResult success carries no result for the transmitter (its
    /// GetResultResponse.HasResult holds only for AHV-AVS and TaxAtSource with staff, and for
    /// BVG-LPP): their result is what the company checks and releases in the completion.
    /// </summary>
    public static readonly string[] CompletionDomains = { "UVG-LAA", "UVGZ-LAAC", "KTG-AMC", "FAK-CAF" };

    /// <summary>
    /// How long the completion of a receiver stays open (Completion/ExpiryDate).
    /// </summary>
    public static readonly TimeSpan CompletionLifetime = TimeSpan.FromDays(7);

    public Job Job { get; set; }

    /// <summary>
    /// The element name of the domain: AHV-AVS, UVG-LAA, UVGZ-LAAC, KTG-AMC, BVG-LPP, FAK-CAF,
    /// TaxAtSource, Tax, Statistic.
    /// </summary>
    public string Domain { get; }

    /// <summary>
    /// The institutionID of an institution, e.g. "#AK"; null for the offices.
    /// </summary>
    public string InstitutionId { get; }

    /// <summary>
    /// The canton of a Tax receiver.
    /// </summary>
    public string Canton { get; }

    /// <summary>
    /// The sd:Institutions entry of the declaration.
    /// </summary>
    public XElement Institution { get; }

    /// <summary>
    /// False: reported as Ignored.
    /// </summary>
    public bool Served { get; }

    public string Name { get; }

    /// <summary>
    /// The credentials for GetResult (served receivers only).
    /// </summary>
    public string Key { get; }

    public string Password { get; }

    /// <summary>
    /// A served receiver of <see cref="CompletionDomains"/>: once the job is finished, its job
    /// state carries the completion (CompletionAndResult) and GetResult answers
    /// CompletionReleaseIsMissing until the company released the data in the completion.
    /// </summary>
    public bool NeedsCompletion { get; }

    public DateTime CompletionExpiry { get; }

    /// <summary>
    /// When the company released the data in the completion; null before.
    /// </summary>
    public DateTime? ReleasedAt
    {
      get { lock (this) return releasedAt; }
    }

    /// <summary>
    /// Records the release (the first one counts); false when it had been released before.
    /// </summary>
    public bool Release()
    {
      lock (this)
      {
        if (releasedAt != null)
        {
          return false;
        }
        releasedAt = DateTime.Now;
        return true;
      }
    }

    /// <summary>
    /// The salary entries of a person for this institution, e.g. the sd:AHV-AVS-Salary elements
    /// of sd:AHV-AVS-Salaries that refer to it.
    /// </summary>
    public IEnumerable<XElement> SalariesOf(XElement person)
    {
      return person.Elements()
        .Where(e => e.Name.LocalName.StartsWith(Domain, StringComparison.Ordinal) && e.Name.LocalName.EndsWith("Salaries", StringComparison.Ordinal))
        .Elements()
        .Where(s => (string) s.Attribute("institutionIDRef") == InstitutionId);
    }

    public override string ToString() => Canton == null ? $"{Domain}[{InstitutionId}]" : $"{Domain}[{Canton}]";

    private DateTime? releasedAt;
  }
}
