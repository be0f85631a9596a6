/*
 * Bridges seven tag and attribute enums to their XML names for a given ElmVersion. Each forward
 * method casts the version to int and hands the value to RTag or XTag, and the reverse methods
 * turn an XName back into a nullable enum value. The forward families give a local name, a
 * presence check for the version and a full XName, with one overload per enum type.
 */
using System.Xml.Linq;
using Alririo;
using Alririo.ComponentModel;

namespace Elm
{
    public static class SdTagExtensions
    {
        public static string LocalName(this CSdTag tag, ElmVersion version)
        {
            // Takes the LocalName part of what RTag.Name resolves for the tag at this revision
            // number.
            return RTag.Name(tag, (int)version).LocalName;
        }

        public static string LocalName(this CSdcTag tag, ElmVersion version)
        {
            return RTag.Name(tag, (int)version).LocalName;
        }

        public static string LocalName(this CSdsTag tag, ElmVersion version)
        {
            return RTag.Name(tag, (int)version).LocalName;
        }

        /// <summary>
        /// The C-prefixed and unprefixed enums go through the same RTag call; only the overload
        /// chosen differs.
        /// </summary>
        public static string LocalName(this SdTag tag, ElmVersion version)
        {
            return RTag.Name(tag, (int)version).LocalName;
        }

        public static string LocalName(this SdcTag tag, ElmVersion version)
        {
            return RTag.Name(tag, (int)version).LocalName;
        }

        public static string LocalName(this SdsTag tag, ElmVersion version)
        {
            return RTag.Name(tag, (int)version).LocalName;
        }

        public static string LocalName(this SdAttribute attr, ElmVersion version)
        {
            // Attributes resolve through the same RTag lookup as tags.
            return RTag.Name(attr, (int)version).LocalName;
        }

        public static bool HasVersion(this CSdTag tag, ElmVersion version)
        {
            // The ElmVersion value itself serves as the revision number that RTag checks.
            return RTag.HasRevision(tag, (int)version);
        }

        public static bool HasVersion(this CSdcTag tag, ElmVersion version)
        {
            return RTag.HasRevision(tag, (int)version);
        }

        public static bool HasVersion(this CSdsTag tag, ElmVersion version)
        {
            return RTag.HasRevision(tag, (int)version);
        }

        public static bool HasVersion(this SdTag tag, ElmVersion version)
        {
            return RTag.HasRevision(tag, (int)version);
        }

        public static bool HasVersion(this SdcTag tag, ElmVersion version)
        {
            return RTag.HasRevision(tag, (int)version);
        }

        public static bool HasVersion(this SdsTag tag, ElmVersion version)
        {
            return RTag.HasRevision(tag, (int)version);
        }

        public static bool HasVersion(this SdAttribute attr, ElmVersion version)
        {
            return RTag.HasRevision(attr, (int)version);
        }

        public static XName XName(this CSdTag tag, ElmVersion version)
        {
            // Unlike LocalName, this returns the whole XName from XTag rather than one part of an
            // RTag name.
            return XTag.XName(tag, (int)version);
        }

        public static XName XName(this CSdcTag tag, ElmVersion version)
        {
            return XTag.XName(tag, (int)version);
        }

        public static XName XName(this CSdsTag tag, ElmVersion version)
        {
            return XTag.XName(tag, (int)version);
        }

        public static XName XName(this SdTag tag, ElmVersion version)
        {
            return XTag.XName(tag, (int)version);
        }

        public static XName XName(this SdcTag tag, ElmVersion version)
        {
            return XTag.XName(tag, (int)version);
        }

        public static XName XName(this SdsTag tag, ElmVersion version)
        {
            return XTag.XName(tag, (int)version);
        }

        public static XName XName(this SdAttribute attr, ElmVersion version)
        {
            return XTag.XName(attr, (int)version);
        }

        public static CSdTag? CSdTag(this XName name)
        {
            // Returns the nullable result of XTag.TagOrDefault for this enum type, so callers must
            // handle names that map to no tag.
            return XTag.TagOrDefault<CSdTag>(name);
        }

        public static CSdcTag? CSdcTag(this XName name)
        {
            return XTag.TagOrDefault<CSdcTag>(name);
        }

        public static CSdsTag? CSdsTag(this XName name)
        {
            return XTag.TagOrDefault<CSdsTag>(name);
        }

        public static SdTag? SdTag(this XName name)
        {
            return XTag.TagOrDefault<SdTag>(name);
        }

        public static SdcTag? SdcTag(this XName name)
        {
            return XTag.TagOrDefault<SdcTag>(name);
        }

        public static SdsTag? SdstTag(this XName name)
        {
            // Resolves SdsTag values under the method name SdstTag.
            return XTag.TagOrDefault<SdsTag>(name);
        }

        public static SdAttribute? SdAttr(this XName name)
        {
            // Attribute names resolve through the same TagOrDefault lookup as tags.
            return XTag.TagOrDefault<SdAttribute>(name);
        }
    }
}
