/*
 * Base for Swissdec data backed by an XElement root, exposing its version, its root tags and an
 * indented text form.
 */
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
  public interface ISwissdecData
  {
    ElmVersion Version { get; }

    decimal DecimalVersion { get; }

    XElement Root { get; }

    SdTag RootSdTag { get; }

    SdcTag RootSdcTag { get; }
    
    SdstTag RootSdstTag { get; }

    string ToString(Alririo.IIndent indent);
  }
}
