/*
 * Maps between the reference and instance receiver ids of a send request's instances. Each
 * direction returns null for a null id or list. Otherwise it demands exactly one match and throws
 * InvalidOperationException when none or several fit.
 */
using Quanotra.Swissdec;
using Quanotra.Swissdec.Data;
using System.Collections.Generic;
using System.Linq;

namespace Quanotra
{
    public static partial class ReceiverIdExtensions
    {
        public static ReceiverId ToReferenceId(this ReceiverId instanceId, IEnumerable<IReceiverInstance> sendRequestInstances)
        {
            if (instanceId == null || sendRequestInstances == null)
            {
                return null;
            }

            var instances = sendRequestInstances.ToArray();

            var receivers = instances.Where(i => ReceiverIdComparer.Strict.Equals(i.InstanceId, instanceId)).ToArray();

            if (receivers.Length == 0)
            {
                // When no instance id matches strictly, this falls back to any instance in the
                // same domain. That candidate must still be unique for Single to succeed.
                receivers = instances.Where(i => i.InstanceId.DomainId == instanceId.DomainId).ToArray();
            }

            return receivers.Single().ReferenceId;
        }

        public static ReceiverId ToInstanceId(this ReceiverId referenceId, IEnumerable<IReceiverInstance> sendRequestInstances)
        {
            return referenceId == null || sendRequestInstances == null
                ? null
                : sendRequestInstances.Where(i => i.ReferenceId == referenceId).Single().InstanceId;
        }
    }
}
