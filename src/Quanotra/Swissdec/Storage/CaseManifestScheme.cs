/*
 * Describes the two known layouts of a case manifest file, revision 1 named case.txt and revision
 * 2 named cm.json, and picks one by revision, by a case scheme or by the document names found in a
 * case. Schemes lists Rev2 before Rev1, so the default and every name lookup prefer revision 2.
 * Each revision creates manifest data through its own CaseManifestData factory and saves by
 * writing a manifest to a leaf named after its ManifestName under the case location.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Alririo.Linq;


namespace Quanotra.Swissdec.Storage
{
    public abstract class CaseManifestScheme : ICaseManifestScheme, INamingScheme
    {
        /// <summary>
        /// Order matters: Default takes the first entry, and BestMatchFor returns the first scheme
        /// whose name matches.
        /// </summary>
        static IEnumerable<ICaseManifestScheme> Schemes
        {
            get
            {
                yield return Rev2.Instance;   
                yield return Rev1.Instance;
            }
        }

        public abstract int Revision { get; }

        public abstract string ManifestName { get; }

        public abstract ICaseManifestData Create(IStoreNodeLocation caseLocation, CaseManifestBuildInfo buildInfo = null);

        public abstract ICaseManifestData Save(IStoreNodeLocation caseLocation, ICaseManifestData source);

        public static ICaseManifestScheme Default => Schemes.First();

        /// <summary>
        /// A null case scheme falls back to the default; revisions above 2 throw
        /// NotSupportedException, and a revision of 2 or less that no scheme carries, such as 0,
        /// makes Single inside GetScheme throw.
        /// </summary>
        public static ICaseManifestScheme Parse(ICaseScheme caseScheme)
        {
            if (caseScheme == null)
            {
                return Default;
            }

            if (caseScheme.Revision <= 2)
            {
                return GetScheme(caseScheme.Revision);
            }
            
            throw new NotSupportedException();
        }

        public static ICaseManifestScheme Parse(IEnumerable<string> documentNames, CancellationToken cancellationToken)
        {
            // Document order decides: with case.txt listed before cm.json the revision 1 scheme is
            // returned, and FirstOrDefault yields null when nothing matches.
            return documentNames
                .Select(name => BestMatchFor(name))
                .ThrowIfCanceled(cancellationToken)
                .NonNull()
                .FirstOrDefault();
        }

        public static ICaseManifestScheme GetScheme(int? revision = null)
        {
            if (revision.HasValue)
            {
                // Single throws when no scheme has the requested revision.
                return Schemes.Where(s => s.Revision == revision.Value).Single();
            }
            return Default;
        }

        public static ICaseManifestScheme BestMatchFor(string name)
        {
            return Schemes.FirstOrDefault(scheme => scheme.Matches(name));
        }

        public bool Matches(string name)
        {
            // The comparison ignores case under the invariant culture, so CM.JSON matches revision
            // 2; a null name compares unequal and never matches.
            return string.Compare(name, this.ManifestName, StringComparison.InvariantCultureIgnoreCase) == 0;
        }

        public override string ToString()
        {
            return $"{this.GetType().Name}(rev{this.Revision})";
        }

        public class Rev1 : CaseManifestScheme
        {
            private static readonly Rev1 instance = new Rev1();

            public static Rev1 Instance => instance;

            public override int Revision => 1;

            public override string ManifestName => "case.txt";

            public override ICaseManifestData Create(IStoreNodeLocation caseLocation, CaseManifestBuildInfo buildInfo = null)
            {
                // A build info passed by the caller is modified: its ManifestScheme is set to this
                // scheme before the factory runs.
                buildInfo = buildInfo ?? new CaseManifestBuildInfo();
                buildInfo.ManifestScheme = this;
                return CaseManifestData.Rev1.Create(caseLocation, buildInfo);
            }

            public override ICaseManifestData Save(IStoreNodeLocation caseLocation, ICaseManifestData source)
            {
                var manifest = new CaseManifestData.Rev2(source);
                // Wraps the source in a new manifest, writes it to the leaf named by ManifestName
                // under the case location and returns that written object.
                var leaf = caseLocation.GetSubleaf(this.ManifestName);
                manifest.Save(leaf);
                return manifest;
            }
        }

        public class Rev2 : CaseManifestScheme
        {
            private static readonly Rev2 instance = new Rev2();

            public static Rev2 Instance => instance;

            public override int Revision => 2;

            public override string ManifestName => "cm.json";

            public override ICaseManifestData Create(IStoreNodeLocation caseLocation, CaseManifestBuildInfo buildInfo = null)
            {
                buildInfo = buildInfo ?? new CaseManifestBuildInfo();
                buildInfo.ManifestScheme = this;
                return CaseManifestData.Rev2.Create(caseLocation, buildInfo);
            }

            public override ICaseManifestData Save(IStoreNodeLocation caseLocation, ICaseManifestData source)
            {
                var manifest = new CaseManifestData.Rev2(source);
                // Returns the manifest that was saved, not the source passed in.
                var leaf = caseLocation.GetSubleaf(this.ManifestName);
                manifest.Save(leaf);
                return manifest;
            }
        }
    }
}
