/*
 * Merges another Swissdec folder store, named by the single argument, into the cabinet store and
 * reports the merge results through the shared base DoExecute. The folder path is resolved against
 * the client's working directory and must exist. The folder is loaded with the cabinet's default
 * case settings, and DeleteSource is passed on to Merge.
 */
using System;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Monads;
using System.Reactive.Linq;

using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Model;
using Quanotra.Swissdec.Model.Mixins;

namespace Quanotra.Swissdec.Transmitter
{
	public class CabinetMergeCommand : CabinetCommand
	{
		public CabinetMergeCommand(ICabinetMergeOptions options, object context, Guid cabinetEntityId) : base(options, context, cabinetEntityId)
		{ }

		protected override void DoExecute(ICommandTarget target)
		{
			this.ProcessDefaultOptions(target);

			var cabinet = target as Cabinet;
			var options = this.CommandOptions;
			if (options.Arguments.Count() != 1)
			{
				throw new CommandLineException(this.Options, "Invalid number of arguments");
			}

			// Resolved against the client's working directory, like the other commands.
			var storePath = Alririo.IO.PathEx.GetFullPath(options.Arguments.First(), this.Options.CurrentWorkingDirectory);
			// Only an existing directory is accepted; a file path fails here.
			if (!Directory.Exists(storePath))
			{
				// The message quotes the argument as typed, not the resolved path.
				throw new CommandLineException(this.Options, "Swissdec folder not found: '" + options.Arguments.First() + "'");
			}

			// The source store is read with the cabinet's default case settings, not with settings
			// taken from the source folder.
			var dataStore = this.LoadDataStore(storePath, cabinet.Store.Services.DefaultCaseSettings);

			var mergeCases = cabinet.Store.Merge(dataStore, options.DeleteSource);

			this.DoExecute(cabinet, mergeCases);
		}

		private ICabinetMergeOptions CommandOptions
		{
			get
			{
				return this.Options as ICabinetMergeOptions;
			}
		}

		/// <summary>
		/// Load failures are wrapped in CommandLineException so they surface as command errors.
		/// OperationCanceledException passes through unchanged, so a cancel still ends as a cancel.
		/// </summary>
		private Storage.IStore LoadDataStore(string storePath, CaseSettings settings)
		{
			try
			{
				return Storage.Files.FileStore.Load(new Storage.Files.StoreNodeLocation(storePath), settings);
			}
			catch (Exception e) when (!(e is OperationCanceledException))
			{
				throw new CommandLineException(this.Options, e);
			}
		}
	}
}
