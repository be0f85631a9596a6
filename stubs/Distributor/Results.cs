// Stand-in for the Swissdec distributor (not Swissdec software): the results of the receivers,
// worked out from the stored declaration.

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Stubs.Distributor
{
  /// <summary>
  /// The content of sdc:SalaryResult for one receiver (element names of the public ELM standard).
  /// AHV-AVS: the persons with salaries for the compensation office, "finished" with a social
  /// insurance number, "manual" without one, and their count. BVG-LPP: the persons with a BVG-LPP
  /// salary for the pension fund and, as the stand-in's rule, contributions of 3.5 % of the
  /// annual basis each for employee and employer; persons without a social insurance number are
  /// listed as unknown. Other institutions: a success without figures (for those with a
  /// completion, once the company released the data there).
  /// </summary>
  internal static class Results
  {
    /// <summary>
    /// Stand-in rule: each of employee and employer pays this share of the BVG-LPP annual basis.
    /// </summary>
    public const decimal BvgLppShare = 0.035m;

    public static XElement Processing(ElmNamespaces ns, Receiver receiver, XElement addresseeContext, XElement institution)
    {
      return new XElement(ns.Sdc + receiver.Domain,
        new XElement(ns.Sdc + "Processing",
          addresseeContext,
          Institution(ns, institution)));
    }

    /// <summary>
    /// The company has not released the data in the completion yet (a receiver with a
    /// completion, see <see cref="Receiver.NeedsCompletion"/>).
    /// </summary>
    public static XElement CompletionReleaseIsMissing(ElmNamespaces ns, Receiver receiver, XElement addresseeContext, XElement institution)
    {
      return new XElement(ns.Sdc + receiver.Domain,
        new XElement(ns.Sdc + "CompletionReleaseIsMissing",
          addresseeContext,
          Institution(ns, institution)));
    }

    public static XElement Success(ElmNamespaces ns, Job job, Receiver receiver, XElement addresseeContext, XElement institution)
    {
      object content = null;
      switch (receiver.Domain)
      {
        case "AHV-AVS":
          content = AhvAvs(ns, job, receiver);
          break;
        case "BVG-LPP":
          content = BvgLpp(ns, job, receiver);
          break;
      }

      return new XElement(ns.Sdc + receiver.Domain,
        new XElement(ns.Sdc + "Success",
          addresseeContext,
          Institution(ns, institution),
          content));
    }

    private static object[] AhvAvs(ElmNamespaces ns, Job job, Receiver receiver)
    {
      var persons = job.Persons.Where(p => receiver.SalariesOf(p).Any()).ToList();
      if (persons.Count == 0)
      {
        return null;
      }

      return new object[]
      {
        new XElement(ns.Sdc + "ChangesConsideredUpTo", Today()),
        new XElement(ns.Sdc + "Staff", persons.Select(person =>
        {
          var particulars = person.Element(ns.Sd + "Particulars");
          var identification = particulars.Element(ns.Sd + "Social-InsuranceIdentification");
          var known = identification?.Element(ns.Sd + "SV-AS-Number") != null;
          return new XElement(ns.Sd + "Person",
            new XElement(ns.Sd + "Process", known ? "finished" : "manual"),
            Copy(identification),
            Copy(particulars.Element(ns.Sd + "EmployeeNumber")),
            Copy(particulars.Element(ns.Sd + "Lastname")),
            Copy(particulars.Element(ns.Sd + "Firstname")),
            Copy(particulars.Element(ns.Sd + "Sex")),
            Copy(particulars.Element(ns.Sd + "Nationality")),
            Copy(particulars.Element(ns.Sd + "DateOfBirth")));
        })),
        new XElement(ns.Sdc + "Summary",
          new XElement(ns.Sd + "NumberOf-Person-Tags", persons.Count)),
      };
    }

    private static object[] BvgLpp(ElmNamespaces ns, Job job, Receiver receiver)
    {
      var validAsOf = (string) receiver.Institution?.Element(ns.Sd + "GeneralValidAsOf");
      var persons = job.Persons
        .Select(p => new { Person = p, Salaries = receiver.SalariesOf(p).ToList() })
        .Where(x => x.Salaries.Any())
        .ToList();
      var identified = persons.Where(x => IsIdentified(ns, x.Person)).ToList();
      var unknown = persons.Where(x => !IsIdentified(ns, x.Person)).ToList();

      XElement Person(XElement person, IEnumerable<XElement> salaries, bool known)
      {
        var particulars = person.Element(ns.Sd + "Particulars");
        return new XElement(ns.Sd + "Person",
          Copy(particulars.Element(ns.Sd + "Social-InsuranceIdentification")),
          Copy(particulars.Element(ns.Sd + "Lastname")),
          Copy(particulars.Element(ns.Sd + "Firstname")),
          Copy(particulars.Element(ns.Sd + "Sex")),
          Copy(particulars.Element(ns.Sd + "DateOfBirth")),
          Copy(particulars.Element(ns.Sd + "CivilStatus")),
          new XElement(ns.Sd + "Contributions", salaries.Select(salary =>
          {
            if (!known)
            {
              return new XElement(ns.Sd + "Contribution", new XElement(ns.Sd + "Unknown"));
            }
            var basis = ElmService.Amount(salary.Element(ns.Sd + "BVG-LPP-AnnualBasis")) ?? 0m;
            var share = Math.Round(basis * BvgLppShare, 2, MidpointRounding.AwayFromZero);
            return new XElement(ns.Sd + "Contribution",
              validAsOf == null ? null : new XElement(ns.Sd + "ValidAsOf", validAsOf),
              new XElement(ns.Sd + "EmployeeContribution", ElmService.Amount(share)),
              new XElement(ns.Sd + "EmployerContribution", ElmService.Amount(share)));
          })));
      }

      XElement Total(string name, int count) => new XElement(ns.Sd + name,
        new XElement(ns.Sd + "Total", count),
        new XElement(ns.Sd + "DetailsAvailable", count));

      return new object[]
      {
        new XElement(ns.Sdc + "ChangesConsideredUpTo", Today()),
        new XElement(ns.Sdc + "Staff",
          identified.Count == 0 ? null : new XElement(ns.Sd + "Identified", identified.Select(x => Person(x.Person, x.Salaries, true))),
          unknown.Count == 0 ? null : new XElement(ns.Sd + "Unknown", unknown.Select(x => Person(x.Person, x.Salaries, false)))),
        new XElement(ns.Sdc + "Summary",
          new XElement(ns.Sd + "Persons",
            Total("Identified", identified.Count),
            Total("Unknown", unknown.Count),
            Total("Missing", 0)),
          new XElement(ns.Sd + "Contributions-BVG-LPP-Code",
            new XElement(ns.Sd + "Identical", identified.Count),
            new XElement(ns.Sd + "ManualMutationRequiredFrom", 0),
            new XElement(ns.Sd + "AutomaticMutationPossibleFrom", 0),
            new XElement(ns.Sd + "AutomaticMutationProcessedFrom", 0),
            new XElement(ns.Sd + "MappedFrom", 0),
            new XElement(ns.Sd + "Unknown", unknown.Count),
            new XElement(ns.Sd + "Missing", 0))),
      };
    }

    private static bool IsIdentified(ElmNamespaces ns, XElement person)
    {
      return person.Element(ns.Sd + "Particulars")?.Element(ns.Sd + "Social-InsuranceIdentification")?.Element(ns.Sd + "SV-AS-Number") != null;
    }

    /// <summary>
    /// The institution as the request identified it (or as the declaration names it), as
    /// sdc:Institution; comments are left out.
    /// </summary>
    private static XElement Institution(ElmNamespaces ns, XElement institution)
    {
      if (institution == null)
      {
        return null;
      }
      return new XElement(ns.Sdc + "Institution",
        institution.Attributes().Where(a => !a.IsNamespaceDeclaration).Select(a => new XAttribute(a)),
        institution.Elements().Where(e => e.Name.LocalName != "Comment").Select(Copy));
    }

    private static XElement Copy(XElement element) => element == null ? null : new XElement(element);

    private static string Today() => DateTime.Today.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
  }
}
