// Stand-in for the outside KLE payroll engine (the Paul payroll SDK), which can't be had; written
// from the project's calls (006 PaulService: a consumer message whose payload is a CompanySummary
// becomes a save action). The engine's fields of a company are not known here: the stand-in
// keeps the fields it is given, as they are.

using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Paul.Domains.Salaires
{
	/// <summary>
	/// The summary of a company, as the payroll program sends it.
	/// </summary>
	public sealed class CompanySummary
	{
		[JsonExtensionData]
		public IDictionary<string, JToken> Fields { get; } = new Dictionary<string, JToken> ();

		public override string ToString()
		{
			return string.Format ("{0}[{1}]", nameof (CompanySummary), string.Join (", ", this.Fields.Keys));
		}
	}
}
