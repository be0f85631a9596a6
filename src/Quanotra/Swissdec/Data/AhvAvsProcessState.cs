/*
 * Names the three values a process state can take: Finished, Manual and Reject.
 */
using Alririo;

namespace Quanotra.Swissdec.Data
{
  public enum AhvAvsProcessState
  {
    Finished,
    Manual,
    Reject,
  }
}
