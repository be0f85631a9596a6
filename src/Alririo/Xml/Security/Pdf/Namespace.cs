// Nothing of Alririo.Xml.Security.Pdf is used in this program; 002 Message.2.cs only imports
// it, so the namespace is declared (empty) for that import to resolve.
namespace Alririo.Xml.Security.Pdf
{
}
