/*
 * Base for commands run directly through Execute, without a target, event bus or disposal; Name is
 * the options' command verb, which ToString puts first.
 */
namespace Quanotra.Swissdec.Transmitter
{
	public abstract class InternalCommand : IInternalCommand
	{
		public InternalCommand(ICommandOptions options)
		{
			this.options = options;
		}

		public ICommandOptions Options
		{
			get
			{
				return this.options;
			}
		}

		public string Name
		{
			get
			{
				return this.options.CommandVerb;
			}
		}

		public override string ToString()
		{
			return string.Format ("{0} - {1}", this.Name, base.ToString ());
		}


		public abstract void Execute();


		readonly ICommandOptions options;
	}
}
