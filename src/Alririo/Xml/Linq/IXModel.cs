/*
 * Lets a type expose its content as a single LINQ to XML element.
 */
using System.Xml.Linq;

namespace Alririo.Xml.Linq
{
    public interface IXModel
    {
        XElement Content { get; }
    }
}
