/*
 * Moves cases from every drawer other than the destination into the destination drawer, rewriting
 * ids down the tree from case to manifest, bundle, message and document. Each Visit override
 * passes the node through unchanged inside the destination drawer. Elsewhere it builds its id from
 * the id captured one level up in newCaseId, newStepId or newMessageId, so parents must be visited
 * before their children. Moved case states are collected on leaving each case and handed out by
 * NewCaseStatesFactory.
 */
using System.Collections.Generic;
using System.Linq;
using Quanotra.Swissdec;
using System.Collections.Immutable;

namespace Quanotra.Swissdec.Storage.Files
{
    /// <summary>
    /// Class that moves cases (with documents and all substructures) from one drawer
    /// to another drawer.
    /// </summary>
    internal class CaseMover : StateVisitor
    {
        public CaseMover(DrawerState destination)
        {
            this.destination = destination;
        }

        public IEnumerable<CaseState> NewCaseStates
        {
            get
            {
                return this.newCases.AsEnumerable();
            }
        }

        public override bool VisitEnter(DrawerState drawer)
        {
            // Set once per drawer. Every override below passes nodes through while this is true,
            // so cases already in the destination stay where they are.
            this.visitingDestination = drawer.Id == this.destination.Id;

            return true;
        }

        public override CaseInfo Visit(CaseInfo caseInfo)
        {
            if (this.visitingDestination)
            {
                return base.Visit(caseInfo);
            }

            // The case's own scheme picks a fresh location under the destination drawer, and only
            // its name goes into the new case id.
            var newCaseLocation = caseInfo.Scheme.NewLocation(this.destination.Id.Location);
            this.newCaseId = caseInfo.Id.With(this.destination.Id, newCaseLocation.Name);

            // Only the case location is moved here. The manifest, bundle, message and document
            // overrides just re-parent their ids onto the captured parent ids.
            caseInfo.Id.Location.MoveTo (this.newCaseId.Location);

            return base.Visit(caseInfo.With(this.newCaseId, null));
        }

        public override CaseManifestInfo Visit(CaseManifestInfo manifestInfo)
        {
            if (this.visitingDestination)
            {
                return base.Visit(manifestInfo);
            }

            var newManifestId = manifestInfo.Id.With(this.newCaseId, null);

            return base.Visit(manifestInfo.With(newManifestId, null));
        }

        public override BundleInfo Visit(BundleInfo stepInfo)
        {
            if (this.visitingDestination)
            {
                return base.Visit(stepInfo);
            }

            this.newStepId = stepInfo.Id.With(this.newCaseId);

            return base.Visit(stepInfo.With(this.newStepId));
        }

        public override MessageInfo Visit(MessageInfo messageInfo)
        {
            if (this.visitingDestination)
            {
                return base.Visit(messageInfo);
            }

            this.newMessageId = messageInfo.Id.With (this.newStepId);
            return base.Visit(messageInfo.With(this.newMessageId, null));
        }

        public override DocumentInfo Visit(DocumentInfo documentInfo)
        {
            if (this.visitingDestination)
            {
                return base.Visit(documentInfo);
            }

            var newDocumentId = documentInfo.Id.With (this.newMessageId);
            return base.Visit(documentInfo.With (newDocumentId, null));
        }

        public override bool VisitLeave(CaseState caseState, CaseState newCase)
        {
            if (!this.visitingDestination)
            {
                this.newCases.Add(newCase);
            }
            return base.VisitLeave(caseState, newCase);

        }

        public override IEnumerable<CaseState> NewCaseStatesFactory(DrawerState drawer)
        {
            // Moved cases appear only if they were collected before this is called for the
            // destination drawer. The list itself is returned, not a copy.
            if (!this.visitingDestination)
            {
                return base.NewCaseStatesFactory(drawer);
            }
            else
            {
                return this.newCases;
            }

        }



        private readonly DrawerState        destination;
        private readonly List <CaseState>   newCases           = new List<CaseState>();
        private          bool               visitingDestination;
        private          CaseId             newCaseId;
        private          BundleId           newStepId;
        private          MessageId          newMessageId;

    }
}
