/*
 * Extension that turns ContributionsPersons into BvgLppPersonMemo instances ordered by last name,
 * then first name.
 */
using Quanotra.Swissdec.Data;
using System.Linq;

namespace Quanotra.Swissdec.Model.Memos
{
    internal static class ContributionsPersonsMixins
    {
        public static BvgLppPersonMemo[] ToOrderedMemos(this ContributionsPersons persons)
        {
            // OrderBy is stable, so people who share both names keep their input order. Null names
            // sort first under the default string comparer.
            return persons
                .Select(person => new BvgLppPersonMemo(person))
                .OrderBy(personMemo => personMemo.Identity.LastName)
                .ThenBy(personMemo => personMemo.Identity.FirstName)
                .ToArray();
        }
    }
}
