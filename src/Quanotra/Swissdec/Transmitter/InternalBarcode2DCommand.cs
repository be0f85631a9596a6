/*
 * Generates 2D barcode images from a template declaration file, without a target or event bus. It
 * checks for exactly one argument, resolves the XML file and checks that it exists, extracts the
 * request, and saves each generated image to a path derived from the output path. The work runs on
 * the task pool while the caller blocks until it is done.
 */
using Alririo;
using Quanotra.Swissdec.Data;
using System;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;

namespace Quanotra.Swissdec.Transmitter
{
    public class InternalBarcode2DCommand
        : InternalCommand
    {
        public InternalBarcode2DCommand(IBarcode2DOptions options)
            : base (options)
        {
        }

        public override void Execute()
        {
            var commandOptions = this.CommandOptions;

            if (commandOptions.Arguments.Count () != 1)
            {
                throw new CommandLineException (this.Options, "Invalid number of arguments");
            }

            var templateDeclarationPath = commandOptions.GetFilePath
            (
                commandOptions.Arguments.Single (), extension: ".xml"
            );

            if (!System.IO.File.Exists (templateDeclarationPath))
            {
                throw new CommandLineException (this.Options, "Template declaration file not found");
            }

            var request = SendRequest.Extract (templateDeclarationPath);
            // Single throws unless the request holds exactly one staff entry.
            var staff = request.Staff.Single ();
            var particulars = staff.Particulars;

            var outputPath = commandOptions.GetFilePath
            (
                commandOptions.OutputPath, extension: commandOptions.DefaultExtension
            );

            var monitor = Alririo.Reactive.TaskPoolCompletionMonitor.Create ();

            try
            {
                using (monitor)
                {
                    Quanotra.Swissdec.Barcode2D
                        .Generate (request, monitor)
                        .Save ((index, count) => this.PathFactory (outputPath, index, count), commandOptions.ImageEncoder)
                        .SubscribeOn (TaskPoolScheduler.Default)
                        .WaitEx ();
                }
            }
            finally
            {
                // This waits on the monitor after the using block has disposed it, and also runs
                // when generation or saving threw.
                monitor.WaitEx ();
            }
        }


        private IBarcode2DOptions CommandOptions
        {
            get
            {
                return this.Options as IBarcode2DOptions;
            }
        }

        /// <summary>
        /// Appends index and count directly to the base name, so outputPath C:\out\code.png with
        /// index 1 and count 3 gives C:\out\code_13.png.
        /// </summary>
        private string PathFactory(string outputPath, int index, int count)
        {
            var directory = Path.GetDirectoryName (outputPath);
            var basename  = Path.GetFileNameWithoutExtension (outputPath);
            var extension = Path.GetExtension (outputPath);

            return Path.Combine (directory, string.Format ("{0}_{1}{2}{3}", basename, index, count, extension));
        }
    }
}
