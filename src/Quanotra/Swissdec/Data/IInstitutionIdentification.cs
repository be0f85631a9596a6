/*
 * Receiver identification narrowed to institutions by type alone, with no members.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IInstitutionIdentification : IReceiverIdentification
  {
  }
}
