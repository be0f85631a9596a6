using System;

namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// BVG/LPP adds a validity date and a payroll unit to the common insurance data.
  /// </summary>
  public interface IBvgLppInfo : ICommonInsuranceInfo
  {
    DateTime GeneralValidAsOf { get; }
    string PayrollUnit { get; }
  }
}
