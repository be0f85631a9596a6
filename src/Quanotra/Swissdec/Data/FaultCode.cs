/*
 * Names three classes of fault: not accepted, not plausible and not valid.
 */
namespace Quanotra.Swissdec.Data
{
  public enum FaultCode
  {
    NotAccepted,
    NotPlausible,
    NotValid,
  }
}
