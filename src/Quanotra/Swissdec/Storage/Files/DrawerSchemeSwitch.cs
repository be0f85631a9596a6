using System;


namespace Quanotra.Swissdec.Storage.Files
{
    /// <summary>
    /// Visitor that renames drawers for a new drawer scheme and re-roots all ids below them.
    /// </summary>
    internal class DrawerSchemeSwitch : StateVisitor
    {
        public DrawerSchemeSwitch(IDrawerScheme scheme)
        {
            this.scheme = scheme;
        }

        /// <summary>
        /// Prepare identifier of new drawer when entering an old state.
        /// </summary>
        public override bool VisitEnter(DrawerState drawer)
        {
            if (this.scheme != drawer.Info.Scheme)
            {
                this.newDrawerId = drawer.Id.With(null, this.scheme.GetName(drawer.Id.Kind));

                return this.newDrawerId != drawer.Id;
            }
            return false;
        }

        /// <summary>
        /// When drawer do not have the same scheme as the store, move the other "subtrees" to
        /// replicate the new scheme.
        /// </summary>
        public override DrawerInfo Visit(DrawerInfo drawerInfo)
        {
            // Find out what kind of scheme was used at the store level:
            // Store scheme => Drawer(Case[...
            // All other schemes: Store scheme => Drawer(Drawer(Case[...

            this.drawerSameAsStoreLocation    = drawerInfo.Id.Location.Equals (drawerInfo.Id.StoreId.Location);

            // A drawer sharing the store folder cannot be moved as a whole, so in that case each
            // case folder is moved on its own in Visit(CaseInfo).
            if (!this.drawerSameAsStoreLocation)
            {
                drawerInfo.Id.Location.MoveTo (this.newDrawerId.Location);
            }

            return base.Visit(drawerInfo.With(this.newDrawerId, this.scheme));
        }

        public override CaseInfo Visit(CaseInfo caseInfo)
        {
            // Passing null keeps the case name; only the parent drawer id changes.
            this.newCaseId = caseInfo.Id.With(this.newDrawerId, null);

            if (this.drawerSameAsStoreLocation)
            {
                caseInfo.Id.Location.MoveTo (this.newCaseId.Location);
            }

            return base.Visit(caseInfo.With(this.newCaseId, null));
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

        private readonly IDrawerScheme scheme;
        private bool drawerSameAsStoreLocation;
        private DrawerId newDrawerId;
        private CaseId newCaseId;
        private BundleId newStepId;
        private MessageId newMessageId;
    }
}
