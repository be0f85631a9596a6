/*
 * Wraps an SdTag as a receiver domain, with one shared instance per known domain and parsing from
 * text. Equality, hashing and ordering all go through the wrapped tag, so a parsed id equals the
 * matching static field. The static sequences group the domains into insurances, institutions (the
 * insurances plus TaxAtSource) and offices; All chains institutions and offices and leaves out
 * Unknown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alririo;
using Alririo.Linq;
using Alririo.ComponentModel;

namespace Quanotra.Swissdec
{
    public class DomainId : IEquatable<DomainId>, IComparable<DomainId>
    {
        /// <summary>
        /// A null source throws NullReferenceException here.
        /// </summary>
        public static implicit operator SdTag(DomainId source)
        {
            return source.tag;
        }

        public static bool operator ==(DomainId id1, DomainId id2)
        {
            // The default comparer returns true for two nulls and false when only one is null;
            // otherwise it calls Equals(DomainId).
            return EqualityComparer<DomainId>.Default.Equals(id1, id2);
        }

        public static bool operator !=(DomainId id1, DomainId id2)
        {
            return !(id1 == id2);
        }

        /// <summary>
        /// Throws FormatException wherever TryParse returns null, that is for blank text or a name
        /// that matches no tag.
        /// </summary>
        public static DomainId Parse(string value)
        {
            var id = DomainId.TryParse(value);
            if (id == null)
            {
                throw new FormatException("Domain ID bad format");
            }
            return id;
        }

        public static DomainId TryParse(string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                // Enum names are tried first, ignoring case; Enum.TryParse also accepts numeric
                // text, even a number that no member has.
                if (Enum.TryParse<SdTag>(value, ignoreCase: true, out var tag))
                {
                    return new DomainId(tag);
                }
                // Otherwise the text is looked up as a tag name through RTag over Range.Infinity,
                // and a non-null result is cast to SdTag.
                var trTag = RTag.TagOrDefault<SdTag>(TagName.Get(value), Range.Infinity);
                if (!trTag.IsNull)
                {
                    return new DomainId((SdTag)trTag);
                }
            }
            return null;
        }

        public static readonly DomainId Unknown = new DomainId(SdTag.Unknown);
        public static readonly DomainId AhvAvs = new DomainId(SdTag.AhvAvs);
        public static readonly DomainId BvgLpp = new DomainId(SdTag.BvgLpp);
        public static readonly DomainId FakCaf = new DomainId(SdTag.FakCaf);
        public static readonly DomainId KtgAmc = new DomainId(SdTag.KtgAmc);
        public static readonly DomainId UvgLaa = new DomainId(SdTag.UvgLaa);
        public static readonly DomainId UvgLaaSuva = new DomainId(SdTag.UvgLaaSuva);
        public static readonly DomainId UvgzLaac = new DomainId(SdTag.UvgzLaac);
        public static readonly DomainId TaxAtSource = new DomainId(SdTag.TaxAtSource);
        public static readonly DomainId Tax = new DomainId(SdTag.Tax);
        public static readonly DomainId Statistic = new DomainId(SdTag.Statistic);

        public static IEnumerable<DomainId> Insurances
        {
            get
            {
                yield return DomainId.AhvAvs;
                yield return DomainId.BvgLpp;
                yield return DomainId.FakCaf;
                yield return DomainId.KtgAmc;
                yield return DomainId.UvgLaa;
                yield return DomainId.UvgLaaSuva;
                yield return DomainId.UvgzLaac;
            }
        }

        public static IEnumerable<DomainId> Institutions
        {
            get
            {
                foreach (var id in DomainId.Insurances)
                {
                    yield return id;
                }
                yield return DomainId.TaxAtSource;
            }
        }

        public static IEnumerable<DomainId> Offices
        {
            get
            {
                yield return DomainId.Tax;
                yield return DomainId.Statistic;
            }
        }

        /// <summary>
        /// Yields ten domains: the seven insurances, TaxAtSource, Tax and Statistic.
        /// </summary>
        public static IEnumerable<DomainId> All
        {
            get { return DomainId.Institutions.Concat(DomainId.Offices); }
        }

        public SdTag Kind
        {
            get { return this.tag; }
        }

        /// <summary>
        /// These membership tests scan the static sequences and compare by tag.
        /// </summary>
        public bool IsInsurance
        {
            get { return DomainId.Insurances.Contains(this); }
        }

        public bool IsInstitution
        {
            get { return DomainId.Institutions.Contains(this); }
        }

        public bool IsOffice
        {
            get { return DomainId.Offices.Contains(this); }
        }

        public string Name
        {
            get { return this.tag.ToString(); }
        }

        public IEnumerable<string> Names
        {
            // Local names that repeat across the tag's names are dropped, so each name appears
            // once.
            get { return RTag.Names<SdTag>(this.tag, Range.Infinity).Select(x => x.LocalName).Distinct(); }
        }

        public string ShortName
        {
            get { return RTag.Name<SdTag>(this.tag, 0).LocalName; }
        }

        public override int GetHashCode()
        {
            return this.tag.GetHashCode();
        }

        public override string ToString()
        {
            return this.Name;
        }

        public sealed override bool Equals(object obj)
        {
            // An obj of another type becomes null and compares unequal.
            return this.Equals(obj as DomainId);
        }

        public bool Equals(DomainId other)
        {
            return other != null && this.tag == other.tag;
        }

        /// <summary>
        /// A null other sorts before this id; otherwise the order follows the tag, which for an
        /// enum means its numeric value.
        /// </summary>
        public int CompareTo(DomainId other)
        {
            return other == null ? 1 : Comparer<SdTag>.Default.Compare(this.tag, other.tag);
        }

        /// <summary>
        /// The constructor is private, so the only instances are the static fields and the results
        /// of parsing.
        /// </summary>
        private DomainId(SdTag tag)
        {
            this.tag = tag;
        }

        private readonly SdTag tag;
    }
}
