/*
 * Models an accounting period as a normalized date. Year pins any date to 31 December of its year,
 * and Month pins it to the first of its month, so equal periods share one Value. Equality and
 * hashing compare only the year, or the year and month. The Unknwon sentinel carries
 * DateTime.MinValue.
 */
using System;

namespace Quanotra.Swissdec.Data
{
    public abstract class AccountingPeriod
    {
        public AccountingPeriod(DateTime value)
        {
            Value = value;
        }

        /// <summary>
        /// UnknownPeriod overrides no equality, so it equals only itself, by reference.
        /// </summary>
        public static readonly AccountingPeriod Unknwon = new UnknownPeriod();

        public DateTime Value { get; }

        private class UnknownPeriod : AccountingPeriod
        {
            public UnknownPeriod()
                : base(DateTime.MinValue)
            {
            }

            /// <summary>
            /// Formats the year of DateTime.MinValue, so it prints as 0001.
            /// </summary>
            public override string ToString() => Value.ToString("yyyy");
        }

        public sealed class Year : AccountingPeriod, IEquatable<Year>
        {
            public Year(int year)
                : base(new DateTime(year, 12, 31))
            {
            }

            public Year(DateTime value)
                : base(new DateTime(value.Year, 12, 31))
            {
            }

            public override string ToString() => Value.ToString("yyyy");

            public override int GetHashCode() => Value.Year.GetHashCode();

            /// <summary>
            /// A Month passed here becomes null through the as cast, so a Year never equals a
            /// Month.
            /// </summary>
            public sealed override bool Equals(object obj) => Equals(obj as Year);

            public bool Equals(Year other) => other != null ? other.Value.Year == Value.Year : false;
        }

        public sealed class Month : AccountingPeriod, IEquatable<Month>
        {
            public Month(DateTime value)
                : base(new DateTime(value.Year, value.Month, 1))
            {
            }

            public override string ToString() => Value.ToString("yyyy-MM");

            /// <summary>
            /// XORs the year and month integers. Equal months therefore always share a hash.
            /// </summary>
            public override int GetHashCode() => Value.Year.GetHashCode() ^ Value.Month.GetHashCode();

            public sealed override bool Equals(object obj) => Equals(obj as Month);

            public bool Equals(Month other) => other != null ? other.Value.Year == Value.Year && other.Value.Month == Value.Month : false;
        }
    }
}
