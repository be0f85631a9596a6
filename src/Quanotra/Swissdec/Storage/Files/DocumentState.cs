/*
 * Models a stored document in three layers. DocumentInfo is an immutable pair of id and naming
 * scheme. DocumentState wraps an info and takes part in visitor walks. Document is the public view
 * tying a state to its parent message, and it reaches bundle, case, drawer and store by walking up
 * the parents. DocumentState.Accept calls VisitEnter, calls Visit on the info only if entering was
 * accepted, then always calls VisitLeave, and builds a new state only when the info object
 * changed.
 */
using System;
using Quanotra.Swissdec;

namespace Quanotra.Swissdec.Storage.Files
{
    public class Document : IDocument
    {
        internal Document(IMessage parent, DocumentState state)
        {
            this.parent = parent;
            this.state = state;
        }

        public IStore Store => this.Drawer.Store;

        public IDrawer Drawer => this.Case.Drawer;

        public IStoreCase Case => this.Bundle.Case;

        public IStoreBundle Bundle => this.Message.Bundle;

        public IMessage Message => this.parent;

        public DocumentId Id => this.state.Info.Id;

        public IDocumentScheme Scheme => this.state.Info.Scheme;

        public override string ToString()
        {
            // Builds the text by walking up through Message, Bundle, Case and Drawer to the store,
            // so it needs the whole parent chain.
            return String.Format("{0}[{1}][V{2}]", GetType().Name, Id, Store.Generation);
        }

        internal DocumentState State
        {
            get
            {
                return this.state;
            }
        }

        private readonly IMessage parent;
        private readonly DocumentState state;
    }

    public sealed class DocumentInfo
    {
        public DocumentInfo(DocumentId id, IDocumentScheme scheme)
        {
            this.id = id;
            this.scheme = scheme;
        }

        public DocumentId Id => this.id;

        public IDocumentScheme Scheme => this.scheme;

        public DocumentInfo With(
            DocumentId id = null, IDocumentScheme scheme = null)
        {
            var newId     = id     ?? Id;
            var newScheme = scheme ?? Scheme;
            // Null arguments keep the current values, so neither value can be cleared this way. An
            // unchanged pair returns this same instance, which DocumentState.With relies on by
            // comparing references.
            return newId == Id && newScheme == this.scheme ? this : new DocumentInfo(newId, newScheme);
        }

        public override string ToString()
        {
            return String.Format("{0}[{1}]", GetType().Name, Id);
        }

        private readonly DocumentId id;
        private readonly IDocumentScheme scheme;
    }

    public static class DocumentInfoExtensions
    {
        public static DocumentNameInfo ToComparable(this DocumentInfo self)
        {
            return DocumentNameInfo.FromDocument(self.Scheme, self.Id);
        }
    }

    internal class DocumentState
    {
        public static DocumentState Create(MessageId messageId, DocumentNameInfo nameInfo, IDocumentScheme scheme)
        {
            var bundleId = messageId.BundleId;

            var id = new DocumentId(messageId, nameInfo);
            // Unlike Load, Create touches storage: the new document's location is made to exist
            // before the state is built.
            id.Location.EnsureExists();
            return new DocumentState(new DocumentInfo(id, scheme));
        }

        public static DocumentState Load(CaseId caseId, StoreName documentName)
        {
            var scheme = DocumentScheme.BestMatchFor(documentName);

            // Returns null rather than throwing for a name that no scheme recognizes, so callers
            // loading documents must skip null results.
            if (scheme == null)
            {
                // Instead of silently ignoring it, we could thrown an exception because it is strange to have files that are not recognized.
                return null;
            }

            var nameInfo = scheme.Parse(documentName);

            return new DocumentState(new DocumentInfo(caseId.CreateDocumentId(nameInfo), scheme));
        }

        public DocumentState(DocumentInfo info)
        {
            this.info = info;
        }

        public DocumentId Id => this.info.Id;

        public DocumentInfo Info => this.info;

        /// <summary>
        /// True only for the XML request document of an initial (Send or Export) bundle.
        /// </summary>
        public Boolean IsInitialRequest
        {
            get
            {
                return Id.BundleId.RequestKind.IsInitial() && Id.MessageId.Kind == MessageKind.Request && Id.Kind == DocumentKind.Xml;
            }
        }

        public Boolean Accept(StateVisitor visitor, out DocumentState newDocument)
        {
            // Starts as this, so when VisitEnter declines, VisitLeave receives the same state as
            // both old and new.
            newDocument = this;
            if (visitor.VisitEnter(this))
            {
                var newInfo = visitor.Visit(this.Info);
                newDocument = this.With(newInfo);
            }
            // Accept returns whatever VisitLeave returns, whatever VisitEnter decided.
            return visitor.VisitLeave(this, newDocument);
        }

        public override string ToString()
        {
            return String.Format("{0}[{1}]", GetType().Name, Id);
        }

        private DocumentState With(DocumentInfo info = null)
        {
            var newInfo = info ?? this.info;
            // Reference comparison: a Visit override that returns the same info object leaves this
            // state instance in place.
            return newInfo == this.info ? this : new DocumentState(newInfo);
        }

        private readonly DocumentInfo info;
    }
}
