/*
 * Creates a case in the cabinet store from one template file argument, together with the case
 * settings, test flag, receiver specs and case-to-substitute spec. Once creation has finished, it
 * reports the store's current case frames through the shared base DoExecute.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Monads;
using System.Reactive.Linq;
using System.IO;

using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Model;
using Quanotra.Swissdec.Model.Mixins;
using Quanotra.Swissdec.Services;

namespace Quanotra.Swissdec.Transmitter
{
	public class CabinetCreateCaseCommand : CabinetCommand
	{
		public CabinetCreateCaseCommand(ICabinetCreateCaseOptions options, object context, Guid cabinetEntityId) : base(options, context, cabinetEntityId)
		{}

		protected override void DoExecute(ICommandTarget target)
		{
			this.ProcessDefaultOptions(target);

			var options = this.CommandOptions;
			// Exactly one argument, the template path, is accepted.
			if (options.Arguments.Count() != 1)
			{
				throw new CommandLineException(this.Options, "Invalid number of arguments");
			}

			// GetFilePath makes a relative name absolute against the working directory and adds
			// ".xml" when it has none, so "tmpl" becomes "<cwd>/tmpl.xml". An existing directory
			// maps to "<command verb>.xml" inside it.
			var templatePath = options.GetFilePath(options.Arguments.Single(), defaultExtension: ".xml");
			if (!File.Exists(templatePath))
			{
				throw new CommandLineException(this.Options, "Template declaration file not found");
			}

			var cabinet = target as Cabinet;
			// LastOrDefaultAsync waits for CreateCase to finish and discards its values. It emits
			// even when CreateCase emits nothing, so the report of current frames always follows a
			// successful creation.
			var getCaseFrames = cabinet.Store.CreateCase
			(
				options.CaseSettings,
				templatePath,
				options.TestCase,
				options.ReceiverSpecs,
				options.CaseToSubstituteSpec
			)
			.LastOrDefaultAsync()
			.SelectMany(_ => cabinet.Store.CurrentCaseFrame());
			
			this.DoExecute(cabinet, getCaseFrames);
		}

		private ICabinetCreateCaseOptions CommandOptions
		{
			get
			{
				return this.Options as ICabinetCreateCaseOptions;
			}
		}
	}
}
