// Imported by project files; nothing of it is called yet.
namespace Alririo.Parsers
{
}
