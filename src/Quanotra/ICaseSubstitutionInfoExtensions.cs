/*
 * Expands a case's substitution info into one ReceiverSubstitutionInfo per receiver accounting
 * period, each also holding the case info. Evaluated lazily.
 */
using System.Collections.Generic;
using System.Linq;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Storage;

namespace Quanotra;

public static class ICaseSubstitutionInfoExtensions
{
    public static IEnumerable<IReceiverSubstitutionInfo> ToReceiverSubstitutions(this ICaseSubstitutionInfo self)
    {
        return self.ReceiverAccountingPeriods.Select(period => new ReceiverSubstitutionInfo(period, self));
    }
}
