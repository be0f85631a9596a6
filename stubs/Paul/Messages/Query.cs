// Stand-in for the outside KLE payroll engine (the Paul payroll SDK), which can't be had; written
// from the project's calls (006 PaulService.RunQuery: query.Name, query.Args).

namespace Paul.Messages
{
	/// <summary>
	/// A query to the engine: its name and its arguments (JSON text or null).
	/// </summary>
	public sealed class Query
	{
		public Query(string name, string args)
		{
			this.Name = name;
			this.Args = args;
		}

		public string Name { get; }

		public string Args { get; }

		public override string ToString()
		{
			return string.Format ("{0}[{1}]", nameof (Query), this.Name);
		}
	}
}
