/*
 * Rewrites a case manifest under a different manifest scheme. VisitEnter compares schemes and,
 * when they differ and the new scheme's manifest name yields a different id, stores the old
 * manifest and the new id in fields. Visit then uses those fields to delete the old manifest file,
 * save the old manifest's data through the new scheme into the case location, and return info
 * carrying the new id and scheme.
 */
namespace Quanotra.Swissdec.Storage.Files
{
    /// <summary>
    /// Visitor with the side-effect of write the case manifest with a new scheme to disk.
    /// </summary>
    internal class CaseManifestSchemeSwitch : StateVisitor
    {
        public CaseManifestSchemeSwitch(ICaseManifestScheme newScheme)
        {
            this.newScheme = newScheme;
        }

        public override bool VisitEnter(CaseManifestState oldManifest)
        {
            if (this.newScheme != oldManifest.Scheme)
            {
                this.oldManifest = oldManifest;
                var newName = this.newScheme.ManifestName;
                this.newManifestId = oldManifest.Id.With (null, newName);

                // Equal ids mean the new name matches the old one, so nothing is rewritten.
                return this.newManifestId != oldManifest.Id;
            }
            return false;
        }

        public override CaseManifestInfo Visit(CaseManifestInfo oldManifestInfo)
        {
            var newCaseLocation = this.newManifestId.CaseId.Location;
            var newManifestData = this.oldManifest.Data;
            oldManifestInfo.Location.Delete ();
            this.newScheme.Save (newCaseLocation, newManifestData);
            return base.Visit(oldManifestInfo.With (this.newManifestId, this.newScheme));
        }

        public override bool VisitLeave(CaseManifestState oldManifest, CaseManifestState newManifest)
        {
            return false;
        }

        private readonly ICaseManifestScheme newScheme;
        private          CaseManifestId      newManifestId;
        private          CaseManifestState   oldManifest;
    }
}
