using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace Alririo.Xml
{
    public static class XDocumentMixins
    {
        /// <summary>
        /// A copy of the document without comments and without blank lines between the nodes
        /// (the indentation of the lines kept stays).
        /// </summary>
        public static XDocument RemoveBlankLines(this XDocument self)
        {
            var copy = new XDocument(self);

            copy.DescendantNodes().OfType<XComment>().ToList().Remove();

            foreach (var text in copy.DescendantNodes().OfType<XText>().Where(IsWhitespace).ToList())
            {
                if (text.PreviousNode is XText previous && IsWhitespace(previous))
                {
                    previous.Value += text.Value;
                    text.Remove();
                }
            }

            foreach (var text in copy.DescendantNodes().OfType<XText>().Where(IsWhitespace))
            {
                var lines = text.Value.Split('\n');

                if (lines.Length > 2)
                {
                    text.Value = lines[0] + "\n" + lines[lines.Length - 1];
                }
            }

            return copy;
        }

        /// <summary>
        /// The document as it is saved (UTF-8, with declaration).
        /// </summary>
        public static string AsText(this XDocument self)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stream, Settings(SaveOptions.None)))
                {
                    self.Save(writer);
                }

                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// Saves the document as UTF-8 without byte order mark.
        /// </summary>
        public static void SaveNoBom(this XDocument self, string path, SaveOptions options = SaveOptions.None)
        {
            using (var writer = XmlWriter.Create(path, Settings(options)))
            {
                self.Save(writer);
            }
        }

        /// <summary>
        /// Saves the document as UTF-8 without byte order mark. With
        /// <paramref name="preserveWhitespace"/> (or when the document preserves whitespace) it is
        /// written as it is, otherwise indented.
        /// </summary>
        public static void SaveNoBom(this XmlDocument self, string path, bool preserveWhitespace = false)
        {
            var options = preserveWhitespace || self.PreserveWhitespace ? SaveOptions.DisableFormatting : SaveOptions.None;

            using (var writer = XmlWriter.Create(path, Settings(options)))
            {
                self.Save(writer);
            }
        }

        /// <summary>
        /// Validates the document against <paramref name="schemas"/>. Without
        /// <paramref name="handler"/>, the errors (not the warnings) are collected and thrown as
        /// one <see cref="XmlSchemaValidationException"/> (an <see cref="XmlSchemaException"/>)
        /// after the whole document was checked.
        /// </summary>
        public static void ValidateEx(this XDocument self, XmlSchemaSet schemas, ValidationEventHandler handler = null)
        {
            var errors = new List<XmlSchemaException>();

            self.Validate(schemas, (sender, e) =>
            {
                if (handler != null)
                {
                    handler(sender, e);
                }
                else if (e.Severity == XmlSeverityType.Error)
                {
                    errors.Add(e.Exception);
                }
            });

            if (errors.Count > 0)
            {
                var first = errors[0];
                var message = string.Join(Environment.NewLine, errors.Select(e => e.LineNumber > 0 ? $"({e.LineNumber},{e.LinePosition}): {e.Message}" : e.Message));

                throw new XmlSchemaValidationException(message, first, first.LineNumber, first.LinePosition);
            }
        }

        private static bool IsWhitespace(XText text)
        {
            return !(text is XCData) && string.IsNullOrWhiteSpace(text.Value);
        }

        private static XmlWriterSettings Settings(SaveOptions options)
        {
            return new XmlWriterSettings
            {
                Encoding = new UTF8Encoding(false),
                Indent = (options & SaveOptions.DisableFormatting) == 0,
                NewLineHandling = NewLineHandling.None,
            };
        }
    }
}
