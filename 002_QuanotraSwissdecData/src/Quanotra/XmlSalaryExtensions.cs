using Alririo;
using Alririo.Linq;
using Quanotra.Swissdec;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra
{
    public static class XmlSalaryExtensions
    {
        public static bool IsSalary(this XElement element) => element.Name.IsSalary();

        public static bool IsSalary(this XName name)
        {
            var tag = name.SdTag();
            return tag.HasValue && salaryGroupTags.Contains(tag.Value);
        }

        public static SdTag? SalaryToDistributor(this XName salary)
        {
            var tag = salary.SdTag();
            return tag.HasValue && salaryToDistributor.TryGetValue(tag.Value, out var distributorTag)
                ? distributorTag
                : default(SdTag?);
        }

        public static SdTag? SalaryTotalToDistributor(this XName salaryTotal)
        {
            var tag = salaryTotal.SdTag();
            return tag.HasValue && salaryTotalToDistributor.TryGetValue(tag.Value, out var distributorTag)
                ? distributorTag
                : default(SdTag?);
        }


        public static IEnumerable<XElement> SalaryGroups(this IEnumerable<XElement> elements)
        {
            return from e in elements
                   let t = e.Name.SdTag()
                   where t.HasValue && salaryGroupTags.Contains(t.Value)
                   select e;
        }

        public static void UpdateSalaryCounters(this IEnumerable<XElement> salaryElementCandidates, XElement salaryCountersRoot)
        {
            var version = salaryCountersRoot.Version();
            // Only tag pairs defined for the root's schema version take part, and names are built
            // in that version's namespace, so elements from another version are never counted.
            var salaryToCounter = XmlSalaryExtensions.salaryToCounter.Where(kv => kv.Key.HasVersion(version)).ToDictionary(kv => kv.Key.XName(version), kv => kv.Value.XName(version));

            var counterElements = from e in salaryElementCandidates
                           where salaryToCounter.ContainsKey(e.Name)
                           select e;

            // Every counter starts at zero, so a counter element present under the root is written
            // as 0 when no matching salary element occurs.
            var counts = salaryToCounter.Keys.ToDictionary(name => name, _ => 0);

            foreach (var counterElement in counterElements)
            {
                // Safe to index: the filter above admits only names that are keys of
                // salaryToCounter, and counts was built from those same keys.
                counts[counterElement.Name]++;
            }

            foreach (var salaryName in salaryToCounter.Keys)
            {
                var salaryCounterName = salaryToCounter[salaryName];

                var counterElement = salaryCountersRoot.Element(salaryCounterName);

                // A counter element missing from the root is skipped, not created.
                if(counterElement != null)
                {
                    var counter = counts[salaryName];

                    // Each candidate element counts once, so duplicate salary elements raise the
                    // counter; the value is the element count, not a sum of amounts.
                    counterElement.SetValue(counter);
                }

            }

        }

        /// <summary>
        /// These are group tags, not the salary tags used as keys in the dictionaries below, so
        /// IsSalary and SalaryToDistributor answer for different elements.
        /// </summary>
        static readonly HashSet<SdTag> salaryGroupTags = new HashSet<SdTag>
        {
            SdTag.SDG_Bruttoloehne_Waehrung,
            SdTag.SDS_OSR_ST_Gruppe,
            SdTag.SDS_QST_OSR_Gruppe,
            SdTag.SDS_Reform_Contribution_Gruppe,
            SdTag.SDS_Sterbedeckungsbetrag_Gruppe,
            SdTag.SDS_Sterbedeckungsbetrag_Summe_Gruppe,
            SdTag.SDS_Kinderzulage_Gruppe,
            SdTag.SDS_Sterbedeckungsbetrag_ST_Gruppe,
            SdTag.SDS_Kinder_Ausbildungszulage_Gruppe,
        };

        /// <summary>
        /// Both Sterbedeckungsbetrag_ST and Sterbedeckungsbetrag_STSumme map to the same
        /// distributor, so this mapping cannot be inverted one to one.
        /// </summary>
        static readonly IDictionary<SdTag, SdTag> salaryToDistributor = new Dictionary<SdTag, SdTag>
        {
            { SdTag.SDG_Bruttoloehne_Waehrung_Lohnorgan, SdTag.SD_Bruttoloehne_Waehrung_Verteiler },
            { SdTag.SDS_OSR_ST, SdTag.SDS_OSR_ST_Verteiler },
            { SdTag.SDS_QSTT_OSR, SdTag.SDS_QST_OSR_Verteiler },
            { SdTag.SDS_Reform_Contribution, SdTag.SDS_ReformContribution_Verteiler },
            { SdTag.SDS_Sterbedeckungsbetrag, SdTag.SDS_Sterbedeckungsbetrag_Verteiler },
            { SdTag.SDS_Sterbedeckungsbetrag_Summe, SdTag.SDS_Sterbedeckungsbetrag_Summe_Verteiler },
            { SdTag.SDS_Kinderzulage, SdTag.SDS_Kinderzulage_Verteiler },
            { SdTag.SDS_Sterbedeckungsbetrag_ST, SdTag.SDS_Sterbedeckungsbetrag_ST_Verteiler },
            { SdTag.SDS_Sterbedeckungsbetrag_STSumme, SdTag.SDS_Sterbedeckungsbetrag_ST_Verteiler },
            { SdTag.SDS_Kinder_Ausbildungszulage, SdTag.SDS_Kinder_Ausbildungszulage_Verteiler },
        };

        static readonly IDictionary<SdTag, SdTag> salaryTotalToDistributor = new Dictionary<SdTag, SdTag>
        {
            { SdTag.SDS_Bruttoloehne_Waehrung_Lohnorgan_Total, SdTag.SD_Bruttoloehne_Waehrung_Verteiler },
            { SdTag.SDS_OSR_ST_Verteiler_Total, SdTag.SDS_OSR_ST_Verteiler },
            { SdTag.SDS_QST_OSR_Verteiler_Total, SdTag.SDS_QST_OSR_Verteiler },
            { SdTag.SDS_ReformContribution_Verteiler_Total, SdTag.SDS_ReformContribution_Verteiler },
            { SdTag.SDS_Sterbedeckungsbetrag_Summe_Total, SdTag.SDS_Sterbedeckungsbetrag_Summe_Verteiler },
            { SdTag.SDS_Kinderzulage_Total, SdTag.SDS_Kinderzulage_Verteiler },
        };

        /// <summary>
        /// Sterbedeckungsbetrag_ST and STSumme keep separate counters here even though they share a
        /// distributor above.
        /// </summary>
        static readonly IDictionary<SdTag, SdTag> salaryToCounter = new Dictionary<SdTag, SdTag>
        {
            { SdTag.SDG_Bruttoloehne_Waehrung_Lohnorgan, SdTag.SD_Bruttoloehne_Waehrung_Total_Zaehler },
            { SdTag.SDS_OSR_ST, SdTag.SDS_OSR_ST_Total_Zaehler },
            { SdTag.SDS_QSTT_OSR, SdTag.SDS_QST_OSR_Total_Zaehler },
            { SdTag.SDS_Reform_Contribution, SdTag.SDS_ReformContribution_Total_Zaehler},
            { SdTag.SDS_Sterbedeckungsbetrag, SdTag.SDS_Sterbedeckungsbetrag_Total_Zaehler},
            { SdTag.SDS_Sterbedeckungsbetrag_Summe, SdTag.SDS_Sterbedeckungsbetrag_Summe_Total_Zaehler},
            { SdTag.SDS_Sterbedeckungsbetrag_STSumme, SdTag.SDS_Sterbedeckungsbetrag_STSumme_Total_Zaehler},
            { SdTag.SDS_Kinderzulage, SdTag.SDS_Kinderzulage_Total_Zaehler},
            { SdTag.SDS_Sterbedeckungsbetrag_ST, SdTag.SDS_Sterbedeckungsbetrag_ST_Total_Zaehler},
            { SdTag.SDS_Kinder_Ausbildungszulage, SdTag.SDS_Kinder_Ausbildungszulage_Versender_Zaehler}
        };
    }
}
