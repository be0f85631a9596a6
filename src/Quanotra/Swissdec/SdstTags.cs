/*
 * Lists the send service tags; SendServices yields the async ones first, then the sync ones:
 * DeclareSalary, SynchronizeContract, DeclareSalarySync, SynchronizeContractSync.
 */
using System.Collections.Generic;
using System.Linq;

namespace Quanotra.Swissdec
{
    public static class SdstTags
    {
	public static IEnumerable<SdstTag> SendServices()
	{
	    return SendAsyncServices().Concat(SendSyncServices());
	}

	/// <summary>
	/// Each tag here maps to its async counterpart through Base.
	/// </summary>
	public static IEnumerable<SdstTag> SendSyncServices()
	{
	    yield return SdstTag.DeclareSalarySync;
	    yield return SdstTag.SynchronizeContractSync;
	}

	public static IEnumerable<SdstTag> SendAsyncServices()
	{
	    yield return SdstTag.DeclareSalary;
	    yield return SdstTag.SynchronizeContract;
	}
    }
}
