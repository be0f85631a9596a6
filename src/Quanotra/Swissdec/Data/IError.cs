/*
 * Describes an error status with an end-user text, a detail text and the salary declaration fault.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IError : IStatus
  {
    string EndUserInformation { get; }
    string DetailInformation { get; }
    SalaryDeclarationFault FaultInformation { get; }
  }
}
