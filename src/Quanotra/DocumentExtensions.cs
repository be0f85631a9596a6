/*
 * Helpers that read a document's storage path and write XML to it without a byte order mark.
 * Failures are wrapped in DocumentException, which names the document. The Save overloads accept
 * three XML object types and find their target through Path, so a document whose location cannot
 * be read fails before anything is written.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using Alririo.Xml;
using Alririo;
using Quanotra.Swissdec.Storage;

namespace Quanotra;

public static class DocumentExtensions
{
    public static bool IsNullOrEmpty(this IDocument self)
    {
        try
        {
            // A null document counts as empty, and so does an empty location. Any failure while
            // reading Id or Location is rethrown wrapped.
            return self == null || self.Id.Location.Length == 0;
        }
        catch (Exception e)
        {
            throw new DocumentException(self, e);
        }
    }
    
    public static string Path(this IDocument self)
    {
        try
        {
            return self.Id.Location.FullName;
        }
        catch (Exception e)
        {
            throw new DocumentException(self, e);
        }
    }

    public static bool IsInitialRequestXml(this IDocument self)
    {
        var id = self.Id;
        // All three conditions must hold. Unlike the other helpers here, failures are not wrapped.
        return id.Kind == DocumentKind.Xml && id.MessageId.Kind == MessageKind.Request && id.BundleId.RequestKind.IsInitial();
    }

    public static void Save(this IDocument self, XmlOrXDocument document)
    {
        try
        {
            document.SaveNoBom(self.Path());
        }
        catch (Exception e) when (!(e is OperationCanceledException))
        {
            throw new DocumentException(self, e);
        }
    }

    public static void Save(this IDocument self, XmlDocument document)
    {
        try
        {
            document.SaveNoBom(self.Path(), true);
        }
        catch (Exception e) when (!(e is OperationCanceledException))
        {
            throw new DocumentException(self, e);
        }
    }

    public static void Save(this IDocument self, XDocument document)
    {
        try
        {
            document.SaveNoBom(self.Path());
        }
        catch (Exception e) when (!(e is OperationCanceledException))
        {
            throw new DocumentException(self, e);
        }
    }
}
