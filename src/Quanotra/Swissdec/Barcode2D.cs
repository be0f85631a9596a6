using Alririo.Reactive;
using Alririo.Reactive.Linq;
using Quanotra.Swissdec.Data;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats;
using SixLabors.ImageSharp.PixelFormats;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reactive.Linq;
using System.Text;
using System.Xml.Linq;
using ZXing;
using ZXing.PDF417;

namespace Quanotra.Swissdec
{
    /// <summary>
    /// The 2D barcodes of a declaration: its XML, UTF-8 encoded, deflated and written in base 64,
    /// is cut into parts of at most <see cref="MaximumPartLength"/> characters, and each part
    /// becomes one PDF417 image. The images come in order; the index (1-based) and count of each
    /// part are what the file names of the images carry.
    /// </summary>
    public static class Barcode2D
    {
        public const int MaximumPartLength = 800;

        public static IObservable<Image> Generate(this SendRequest request)
        {
            return Encode(request.Document).Select(Render).ToObservable();
        }

        /// <summary>
        /// Generates the images on the task pool, as a task of the monitor.
        /// </summary>
        public static IObservable<Image> Generate(SendRequest request, ITaskPoolCompletionMonitor monitor)
        {
            return monitor.StartAsync(ct => System.Threading.Tasks.Task.Run(() => Encode(request.Document).Select(Render).ToArray(), ct))
                .SelectMany(images => images);
        }

        /// <summary>
        /// Saves each image at the path made from its index and the count of images, and disposes
        /// it; emits the paths.
        /// </summary>
        public static IObservable<string> Save(this IObservable<Image> images, Func<int, int, string> pathFactory, IImageEncoder encoder)
        {
            return images.SaveAndDispose(pathFactory, encoder);
        }

        private static string[] Encode(XDocument document)
        {
            var output = new MemoryStream();
            using (var deflate = new DeflateStream(output, CompressionMode.Compress, true))
            using (var writer = new StreamWriter(deflate, new UTF8Encoding(false)))
                document.Save(writer, SaveOptions.DisableFormatting);

            var text = Convert.ToBase64String(output.ToArray());
            return Enumerable.Range(0, (text.Length + MaximumPartLength - 1) / MaximumPartLength)
                .Select(i => text.Substring(i * MaximumPartLength, Math.Min(MaximumPartLength, text.Length - i * MaximumPartLength)))
                .ToArray();
        }

        private static Image Render(string part)
        {
            var writer = new BarcodeWriterPixelData
            {
                Format = BarcodeFormat.PDF_417,
                Options = new PDF417EncodingOptions { Margin = 10, Width = 600, Height = 200 }
            };
            var pixels = writer.Write(part);
            return Image.LoadPixelData<Bgra32>(pixels.Pixels, pixels.Width, pixels.Height);
        }
    }
}
