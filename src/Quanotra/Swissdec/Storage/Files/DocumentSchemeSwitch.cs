/*
 * Renames documents whose scheme differs from the given one. VisitEnter turns the old name into
 * name info through the old scheme and lets the new scheme produce a name and tick value from it.
 * It keeps a new id only when the name changes. Visit then moves the document location and records
 * the new scheme.
 */
using Quanotra.Swissdec;

namespace Quanotra.Swissdec.Storage.Files
{
    internal class DocumentSchemeSwitch : StateVisitor
    {
        public DocumentSchemeSwitch(IDocumentScheme newScheme)
        {
            this.newScheme = newScheme;
        }

        public override MessageInfo Visit(MessageInfo oldMessageInfo)
        {
            return base.Visit(oldMessageInfo);
        }

        public override bool VisitEnter(DocumentState oldDocument)
        {
            if (this.newScheme != oldDocument.Info.Scheme)
            {
                var oldId   = oldDocument.Id;
                var oldInfo = DocumentNameInfo.FromDocument (oldDocument.Info.Scheme, oldId);
                var newInfo = this.newScheme.FromName (oldInfo);

                // If the new scheme yields the same name, VisitEnter returns false. The stored
                // scheme then stays the old one even though it differs.
                if (newInfo.DocumentName != oldId.Name)
                {
                    this.newDocumentId = oldId.With (null, newInfo.DocumentTicks, newInfo.DocumentName);

                    return this.newDocumentId != oldId;
                }
            }
            return false;
        }

        public override DocumentInfo Visit(DocumentInfo oldDocumentInfo)
        {
            oldDocumentInfo.Id.Location.MoveTo (this.newDocumentId.Location);
            return base.Visit(oldDocumentInfo.With(this.newDocumentId, this.newScheme));
        }

        private readonly IDocumentScheme newScheme;
        private          DocumentId     newDocumentId;
    }
}
