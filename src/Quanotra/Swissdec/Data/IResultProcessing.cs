/*
 * Reports a result still in processing, with an optional time at which it is expected.
 */
using System;

namespace Quanotra.Swissdec.Data
{
  public interface IResultProcessing : IResultStatus, IProcessing
  {
    DateTime? ExpectedAvailability { get; }
  }
}
