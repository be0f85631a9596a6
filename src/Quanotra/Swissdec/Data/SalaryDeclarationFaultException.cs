/*
 * Turns an XML element describing a salary declaration fault into an exception. TryParse returns
 * null when SalaryDeclarationFault.TryCreate yields no fault; otherwise it uses the element
 * rendered with Indent.Zero as the message.
 */
using Alririo;
using Alririo.Parsers;
using Alririo.Utils;
using Alririo.Xml;
using Alririo.Xml.Security;
using System;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

namespace Quanotra.Swissdec.Data
{
  public sealed class SalaryDeclarationFaultException : Exception, ISwissdecException
  {
    public static SalaryDeclarationFaultException TryParse(XmlElement element, Exception innerException)
    {
      var fault = SalaryDeclarationFault.TryCreate(element.ToXElement());

      if (fault != null)
      {
        return new SalaryDeclarationFaultException(fault, element.ToString(Indent.Zero), innerException);
      }

      return null;
    }

    public SalaryDeclarationFaultException(SalaryDeclarationFault fault, string message, Exception innerException)
      : base(message, innerException)
    {
      this.Fault = fault;
    }

    public SalaryDeclarationFault Fault { get; }

    /// <summary>
    /// True when at least one entry in the fault state's Error list has DescriptionCode 1100.
    /// </summary>
    public bool IsJobKeyInvalid => this.Fault.FaultState.Error.Where(x => x.DescriptionCode == 1100m).Count() > 0;
  }
}
