/*
 * Runs the sd barcode command on a declaration and checks the PNG images it writes. Each image is
 * read back with a PDF417 reader, and the texts of one set are joined in index order. The joined
 * text is then undone from base 64 and deflate into XML and compared with the source. Numbered
 * finds one set of images by name and checks its numbering, Read yields the text of one image,
 * Decode rebuilds the XML, and Strip drops blank text and comments so that DeepEquals compares
 * content only. The server test also checks that a failed command leaves the server answering.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;
using ZXing;
using ZXing.Common;

namespace Transmitter.Tests
{
    /// <summary>
    /// The barcode verb: in the client without a cabinet, per case on the server with one. The
    /// images are read back with ZXing's PDF417 reader and undone as 002 Barcode2D encodes them.
    /// </summary>
    [Collection("sd")]
    public class BarcodeTests
    {
        private static readonly XNamespace Sdc = "http://www.swissdec.ch/schema/sd/20130514/SalaryDeclarationContainer";
        private static readonly XNamespace Sal = "http://www.swissdec.ch/schema/sd/20130514/SalaryDeclaration";

        [Fact]
        public void ClientWritesNumberedImagesThatDecodeBackToTheDeclaration()
        {
            using (var sd = new Sd())
            {
                Directory.CreateDirectory(Path.Combine(sd.Temp, "out"));

                // The test looks for the images in sd.Temp/out, so the relative output path
                // resolves under the temp folder, which is why out is created first; the images
                // come out as decl_<index><count>.png.
                var result = sd.Run("barcode", "-f", "png", "-o", "out/decl.png", Cabinets.SinglePersonDeclarationPath);

                Assert.Equal(0, result.ExitCode);
                // Without a cabinet option the command runs in the client, so no server may have
                // been started.
                Assert.Empty(sd.Servers());
                var images = Numbered(Path.Combine(sd.Temp, "out"), "decl", ".png");
                // More than one image means the XML was split over several codes, so the order
                // Numbered returns matters for Decode.
                Assert.True(images.Length > 1, "a declaration of several parts");
                var decoded = Decode(images.Select(Read).ToArray());
                var original = XDocument.Load(Cabinets.SinglePersonDeclarationPath);
                Assert.Equal(original.Descendants(Sdc + "RequestID").Single().Value, decoded.Descendants(Sdc + "RequestID").Single().Value);
                // Only the request id and the Staff element are compared, and Strip on both sides
                // keeps formatting whitespace and comments from failing DeepEquals.
                Assert.True(XNode.DeepEquals(Strip(original.Descendants(Sal + "Staff").Single()), Strip(decoded.Descendants(Sal + "Staff").Single())), decoded.ToString());
            }
        }

        [Fact]
        public void ServerWritesTheImagesOfEachPersonWithATaxSalaryIntoTheCase()
        {
            using (var sd = new Sd())
            {
                sd.Run("open", "--cab=c1", "cab");
                sd.Run("create", "--cab=c1", "--wait", Cabinets.AhvTaxDeclarationPath);

                var result = sd.Run("barcode", "--cab=c1", "-f", "png", "--wait");

                Assert.Equal(0, result.ExitCode);
                Assert.Contains("barcode -- Completed.", result.Output);
                // The case lands in active/1 of the cabinet folder, and the image sets are named
                // after the person, so the set for person 2 decodes to EmployeeNumber 2 below.
                var folder = Path.Combine(sd.Temp, "cab", "active", "1", "barcodes");
                var first = Numbered(folder, "1", ".png");
                var second = Numbered(folder, "2", ".png");
                // Every file in the folder belongs to set 1 or set 2, so person 3, who has no tax
                // salary, got no images.
                Assert.Equal(first.Length + second.Length, Directory.GetFiles(folder).Length);
                var person = Decode(second.Select(Read).ToArray()).Descendants(Sal + "Person").Single();
                Assert.Equal("2", person.Element(Sal + "Particulars").Element(Sal + "EmployeeNumber").Value);
                Assert.NotNull(person.Element(Sal + "TaxSalaries"));

                // Where a file stands in for the barcodes folder, the command fails and the server goes on.
                Directory.Delete(folder, true);
                // A plain file at the folder's path keeps the command from making the barcodes
                // folder there.
                File.WriteAllText(folder, "");
                var failed = sd.Run("barcode", "--cab=c1", "-f", "png", "--wait");
                Assert.NotEqual(0, failed.ExitCode);
                Assert.Contains("barcode -- ERROR", failed.Output);
                // status succeeding after the failure shows the server is still serving the
                // cabinet.
                Assert.Equal(0, sd.Run("status", "--cab=c1").ExitCode);
            }
        }

        /// <summary>
        /// The images NAME_&lt;index&gt;&lt;count&gt;EXT of one set in index order, asserting that
        /// each index of 1..count is there once and the count is the same in each name.
        /// </summary>
        private static string[] Numbered(string folder, string name, string extension)
        {
            // Index and count are one digit each, so decl_13.png is part 1 of 3, and a set of ten
            // or more images would not match at all.
            var pattern = new Regex("^" + Regex.Escape(name) + @"_(\d)(\d)" + Regex.Escape(extension) + "$");
            var files = Directory.GetFiles(folder)
                .Select(path => (Path: path, Match: pattern.Match(Path.GetFileName(path))))
                .Where(f => f.Match.Success)
                .ToArray();
            Assert.NotEmpty(files);
            var count = files.Length;
            Assert.All(files, f => Assert.Equal(count.ToString(), f.Match.Groups[2].Value));
            // The sorted index texts must equal 1..count, so a missing or repeated part fails;
            // string ordering is right here only because each index is one digit.
            Assert.Equal(Enumerable.Range(1, count).Select(i => i.ToString()), files.Select(f => f.Match.Groups[1].Value).OrderBy(i => i));
            return files.OrderBy(f => int.Parse(f.Match.Groups[1].Value)).Select(f => f.Path).ToArray();
        }

        private static string Read(string path)
        {
            // DetectFormat reads the file's content, so this checks real PNG data and not just the
            // extension.
            Assert.Equal("PNG", Image.DetectFormat(path)?.Name);
            using (var image = Image.Load<Rgba32>(path))
            {
                // Four bytes per Rgba32 pixel, so a 100 by 50 image needs 20000 bytes, matching
                // the RGBA32 layout given to the luminance source.
                var bytes = new byte[image.Width * image.Height * 4];
                image.CopyPixelDataTo(bytes);
                var reader = new BarcodeReaderGeneric
                {
                    Options = new DecodingOptions { PossibleFormats = new List<BarcodeFormat> { BarcodeFormat.PDF_417 }, TryHarder = true },
                };
                var result = reader.Decode(new RGBLuminanceSource(bytes, image.Width, image.Height, RGBLuminanceSource.BitmapFormat.RGBA32));
                Assert.True(result != null, "no PDF417 code in " + path);
                return result.Text;
            }
        }

        /// <summary>
        /// The declaration from the texts of its barcodes, in order: base 64 of the deflated UTF-8 XML.
        /// </summary>
        private static XDocument Decode(params string[] parts)
        {
            // The parts are joined before base 64 decoding, so a part boundary may fall anywhere
            // in the text; DeflateStream expects raw deflate data with no zlib header.
            using (var input = new DeflateStream(new MemoryStream(Convert.FromBase64String(string.Concat(parts))), CompressionMode.Decompress))
            using (var reader = new StreamReader(input, System.Text.Encoding.UTF8))
                return XDocument.Load(reader);
        }

        /// <summary>
        /// The element without the whitespace between elements, for comparing content.
        /// </summary>
        private static XElement Strip(XElement element)
        {
            // The work is done on a copy so the caller's element is left as it was; ToList takes
            // the nodes out first because removing them while enumerating DescendantNodes would
            // disturb the enumeration.
            var copy = new XElement(element);
            foreach (var text in copy.DescendantNodes().OfType<XText>().Where(t => string.IsNullOrWhiteSpace(t.Value)).ToList())
                text.Remove();
            foreach (var comment in copy.DescendantNodes().OfType<XComment>().ToList())
                comment.Remove();
            return copy;
        }
    }
}
