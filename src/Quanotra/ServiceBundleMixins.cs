/*
 * Returns the request of the first bundle whose request is a SendRequest. First throws
 * InvalidOperationException when there is none.
 */
using Quanotra.Swissdec.Data;
using System.Collections.Generic;
using System.Linq;

namespace Quanotra
{
    public static class ServiceBundleMixins
    {
        public static SendRequest SendRequest(this IEnumerable<ServiceBundle> self)
        {
            return self.Select(x => x.Request).OfType<SendRequest>().First();
        }

    }
}
