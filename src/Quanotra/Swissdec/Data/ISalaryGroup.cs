using System.Collections.Generic;

namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// The salaries of one domain; enumerating yields them.
  /// </summary>
  public interface ISalaryGroup : IDomainEntity, IEnumerable<ISalary>
  {
  }
}
