/*
 * Translates between ElmVersion values and the XML namespaces tagged by SdTag, SdcTag and SdstTag.
 * Sd, Sdc and Sdst build a namespace from the version cast to int. The Version overloads go the
 * other way: from an element, attribute or name down to its namespace string, which is then
 * resolved against the three tag families.
 */
using Quanotra.Swissdec;
using System;
using System.Xml.Linq;

namespace Quanotra
{
    public static class XmlNamespaces
    {
        public static XNamespace Sd(ElmVersion version)
        {
            return Alririo.XTag.XNamespace<SdTag>((int)version);
        }

        public static XNamespace Sdc(ElmVersion version)
        {
            return Alririo.XTag.XNamespace<SdcTag>((int)version);
        }

        public static XNamespace Sdst(ElmVersion version)
        {
            return Alririo.XTag.XNamespace<SdstTag>((int)version);
        }

        public static ElmVersion Version(this XElement element)
        {
            return element.Name.Version();
        }

        public static ElmVersion Version(this XAttribute attribute)
        {
            return attribute.Name.Version();
        }

        public static ElmVersion Version(this XName name)
        {
            return Version(name.NamespaceName);
        }

        /// <summary>
        /// Lookup tries SdTag, then SdcTag, then SdstTag, and the first family that recognizes the
        /// namespace wins. If none recognizes it, an ArgumentOutOfRangeException is thrown.
        /// </summary>
        public static ElmVersion Version(string namespaceName)
        {
            var tag = Alririo.ComponentModel.RTag.Namespace<SdTag>(namespaceName);

            if (tag.IsNull)
            {
                tag = Alririo.ComponentModel.RTag.Namespace<SdcTag>(namespaceName);

                if (tag.IsNull)
                {
                    tag = Alririo.ComponentModel.RTag.Namespace<SdstTag>(namespaceName);

                    if (tag.IsNull)
                    {
                        throw new ArgumentOutOfRangeException("Given namespace is not a swissdec namespace");
                    }
                }
            }

            // Only a degenerated revision range is accepted, otherwise InvalidOperationException
            // is thrown. The range's Begin is then cast through int to ElmVersion.
            if (!Alririo.Range.IsDegenerated(tag.Revision))
            {
                throw new InvalidOperationException("Revision range should be degenerated");
            }

            return (ElmVersion)(int)tag.Revision.Begin;
        }
    }
}
