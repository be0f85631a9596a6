/*
 * Declares a contract for objects that expose their data as one LINQ to XML element.
 */
using System.Xml.Linq;

namespace Quanotra.Xml.Linq
{
	public interface IXModel
	{
		XElement Content { get; }
	}
}
