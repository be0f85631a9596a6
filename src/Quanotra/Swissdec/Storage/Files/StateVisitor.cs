/*
 * Base class for walks over the storage state tree: store, drawer, case, case manifest, bundle,
 * message and document. At each level, VisitEnter decides whether the node's info reaches Visit,
 * Visit returns a possibly replaced info, and VisitLeave receives the old and new state. The
 * defaults accept every node, return infos unchanged and add no cases, so subclasses override only
 * the levels they change. Derived visitors keep ids in fields between calls and rely on parents
 * being visited before children.
 */
using System.Collections.Generic;
using System.Linq;

namespace Quanotra.Swissdec.Storage.Files
{
    internal class StateVisitor
    {
        public virtual bool VisitEnter(StoreState store)
        {
            // True lets the node's info reach Visit. DocumentState.Accept skips Visit on false but
            // still calls VisitLeave.
            return true;
        }

        public virtual StoreInfo Visit(StoreInfo storeInfo)
        {
            // Returning the same instance signals no change, because DocumentState.With keeps the
            // old state when the info reference is unchanged.
            return storeInfo;
        }

        public virtual bool VisitEnter(DrawerState drawer)
        {
            return true;
        }

        public virtual DrawerInfo Visit(DrawerInfo drawerInfo)
        {
            return drawerInfo;
        }

        public virtual bool VisitEnter(CaseState caseState)
        {
            return true;
        }

        public virtual CaseInfo Visit(CaseInfo caseInfo)
        {
            return caseInfo;
        }

        public virtual bool VisitEnter(CaseManifestState manifest)
        {
            return true;
        }

        public virtual CaseManifestInfo Visit(CaseManifestInfo manifestInfo)
        {
            return manifestInfo;
        }

        public virtual bool VisitEnter(BundleState step)
        {
            return true;
        }

        public virtual BundleInfo Visit(BundleInfo stepInfo)
        {
            return stepInfo;
        }

        public virtual bool VisitEnter(MessageState message)
        {
            return true;
        }

        public virtual MessageInfo Visit(MessageInfo messageInfo)
        {
            return messageInfo;
        }

        public virtual bool VisitEnter(DocumentState document)
        {
            return true;
        }

        public virtual DocumentInfo Visit(DocumentInfo documentInfo)
        {
            return documentInfo;
        }

        public virtual bool VisitLeave(DocumentState document, DocumentState newDocument)
        {
            // The value returned here becomes the result of the state's Accept, as
            // DocumentState.Accept shows.
            return true;
        }

        public virtual bool VisitLeave(MessageState message, MessageState newMessage)
        {
            return true;
        }

        public virtual bool VisitLeave(BundleState step, BundleState newStep)
        {
            return true;
        }

        public virtual bool VisitLeave(CaseManifestState manifest, CaseManifestState newManifest)
        {
            return true;
        }

        public virtual bool VisitLeave(CaseState caseState, CaseState newCase)
        {
            return true;
        }

        public virtual bool VisitLeave(DrawerState drawer, DrawerState newDrawer)
        {
            return true;
        }

        public virtual bool VisitLeave(StoreState store, StoreState newStore)
        {
            return true;
        }

        /// <summary>A factory method to create new case states given the drawer
        /// state and the default parameters.</summary>
        public virtual IEnumerable<CaseState> NewCaseStatesFactory(DrawerState drawer)
        {
            // Empty by default. CaseMover overrides it to hand moved cases to the destination
            // drawer.
            return Enumerable.Empty<CaseState>();
        }

    }
}
