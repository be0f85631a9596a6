using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Class <c>PlausibilityDelayed</c>.
  /// </summary>
  /// <seealso cref="Quanotra.Swissdec.Data.Delayed" />
  /// <seealso cref="Quanotra.Swissdec.IPlausibilityDelayed" />
  public class PlausibilityDelayed : Delayed, IPlausibilityDelayed
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="PlausibilityDelayed" /> class.
    /// </summary>
    /// <param name="element">The element.</param>
    public PlausibilityDelayed(XElement element)
      : base(element)
    {
    }

    /// <summary>
    /// Version-aware overload; ReceiverState builds it with the document version, and only below
    /// version 4.
    /// </summary>
    public PlausibilityDelayed(XElement element, ElmVersion version)
      : base(element, version)
    {
    }
  }
}
