/*
 * Chooses how case folders under a drawer are named: Indexed uses plain numbers (revision 2) and
 * GuidD uses hyphenated Guids (revision 1). Both are singletons listed with Indexed first, so
 * Default is Indexed and BestMatchFor tries Indexed before GuidD, returning null when neither
 * fits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Quanotra.Swissdec.Storage
{
    public abstract class CaseScheme : ICaseScheme, INamingScheme
    {
        public abstract int Revision { get; }

        public abstract bool Matches(string name);
        public abstract IStoreNodeLocation NewLocation(IStoreNodeLocation parentLocation);
        public abstract Guid? TryGetCaseGuid(IStoreNodeLocation caseLocation);

        public static ICaseScheme Default => Schemes.First();

        public static ICaseScheme GetScheme(int? revision = null)
        {
            if (revision.HasValue)
            {
                // Single throws when no scheme has the requested revision, for example revision 3.
                return Schemes.Where(s => s.Revision == revision.Value).Single();
            }
            else
            {
                return Default;
            }
        }

        public static ICaseScheme BestMatchFor(string name)
        {
            return Schemes.FirstOrDefault(scheme => scheme.Matches(name));
        }

        public override string ToString()
        {
            return string.Format("{0}(rev{1})", this.GetType().Name, this.Revision);
        }

        private static IEnumerable<ICaseScheme> Schemes
        {
            get
            {
                yield return Indexed.Instance;
                yield return GuidD.Instance;
            }
        }

        // GUID case scheme that handles "D" format case (36 characters long)
        public class GuidD : CaseScheme
        {
            public static GuidD Instance
            {
                get
                {
                    return instance;
                }
            }

            public override int Revision { get { return 1; } }

            public override bool Matches(string caseName)
            {
                Guid guid;
                // Accepts only the 36-character hyphenated form; a 32-digit name without hyphens
                // or a braced name does not match.
                return Guid.TryParseExact(caseName, "D", out guid);
            }

            public override IStoreNodeLocation NewLocation(IStoreNodeLocation parent)
            {
                return parent.CreateGuidDSubnode();
            }

            public override Guid? TryGetCaseGuid(IStoreNodeLocation caseLocation)
            {
                // The case folder name itself is the Guid; ParseExact throws FormatException for a
                // name that is not in D format, such as a numeric indexed name.
                return this.Parse(caseLocation.Name);
            }

            public Guid Parse(string name)
            {
                return Guid.ParseExact(name, "D");
            }

            private static GuidD instance = new GuidD();
        }

        // Indexed case scheme that handles numerical names ["0", ..., "9", "10", ..."99", "100", .... ]
        public class Indexed : CaseScheme
        {
            public static Indexed Instance
            {
                get
                {
                    return instance;
                }
            }

            public override int Revision { get { return 2; } }

            public override bool Matches(string caseName)
            {
                // Matches one or more digits and nothing else, so "0" or "42" match but "" or "-1"
                // do not; .NET \d also accepts other Unicode decimal digits.
                return Regex.Match(caseName, @"^\d+$").Success;
            }

            public override IStoreNodeLocation NewLocation(IStoreNodeLocation parentLocation)
            {
                return parentLocation.CreateIndexedSubnode();
            }

            public override Guid? TryGetCaseGuid(IStoreNodeLocation caseLocation)
            {
                // Numeric names carry no Guid, so none can be read from the location.
                return null;
            }

            private static Indexed instance = new Indexed();
        }
    }
}
