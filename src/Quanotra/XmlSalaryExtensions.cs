/*
 * Classifies salary XML elements by SdTag and keeps count elements in step with them. Lookups go
 * through static tables: salary group containers, salary and salary-total tags mapped to their
 * distributor tag, and salary tags mapped to the counter tag that records how many occur. Names
 * that resolve to no SdTag give false or null instead of throwing. UpdateSalaryCounters resolves
 * the tables to XNames for the version of the counters root and writes each count into an existing
 * counter child.
 */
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

        /// <summary>
        /// True only for the group container tags in salaryGroupTags; individual entries such as
        /// AhvAvsSalary are not in that set.
        /// </summary>
        public static bool IsSalary(this XName name)
        {
            var tag = name.SdTag();
            return tag.HasValue && salaryGroupTags.Contains(tag.Value);
        }

        /// <summary>
        /// TaxSalary and TaxAnnuity both map to Tax. An unmapped tag yields null.
        /// </summary>
        public static SdTag? SalaryToDistributor(this XName salary)
        {
            var tag = salary.SdTag();
            return tag.HasValue && salaryToDistributor.TryGetValue(tag.Value, out var distributorTag)
                ? distributorTag
                : default(SdTag?);
        }

        /// <summary>
        /// Covers the AhvAvs, UvgLaa, UvgzLaac, KtgAmc, FakCaf and TaxAtSource totals; any other
        /// name yields null.
        /// </summary>
        public static SdTag? SalaryTotalToDistributor(this XName salaryTotal)
        {
            var tag = salaryTotal.SdTag();
            return tag.HasValue && salaryTotalToDistributor.TryGetValue(tag.Value, out var distributorTag)
                ? distributorTag
                : default(SdTag?);
        }


        /// <summary>
        /// Lazy filter that applies the same test as IsSalary to each element.
        /// </summary>
        public static IEnumerable<XElement> SalaryGroups(this IEnumerable<XElement> elements)
        {
            return from e in elements
                   let t = e.Name.SdTag()
                   where t.HasValue && salaryGroupTags.Contains(t.Value)
                   select e;
        }

        public static void UpdateSalaryCounters(this IEnumerable<XElement> salaryElementCandidates, XElement salaryCountersRoot)
        {
            // The namespace version of the counters root decides which tag pairs apply and which
            // XNames they resolve to. Version throws when the root is outside the known
            // namespaces.
            var version = salaryCountersRoot.Version();
            // Pairs whose salary tag lacks this version are dropped before their names are
            // resolved.
            var salaryToCounter = XmlSalaryExtensions.salaryToCounter.Where(kv => kv.Key.HasVersion(version)).ToDictionary(kv => kv.Key.XName(version), kv => kv.Value.XName(version));

            // Matching is by full XName, so elements in another version's namespace are not
            // counted.
            var counterElements = from e in salaryElementCandidates
                           where salaryToCounter.ContainsKey(e.Name)
                           select e;

            // Every known salary name starts at zero, so a counter whose salaries are all absent
            // is reset to 0 instead of being left unchanged.
            var counts = salaryToCounter.Keys.ToDictionary(name => name, _ => 0);

            foreach (var counterElement in counterElements)
            {
                counts[counterElement.Name]++;
            }

            foreach (var salaryName in salaryToCounter.Keys)
            {
                var salaryCounterName = salaryToCounter[salaryName];

                // Only direct children of the root are searched. A missing counter element is
                // skipped, not created.
                var counterElement = salaryCountersRoot.Element(salaryCounterName);

                if(counterElement != null)
                {
                    var counter = counts[salaryName];

                    // For example, three AhvAvsSalary candidates and none for UvgLaa set
                    // NumberOfAhvAvsSalaryTags to 3 and NumberOfUvgLaaSalaryTags to 0, when both
                    // counter elements exist.
                    counterElement.SetValue(counter);
                }

            }

        }

        /// <summary>
        /// The group container tags that IsSalary and SalaryGroups test against.
        /// </summary>
        static readonly HashSet<SdTag> salaryGroupTags = new HashSet<SdTag>
        {
            SdTag.AhvAvsSalaries,
            SdTag.UvgLaaSalaries,
            SdTag.UvgzLaacSalaries,
            SdTag.KtgAmcSalaries,
            SdTag.BvgLppSalaries,
            SdTag.FakCafSalaries,
            SdTag.TaxAtSourceSalaries,
            SdTag.TaxSalaries,
            SdTag.StatisticSalaries,
        };

        /// <summary>
        /// Keys are single salary entries. Two keys share the Tax distributor.
        /// </summary>
        static readonly IDictionary<SdTag, SdTag> salaryToDistributor = new Dictionary<SdTag, SdTag>
        {
            { SdTag.AhvAvsSalary, SdTag.AhvAvs },
            { SdTag.UvgLaaSalary, SdTag.UvgLaa },
            { SdTag.UvgzLaacSalary, SdTag.UvgzLaac },
            { SdTag.KtgAmcSalary, SdTag.KtgAmc },
            { SdTag.BvgLppSalary, SdTag.BvgLpp },
            { SdTag.FakCafSalary, SdTag.FakCaf },
            { SdTag.TaxAtSourceSalary, SdTag.TaxAtSource },
            { SdTag.TaxSalary, SdTag.Tax },
            { SdTag.TaxAnnuity, SdTag.Tax },
            { SdTag.StatisticSalary, SdTag.Statistic },
        };

        static readonly IDictionary<SdTag, SdTag> salaryTotalToDistributor = new Dictionary<SdTag, SdTag>
        {
            { SdTag.AhvAvsTotals, SdTag.AhvAvs },
            { SdTag.UvgLaaTotals, SdTag.UvgLaa },
            { SdTag.UvgzLaacTotals, SdTag.UvgzLaac },
            { SdTag.KtgAmcTotals, SdTag.KtgAmc },
            { SdTag.FakCafTotals, SdTag.FakCaf },
            { SdTag.TaxAtSourceTotals, SdTag.TaxAtSource },
        };

        /// <summary>
        /// TaxAnnuity gets its own counter here, separate from TaxSalary, even though both map to
        /// the Tax distributor.
        /// </summary>
        static readonly IDictionary<SdTag, SdTag> salaryToCounter = new Dictionary<SdTag, SdTag>
        {
            { SdTag.AhvAvsSalary, SdTag.NumberOfAhvAvsSalaryTags },
            { SdTag.UvgLaaSalary, SdTag.NumberOfUvgLaaSalaryTags },
            { SdTag.UvgzLaacSalary, SdTag.NumberOfUvgzLaacSalaryTags },
            { SdTag.KtgAmcSalary, SdTag.NumberOfKtgAmcSalaryTags},
            { SdTag.BvgLppSalary, SdTag.NumberOfBvgLppSalaryTags},
            { SdTag.FakCafSalary, SdTag.NumberOfFakCafSalaryTags},
            { SdTag.TaxAnnuity, SdTag.NumberOfTaxAnnuityTags},
            { SdTag.TaxAtSourceSalary, SdTag.NumberOfTaxAtSourceSalaryTags},
            { SdTag.TaxSalary, SdTag.NumberOfTaxSalaryTags},
            { SdTag.StatisticSalary, SdTag.NumberOfStatisticSalaryTags}
        };
    }
}
