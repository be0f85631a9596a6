/*
 * Opens an Elm cabinet on the engine and hands the cabinet's current case frame stream to the base
 * command's execution. The cabinet is either opened by reference id alone or, when a store
 * location argument is given, opened with a new id built from that location and the command
 * options.
 */
using System;
using Quanotra.Swissdec.Commands;
using Quanotra.Swissdec.Storage;
using Quanotra.Swissdec.Model;
using System.Linq;
using Quanotra.Swissdec.Storage.Files;

namespace Quanotra.Swissdec.Transmitter
{
	public class EngineOpenElmCabinetCommand
		: ElmCabinetCommand
	{
		public EngineOpenElmCabinetCommand(IEngineOpenElmCabinetOptions options, Guid engineId)
			: base(options, engineId)
		{
			;
		}
        
		protected override void DoExecute(ICommandTarget target)
		{
			this.ProcessDefaultOptions(target);

			var cabinet = this.ProcessArguments(target as Engine);
            var framesObservable = cabinet.Store.CurrentCaseFrame();

			this.DoExecute(cabinet, framesObservable);
		}

		private IEngineOpenElmCabinetOptions		CommandOptions
		{
			get
			{
				return this.Options as IEngineOpenElmCabinetOptions;
			}
		}

		private ElmCabinetId CreateCabinetId(IStoreNodeLocation storeLocation)
		{
			var options = this.CommandOptions;

			return new ElmCabinetId
			(
				options.CabinetReferenceId,
				storeLocation,
				options.CompletionKind,
				options.ResultIntegrationServiceKind,
				options.ConsumerKind,
				options.ConsumerUri,
				options.DefaultCaseSettings,
				options.InstantiateCantonsOfTaxation
			);
		}

		/// <summary>
		/// Accepts zero or one argument. With none, the cabinet is opened by reference id alone.
		/// With one, a relative path such as data is resolved against the working directory,
		/// EnsureExists is called on its store node, and a new id is built. Every failure is
		/// rethrown as a CommandLineException.
		/// </summary>
		private ElmCabinet ProcessArguments(Engine engine)
		{
			var options = this.CommandOptions;

			if (options.Arguments.Count () > 1)
			{
				throw new CommandLineException(this.Options, "Invalid number of arguments");
			}

			string			location = options.Arguments.FirstOrDefault ();
            ElmCabinet		result;

			try
			{
				if (location == null)
				{
					result = engine.OpenElmCabinet(options.CabinetReferenceId);
				}
				else
				{
					location = Alririo.IO.PathEx.GetFullPath(location, this.Options.CurrentWorkingDirectory);

					var storeLocation = new StoreNodeLocation(location).EnsureExists();
					var cabinetId = this.CreateCabinetId(storeLocation);
					
					result = engine.OpenElmCabinet(cabinetId, this, options.Scheduler);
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
