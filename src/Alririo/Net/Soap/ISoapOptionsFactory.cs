using System;
using Alririo.Xml.Security;

namespace Alririo.Net.Soap
{
  /// <summary>
  /// The keys of one peer: how requests are signed and encrypted, and how replies are decrypted
  /// and whose signature they must carry.
  /// </summary>
  public interface ISoapOptionsFactory
  {
    SoapBuilderOptions CreateBuilderOptions(DateTimeOffset timestamp);

    SoapParserOptions CreateParserOptions();
  }
}
