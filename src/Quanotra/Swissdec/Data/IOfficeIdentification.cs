/*
 * Receiver identification narrowed to offices by type alone, with no members.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IOfficeIdentification : IReceiverIdentification
  {
  }
}
