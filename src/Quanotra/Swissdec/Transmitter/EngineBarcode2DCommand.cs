/*
 * Generates 2D barcode images from a single template XML file, with no cabinet involved. DoExecute
 * validates the one argument and extracts the send request from the template. It then saves the
 * generated images to paths that PathFactory builds from the output path. The events that ToEvents
 * derives from the published stream are raised on the target.
 */
using Alririo;
using Alririo.Reactive;
using Alririo.Reactive.Linq;
using Alririo.Diagnostics;

using Quanotra.Swissdec.Data;

using Quanotra.Swissdec.Storage;

using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System;
using System.IO;

namespace Quanotra.Swissdec.Transmitter
{
    public class EngineBarcode2DCommand : Command
    {
        public EngineBarcode2DCommand(IBarcode2DOptions options, Guid engineId) : base(options: options, id: engineId)
        {
        }

        protected override void DoExecute(ICommandTarget target)
        {
            var options = CommandOptions;

            // Exactly one argument, the template path, is required. Zero arguments or several are
            // a command-line error.
            if (options.Arguments.Count() != 1)
            {
                throw new CommandLineException(Options, "Invalid number of arguments");
            }
            // The argument is resolved with .xml as its extension before the file existence check.
            var templatePath = options.GetFilePath(options.Arguments.Single(), extension: ".xml");

            if (!File.Exists(templatePath))
            {
                throw new CommandLineException(Options, "Template declaration file not found");
            }

            var initialRequest = SendRequest.Extract(templatePath);
            var person = initialRequest.Staff.Single().Particulars;
            var outputPath = options.GetFilePath(options.OutputPath, extension: options.DefaultExtension);

            var observable =
                initialRequest.Generate()
                              .SaveAndDispose(pathFactory: (index, count) => PathFactory(outputPath, index, count), 
                                              imageFormat: options.ImageEncoder)
                              .Trace("ElmBarcode2DCommand")
                              .Publish();

            var events = ToEvents(observable, CreateCommandCompletedEvents);

            // The events are subscribed before Connect, so the published stream does not miss any
            // image or the completion.
            Disposable.Add(events.Subscribe(x => RaiseEvent(target, x)));
            Disposable.Add(observable.Connect());
        }

        private IBarcode2DOptions CommandOptions => Options as IBarcode2DOptions;

        private string PathFactory(string outputPath, int index, int count)
        {
            var outputDirectory = Path.GetDirectoryName(outputPath);
            var outputFilename = Path.GetFileNameWithoutExtension(outputPath);
            var outputExtension = Path.GetExtension(outputPath);

            // The index and count are appended to the base name with no separator. For example,
            // out/code.png with index 0 and count 2 becomes out/code_02.png.
            return Path.Combine(outputDirectory, $"{outputFilename}_{index}{count}{outputExtension}");
        }
    }
}
