/*
 * Extension that turns an AhvAvsPersons sequence into person memos sorted by last name, then first
 * name.
 */
using Quanotra.Swissdec.Data;
using System.Linq;

namespace Quanotra.Swissdec.Model.Memos
{
    internal static class AhvAvsPersonsMixins
    {
        public static AhvAvsPersonMemo[] ToOrderedMemos(this AhvAvsPersons persons)
        {
            // OrderBy is stable and uses the default string comparer, which puts a null name
            // first. For last names B, A, A with first names X, Z, Y, the result is A/Y, A/Z, B/X.
            return persons
                .Select(person => new AhvAvsPersonMemo(person))
                .OrderBy(personMemo => personMemo.Identity.LastName)
                .ThenBy(personMemo => personMemo.Identity.FirstName)
                .ToArray();
        }
    }
}
