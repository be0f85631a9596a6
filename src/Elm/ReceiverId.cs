/*
 * Identifies a receiver by a domain id plus an optional instance name, parsed from text shaped as
 * domain or domain[instance]. Display text, wildcard matching and canonical instance names all
 * derive from those two values. Equality and ordering delegate to the loose comparer, so an id
 * without an instance name equals any id of the same domain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Alririo;
using Alririo.ComponentModel;

namespace Elm
{
    public sealed record ReceiverId : IComparable<ReceiverId>, IEquatable<ReceiverId>
	{
		public static ReceiverId Parse(string value)
		{
			return TryParse(value) ?? throw new FormatException("Receiver ID bad format");
		}

		/// <summary>
		/// The domain part may not contain '[' and a bracketed instance needs at least one
		/// character, so 'X[]' or 'X[a]b' fail to match and yield null. A domain that
		/// DomainId.TryParse rejects also yields null. Without brackets the instance group is
		/// empty.
		/// </summary>
		public static ReceiverId? TryParse(string value)
		{
			var m = Regex.Match(value, "^(?<domain>[^\\[]+)(?:\\[(?<instance>[^\\]]+)\\])?$");

			if (m.Success)
			{
				var domainName = m.Groups["domain"].Value;
				var instanceName = m.Groups["instance"].Value;

				var domain = DomainId.TryParse(domainName);

				if (domain != null)
				{
					return new ReceiverId(domain, instanceName);
				}
			}

			return null;
		}

		public static readonly ReceiverId					Unknown			= new ReceiverId(DomainId.Unknown, null);

		public static readonly ReceiverId					Statistic		= new ReceiverId(DomainId.Statistic, null);

		public static readonly ReceiverId					TaxRef			= new ReceiverId(DomainId.Tax, null);


		public static string CanonicalizeInstanceName(params string[] instanceNameAtoms)
		{
			return CanonicalizeInstanceName(instanceNameAtoms.AsEnumerable());
		}


		public static string CanonicalizeInstanceName(IEnumerable<string> instanceNameAtoms)
		{
			// Each atom is canonicalized separately and the results are joined with '&', so the
			// atoms 'a b' and 'c' give 'ab&c'.
			return string.Join(Constants.InstanceNameAtomsSeparator, instanceNameAtoms.NonNullNorEmpty().Select(CanonicalizeInstanceNameAtom));
		}


		static string CanonicalizeInstanceNameAtom(string atom)
		{
			var tokens = atom
				.Split(Constants.InstanceNameTokensSeparator, StringSplitOptions.RemoveEmptyEntries)
				.NonNullNorEmpty();

			// Tokens split on the separator characters go through TrimLeadingZeros and are
			// concatenated with no separator. Trailing tokens equal to "0" are dropped, so 'ab-cd'
			// and 'ab cd' both give 'abcd'.
			return string.Join
			(
				string.Empty,

				tokens
					.Select(token => token.TrimLeadingZeros())
					.NonNullNorEmpty()
					.SkipLastWhile(token => token == "0")
			);
		}


		public ReceiverId(DomainId domainId, string instanceName = null)
		{
			this.domainId = domainId ?? throw new ArgumentNullException(nameof(domainId));
			// A null instance name is stored as empty, so InstanceName is never null.
			this.instanceName = instanceName ?? string.Empty;
		}


		public DomainId						DomainId { get { return this.domainId; } }

		public string						InstanceName { get { return this.instanceName; } }


		public string DisplayName
		{
			get
			{
				return string.Join
				(
					string.Empty,

					from atom in this.DisplayNameAtoms
					where atom != null
					select atom
				);
			}
		}


		IEnumerable<string> InstanceNames
		{
			get
			{
				return
					from n in EnumerableEx.Return(this.InstanceName)
					where !string.IsNullOrEmpty(n)
					select n;
			}
		}


		IEnumerable<string> DomainNames
		{
			get
			{
				return this.DomainId.Names;
			}
		}


		IEnumerable<string> DisplayNameAtoms
		{
			get
			{
				yield return this.DomainId.ShortName;

				if (!string.IsNullOrEmpty (this.InstanceName))
				{
					yield return $"[{this.InstanceName}]";
				}
			}
		}


		IEnumerable<string> GetBestMatchesCandidates(string wildcardPattern)
		{
			// A pattern starting with '#' searches only the instance name, and the '#' stays in
			// the pattern passed on to the regex conversion.
			if (wildcardPattern.StartsWith("#"))
			{
				//	Interroger les instances directes...

				return this.InstanceNames;
			}
			else
			{
				// When IndexOfAnyWildcard returns 0, both instance and domain names are searched;
				// otherwise only the domain names are.
				if (wildcardPattern.IndexOfAnyWildcard() == 0)
				{
					//	Interroger à la fois les instances et le domaine...

					return this.InstanceNames.Concat(this.DomainNames).ToArray();
				}
				else
				{
					//	Interroger uniquement la définition du domaine...

					return this.DomainNames.ToArray();
				}
			}
		}


		public IEnumerable<string> BestMatches(string wildcardPattern)
		{
			var candidates = this.GetBestMatchesCandidates(wildcardPattern);
			var wildcardAsRegularExpressionPattern = wildcardPattern.Wildcard2RegexPattern(anchor: true, caseSensitive: true);

			return candidates.BestMatches(wildcardAsRegularExpressionPattern);
		}


		public IEnumerable<string> BestMatches(params string[] wildcardPatterns)
		{
			return this.BestMatches(wildcardPatterns.AsEnumerable());
		}


		public IEnumerable<string> BestMatches(IEnumerable<string> wildcardPatterns)
		{
			// Results of each pattern are concatenated in pattern order and materialized at once.
			return wildcardPatterns.SelectMany(wildcardPattern => this.BestMatches(wildcardPattern)).ToArray();
		}


		public override string ToString() => this.DisplayName;


		public override int GetHashCode() => ReceiverIdComparer.Loose.GetHashCode();
		public bool Equals(ReceiverId other) => ReceiverIdComparer.Loose.Equals(this, other);
		public int CompareTo(ReceiverId other) => ReceiverIdComparer.Loose.Compare(this, other);


		static class Constants
		{
			public const string InstanceNameAtomsSeparator = "&";

			public static readonly char[] InstanceNameTokensSeparator
				= " .-_:'/\\|+=".ToArray();
		}


		readonly DomainId					domainId;
		readonly string						instanceName;
    }
}
