using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Alririo
{
    /// <summary>
    /// LINQ to XML helpers that the callers reach through the root namespace.
    /// </summary>
    public static class XLinqMixins
    {
        /// <summary>
        /// Adds <paramref name="child"/> to <paramref name="self"/> right after the last child
        /// element whose name is one of <paramref name="before"/> (the names the schema puts before
        /// it), or as the first child when there is none.
        /// </summary>
        public static void AddAfter(this XElement self, XElement child, XName[] before)
        {
            var names = new HashSet<XName>(before ?? new XName[0]);
            var last = self.Elements().LastOrDefault(element => names.Contains(element.Name));

            if (last != null)
            {
                last.AddAfterSelf(child);
            }
            else
            {
                self.AddFirst(child);
            }
        }

        /// <summary>
        /// Trims the text of every element that holds text only, in place; returns the same
        /// document.
        /// </summary>
        public static XDocument TrimContentMutable(this XDocument self)
        {
            foreach (var element in self.Descendants().Where(element => !element.HasElements && !element.IsEmpty).ToList())
            {
                var value = element.Value;
                var trimmed = value.Trim();

                if (trimmed.Length != value.Length)
                {
                    element.Value = trimmed;
                }
            }

            return self;
        }

        /// <summary>
        /// The lines of the element's XML text, each after the margin of <paramref name="indent"/>;
        /// a single line for <see cref="Indent.None"/>.
        /// </summary>
        public static IEnumerable<string> ToStringAtoms(this XElement self, IIndent indent)
        {
            if (ReferenceEquals(indent, Indent.None))
            {
                return new[] { indent.Margin + self.ToString(SaveOptions.DisableFormatting) };
            }

            return self
                .ToString()
                .Split(new[] { "\r\n", "\n" }, StringSplitOptions.None)
                .Select(line => indent.Margin + line);
        }
    }
}
