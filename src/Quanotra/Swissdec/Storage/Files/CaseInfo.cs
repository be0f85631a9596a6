/*
 * Immutable pair of a case id and its case scheme, where a null scheme is replaced by
 * CaseScheme.Default on construction.
 */
using System.Linq.Expressions;

using Alririo.Xml;

using Newtonsoft.Json;

namespace Quanotra.Swissdec.Storage.Files
{
	public sealed class CaseInfo
	{
		public CaseInfo(CaseId id, ICaseScheme scheme)
		{
			this.id						= id;
			this.scheme					= scheme ?? CaseScheme.Default;
		}

		public CaseId						Id
		{
			get
			{
				return this.id;
			}
		}

		public ICaseScheme					Scheme
		{
			get
			{
				return this.scheme;
			}
		}

		/// <summary>
		/// Null arguments keep the current values; if both resulting values equal the current ones,
		/// this instance is returned, so With(scheme: sameScheme) gives back this.
		/// </summary>
		public CaseInfo						With(CaseId id = null, ICaseScheme scheme = null)
		{
			var effectiveId					= id ?? this.Id;
			var effectiveScheme				= scheme ?? this.Scheme;

			var unchanged					= (effectiveId == this.Id) && (effectiveScheme == this.scheme);

			if (unchanged)
			{
				return this;
			}
			else
			{
				return new CaseInfo (effectiveId, effectiveScheme);
			}
		}

		public override string				ToString()
		{
			return string.Format ("{0}[{1}]", this.GetType ().Name, this.Id);
		}


		private readonly CaseId				id;
		private readonly ICaseScheme		scheme;
	}
}
