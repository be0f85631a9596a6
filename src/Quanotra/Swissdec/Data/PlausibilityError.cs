using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Class <c>PlausibilityError</c>.
  /// </summary>
  /// <seealso cref="Quanotra.Swissdec.Data.Error" />
  /// <seealso cref="Quanotra.Swissdec.IPlausibilityError" />
  public class PlausibilityError : Error, IPlausibilityError
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="PlausibilityError" /> class.
    /// </summary>
    /// <param name="element">The element.</param>
    public PlausibilityError(XElement element)
      : base(element)
    {
    }

    /// <summary>
    /// Version-aware overload; ReceiverState builds it with the document version.
    /// </summary>
    public PlausibilityError(XElement element, ElmVersion version)
      : base(element, version)
    {
    }
  }
}
