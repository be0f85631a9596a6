/*
 * Parses the barcode verb's command line into the settings an image-producing command reads: image
 * format, output path, case specs and employee ids. The constructor adds every option to the
 * shared OptionSet and then calls Parse once. Parse runs the option callbacks, which fill the
 * lists and the local format. Only after that is the format copied into its readonly field.
 * Whether a cabinet reference id was given decides the path. Without one, InternalBarcode2DCommand
 * runs in the client. With one, the cabinet is opened and ElmCabinetBarCode2DCommand gets its
 * entity id.
 */
using Alririo;

using Quanotra.Swissdec.Services;

using Mono.Options;

using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using SixLabors.ImageSharp.Formats;
using SixLabors.ImageSharp.Formats.Bmp;
using SixLabors.ImageSharp.Formats.Gif;
using SixLabors.ImageSharp.Formats.Png;

namespace Quanotra.Swissdec.Transmitter
{
    public class BarCode2DOptions : CabinetCommandOptions, IBarcode2DOptions
    {
        internal const string Verb = "barcode";

        public BarCode2DOptions(object context, string cwd, IEnumerable<string> args)
            : base(context, cwd, args)
        {
            // A local is needed because an option callback is a lambda and cannot assign a
            // readonly field; without -f it keeps the enum's default value.
            ImageFormatKind imageFormatKind = default;

            OptionSet
                .Add<ImageFormatKind>("f|format=", "Image format (bmp, gif, png)", v => imageFormatKind = v)
                .Add("o|out=", "(Client) Image output path", v => OutputPath = v);

            AddCabinetReferenceIdOption("(Server)");

            OptionSet
                .Add("c|case=", "(Server) Case specifications", v => caseSpecs.Add(v))
                .Add("i|eid=", "(Server) Employee IDs", v => employeeIds.Add(v));

            AddWaitOption("(Server)");

            // Must follow every Add: an option added afterwards would not be recognised, and its
            // text would be left over and rejected as an unknown option.
            Arguments = Parse(args);

            this.imageFormatKind = imageFormatKind;
        }

        public IEnumerable<string> EmployeeIds => employeeIds;
        public string OutputPath { get; private set; }
        public IEnumerable<string> CaseSpecs => caseSpecs;

        /// <summary>
        /// Maps the same parsed kind to the System.Drawing format, while ImageEncoder gives the
        /// ImageSharp encoder for it.
        /// </summary>
        public ImageFormat ImageFormat
        {
            get
            {
                switch (imageFormatKind)
                {
                    case ImageFormatKind.Bmp: return ImageFormat.Bmp;
                    case ImageFormatKind.Gif: return ImageFormat.Gif;
                    case ImageFormatKind.Png: return ImageFormat.Png;
                    default: throw new NotImplementedException();
                }
            }
        }

        /// <summary>
        /// The encoder of the parsed format; a value outside Bmp, Gif and Png throws.
        /// </summary>
        public IImageEncoder ImageEncoder
        {
            get
            {
                switch (imageFormatKind)
                {
                    case ImageFormatKind.Bmp: return new BmpEncoder();
                    case ImageFormatKind.Gif: return new GifEncoder();
                    case ImageFormatKind.Png: return new PngEncoder();
                    default: throw new NotImplementedException();
                }
            }
        }

        /// <summary>
        /// Built from the enum name, so Png gives ".png"; unlike the two getters above, it has no
        /// switch that throws.
        /// </summary>
        public string DefaultExtension => "." + imageFormatKind.ToString().ToLowerInvariant();

        /// <summary>
        /// No cabinet reference id means the image is made in the client, through
        /// CreateInternalCommand.
        /// </summary>
        public override bool IsInternal => CabinetReferenceId == null;

        public override string CommandVerb => Verb;

        public override ICommand CreateCommand()
        {
            // Reached only when IsInternal is false, that is when a cabinet reference id was
            // given.
            var cabinet = Application.Current.Engine.OpenElmCabinet(CabinetReferenceId);
            return new ElmCabinetBarCode2DCommand(this, cabinet.EntityId);
        }

        public override IInternalCommand CreateInternalCommand()
        {
            return new InternalBarcode2DCommand(this);
        }

        protected override IEnumerable<string> ArgumentPrototypes { get { yield return "IN-DECLARATION-FILE"; } }

        private readonly ImageFormatKind imageFormatKind;

        private readonly List<string> caseSpecs = new List<string>();
        private readonly List<string> employeeIds = new List<string>();
    }
}
