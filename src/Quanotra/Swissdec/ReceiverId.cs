/*
 * Identifies a receiver by its domain and an optional instance name, written as Domain or
 * Domain[instance]. Equality and ordering go through ReceiverIdComparer.Loose, under which an id
 * with an empty instance name equals every id of its domain. BestMatches picks which names to test
 * against wildcard patterns, and CanonicalizeInstanceName normalizes instance names built from
 * several parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Alririo;
using Alririo.Linq;

namespace Quanotra.Swissdec
{
    public class ReceiverId : IEquatable<ReceiverId>, IComparable<ReceiverId>
    {
        /// <summary>
        /// A null domain throws; a null instance name is stored as empty, so InstanceName is never
        /// null.
        /// </summary>
        public ReceiverId(DomainId domainId, string instanceName = default)
        {
            if (domainId == null)
            {
                throw new ArgumentNullException("domainId");
            }
            this.domainId = domainId;
            this.instanceName = instanceName ?? string.Empty;
        }

        public static bool operator ==(ReceiverId id1, ReceiverId id2)
        {
            // object.Equals handles nulls and then calls the overridden Equals, so == uses loose
            // equality.
            return object.Equals(id1, id2);
        }

        public static bool operator !=(ReceiverId id1, ReceiverId id2)
        {
            return !object.Equals(id1, id2);
        }

        public DomainId DomainId
        {
            get { return this.domainId; }
        }

        public string InstanceName
        {
            get { return this.instanceName; }
        }

        public string DisplayName
        {
            get { return string.Concat(this.DisplayNameAtoms); }
        }

        /// <summary>
        /// A null pattern throws in GetBestMatchesCandidates; otherwise the pattern is turned into
        /// a regex and run against the chosen candidate names.
        /// </summary>
        public IEnumerable<string> BestMatches(string wildcardPattern)
        {
            var candidates = this.GetBestMatchesCandidates(wildcardPattern);
            var regex = wildcardPattern.Wildcard2RegexPattern(true, true);
            var matches = candidates.BestMatches(regex);
            return matches;
        }

        public IEnumerable<string> BestMatches(params string[] wildcardPatterns)
        {
            return this.BestMatches(wildcardPatterns.AsEnumerable());
        }

        public IEnumerable<string> BestMatches(IEnumerable<string> wildcardPatterns)
        {
            // Concatenates the results of all patterns in pattern order, keeps duplicates, and
            // materializes everything at once.
            return
                (from wildcardPattern in wildcardPatterns
                 from match in this.BestMatches(wildcardPattern)
                 select match)
                .ToArray();
        }

        private IEnumerable<string> GetBestMatchesCandidates(string wildcardPattern)
        {
            // A pattern starting with "#" is tested only against the instance name, which yields
            // nothing when that name is empty.
            if (wildcardPattern.StartsWith("#"))
            {
                return this.InstanceNames;
            }
            // A pattern starting with a wildcard is tested against the instance name and all
            // domain names; any other pattern is tested against the domain names only.
            if (wildcardPattern.IndexOfAnyWildcard() == 0)
            {
                return this.InstanceNames.Concat(this.DomainNames).ToArray();
            }
            return this.DomainNames.ToArray();
        }

        private IEnumerable<string> InstanceNames
        {
            get { return EnumerableEx.Return(this.InstanceName).Where(x => !string.IsNullOrEmpty(x)); }
        }

        private IEnumerable<string> DomainNames
        {
            get { return this.DomainId.Names; }
        }

        public static ReceiverId Parse(string value)
        {
            var id = ReceiverId.TryParse(value);
            if (id == null)
            {
                throw new FormatException("Receiver ID bad format");
            }
            return id;
        }

        public static ReceiverId TryParse(string value)
        {
            // The domain part is everything before an optional bracketed instance. For example,
            // "BvgLpp[12]" gives domain "BvgLpp" and instance "12", while "BvgLpp[]" fails because
            // the brackets must hold at least one character. A null value throws
            // ArgumentNullException.
            var match = Regex.Match(value, @"^(?<domain>[^\[]+)(?:\[(?<instance>[^\]]+)\])?$");
            if (!match.Success)
            {
                return null;
            }
            var domainValue = match.Groups["domain"].Value;
            // Without brackets the group is unmatched and its Value is empty, so the id has no
            // instance name.
            var instanceName = match.Groups["instance"].Value;
            var domainId = DomainId.TryParse(domainValue);
            if (domainId == null)
            {
                return null;
            }
            return new ReceiverId(domainId, instanceName: instanceName);
        }

        public static string CanonicalizeInstanceName(params string[] instanceNameAtoms)
        {
            return CanonicalizeInstanceName(instanceNameAtoms.AsEnumerable());
        }

        public static string CanonicalizeInstanceName(IEnumerable<string> instanceNameAtoms)
        {
            // Joins the atoms with "&", the same value as Constants.InstanceNameAtomsSeparator.
            return string.Join("&", from atom in instanceNameAtoms.NonNullNorEmpty()
                                    select ReceiverId.CanonicalizeInstanceNameAtom(atom));
        }

        /// <summary>
        /// Splits the atom on the separator characters, trims leading zeros from each token, drops
        /// trailing tokens equal to "0" and joins the rest with no separator; for example,
        /// "12.34.0" and "12 34" both give "1234".
        /// </summary>
        private static string CanonicalizeInstanceNameAtom(string atom)
        {
            var tokens = atom.Split(ReceiverId.Constants.InstanceNameTokensSeparator, StringSplitOptions.RemoveEmptyEntries).NonNullNorEmpty();
            var canonTokens = (from token in tokens
                               select token.TrimLeadingZeros()).NonNullNorEmpty();
            var skippedCanonTokens = canonTokens.SkipLastWhile(token => token == "0");
            return string.Join(string.Empty, skippedCanonTokens);
        }

        public static readonly ReceiverId Unknown = new ReceiverId(DomainId.Unknown, instanceName: null);
        public static readonly ReceiverId Statistic = new ReceiverId(DomainId.Statistic, instanceName: null);
        public static readonly ReceiverId TaxRef = new ReceiverId(DomainId.Tax, instanceName: null);

        /// <summary>
        /// Example: instance "7" in a domain whose short name is S gives "S[7]", while an empty
        /// instance adds nothing.
        /// </summary>
        private IEnumerable<string> DisplayNameAtoms
        {
            get
            {
                yield return this.domainId.ShortName;
                if (!string.IsNullOrEmpty(this.instanceName))
                {
                    yield return string.Format("[{0}]", this.instanceName);
                }
            }
        }

        private IEnumerable<string> MatchingCandidates
        {
            get
            {
                if (string.IsNullOrEmpty(this.InstanceName))
                {
                    return this.domainId.Names;
                }
                return System.Linq.Enumerable.Repeat(this.InstanceName, 1);
            }
        }

        public override string ToString()
        {
            return this.DisplayName;
        }

        public override int GetHashCode()
        {
            return ReceiverIdComparer.Loose.GetHashCode();
        }

        public sealed override bool Equals(object obj)
        {
            return this.Equals(obj as ReceiverId);
        }

        /// <summary>
        /// Uses loose equality, so "BvgLpp" equals "BvgLpp[12]", while "BvgLpp[12]" and
        /// "BvgLpp[13]" differ.
        /// </summary>
        public bool Equals(ReceiverId other)
        {
            return ReceiverIdComparer.Loose.Equals(this, other);
        }

        public int CompareTo(ReceiverId other)
        {
            return ReceiverIdComparer.Loose.Compare(this, other);
        }

        private readonly DomainId domainId;
        private readonly string instanceName;

        private class Constants
        {
            public const string InstanceNameAtomsSeparator = "&";

            /// <summary>
            /// These characters split an instance name atom into tokens: space, dot, hyphen,
            /// underscore, colon, apostrophe, slash, backslash, pipe, plus and equals.
            /// </summary>
            public static readonly char[] InstanceNameTokensSeparator = " .-_:'/\\|+=".ToArray();
        }
    }
}
