/*
 * Combines common insurance instance and info members with a general validity date and payroll
 * unit.
 */
using System;

namespace Quanotra.Swissdec.Data
{
  public interface IBvgLppInstance : ICommonInsuranceInstance, IBvgLppInfo
  {
    DateTime GeneralValidAsOf { get; }
    string PayrollUnit { get; }
  }
}
