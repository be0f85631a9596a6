/*
 * Opens a Kle cabinet on the engine, either by reference id or from a store location argument,
 * then releases the client and raises completion. The opened cabinet is not kept; the engine call
 * is made for its effect.
 */
using System;
using Quanotra.Swissdec.Commands;
using Quanotra.Swissdec.Storage;
using Quanotra.Swissdec.Model;
using System.Linq;
using Quanotra.Swissdec.Storage.Files;

namespace Quanotra.Swissdec.Transmitter
{
	public class EngineOpenKleCabinetCommand
		: CabinetCommand
	{
		public EngineOpenKleCabinetCommand(IEngineOpenCabinetOptions options, Guid engineId)
			: base (options, engineId)
		{
			;
		}
        
		protected override void DoExecute(ICommandTarget target)
		{
			var engine = target as Engine;

			this.ProcessDefaultOptions(target);
			this.ProcessArguments(engine);
			this.ReleaseClient(target);
			this.RaiseCompleted(target);
		}

		private IEngineOpenCabinetOptions			CommandOptions
		{
			get
			{
				return this.Options as IEngineOpenCabinetOptions;
			}
		}

		private KleCabinetId CreateCabinetId(IStoreNodeLocation storeLocation)
		{
			var options = this.CommandOptions;

			return new KleCabinetId
			(
				options.CabinetReferenceId,
				storeLocation,
				options.ConsumerKind,
				options.ConsumerUri,
				options.DefaultCaseSettings
			);
		}

		/// <summary>
		/// Follows the same argument rules as the Elm variant. More than one argument is rejected,
		/// and no argument opens by reference id only. A single argument is taken as a path
		/// relative to the working directory, and a new id is built from it. Failures are wrapped
		/// in CommandLineException.
		/// </summary>
		private KleCabinet ProcessArguments(Engine engine)
		{
			var options = this.CommandOptions;

			if (options.Arguments.Count () > 1)
			{
				throw new CommandLineException(this.Options, "Invalid number of arguments");
			}

			string			location = options.Arguments.FirstOrDefault ();
			KleCabinet		result;

			try
			{
				if (location == null)
				{
					result = engine.OpenKleCabinet(options.CabinetReferenceId);
				}
				else
				{
					location = Alririo.IO.PathEx.GetFullPath(location, this.Options.CurrentWorkingDirectory);

					var storeLocation = new StoreNodeLocation(location).EnsureExists();
					var cabinetId = this.CreateCabinetId(storeLocation);

					result = engine.OpenKleCabinet(cabinetId, this, options.Scheduler);
				}
			}
			catch (Exception e)
			{
				throw new CommandLineException(this.Options, e);
			}

			return result;
		}
	}
}
