/*
 * Pairs a civil status with an optional date from which it holds.
 */
using System;

namespace Quanotra.Swissdec.Data
{
  public interface ICivilStatusAndDate : ISwissdecData
  {
    CivilStatus Status { get; }
    DateTime? ValidAsOf { get; }
  }
}
