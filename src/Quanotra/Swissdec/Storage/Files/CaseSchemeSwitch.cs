/*
 * Renames a case whose scheme differs from the given one and re-parents every id below it.
 * VisitEnter computes the new case id from a location the new scheme proposes inside the drawer's
 * location. Visit(CaseInfo) moves the case location and records the new scheme. The manifest,
 * bundle, message and document overrides rebuild their ids from the id stored one level up, so
 * parents must be visited before their children.
 */
namespace Quanotra.Swissdec.Storage.Files
{
    internal class CaseSchemeSwitch : StateVisitor
    {
        public CaseSchemeSwitch(ICaseScheme scheme)
        {
            this.scheme = scheme;
        }

        /// <summary>
        /// Sets the ids of the various states when entering an old state, so that the id will be
        /// adjusted for the changed scheme.
        /// </summary>
        public override bool VisitEnter(CaseState caseState)
        {
            if (this.scheme != caseState.Info.Scheme)
            {
                var nodeLocation    = caseState.Id.DrawerId.Location;
                // Only the Name of the proposed location is used.
                var newName         = this.scheme.NewLocation (nodeLocation).Name;
                this.newCaseId      = caseState.Id.With (null, newName);

                // Returns false, skipping the case, when the scheme is the same or the new name
                // produces the same id.
                return this.newCaseId != caseState.Id;
            }
            return false;
        }

        public override CaseInfo Visit(CaseInfo caseInfo)
        {
            // Depends on newCaseId, which VisitEnter set for this same case.
            caseInfo.Id.Location.MoveTo (this.newCaseId.Location);
            return base.Visit(caseInfo.With(this.newCaseId, scheme));
        }

        public override CaseManifestInfo Visit(CaseManifestInfo manifestInfo)
        {
            var newManifestId = manifestInfo.Id.With(this.newCaseId, null);

            return base.Visit(manifestInfo.With(newManifestId, null));
        }

        public override BundleInfo Visit(BundleInfo stepInfo)
        {
            this.newStepId = stepInfo.Id.With(this.newCaseId);

            return base.Visit(stepInfo.With(this.newStepId));
        }

        public override MessageInfo Visit(MessageInfo messageInfo)
        {
            this.newMessageId = messageInfo.Id.With (this.newStepId);
            return base.Visit(messageInfo.With(this.newMessageId, null));
        }

        public override DocumentInfo Visit(DocumentInfo documentInfo)
        {
            var newDocumentId = documentInfo.Id.With (this.newMessageId);
            return base.Visit(documentInfo.With (newDocumentId, null));
        }

        private readonly    ICaseScheme       scheme;
        private             CaseId            newCaseId;
        private             BundleId          newStepId;
        private             MessageId         newMessageId;
    }
}
