/*
 * Pairs a receiver's instance and reference ids with an accounting period, and supplies comparers
 * that match such pairs on a chosen id together with the period. Each comparer combines an id
 * selector (reference, instance or a composite of both) with a loose or strict receiver-id
 * comparer. The class's own Equals and GetHashCode delegate to the strict composite comparer, so
 * hashed collections treat two values as equal when the composite id and the period match.
 */
using Quanotra.Swissdec;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quanotra.Swissdec.Data
{
    public sealed class ReceiverAccountingPeriod : IEquatable<ReceiverAccountingPeriod>
    {
        public static readonly ReceiverAccountingPeriod Unknown = new ReceiverAccountingPeriod(ReceiverId.Unknown, ReceiverId.Unknown, AccountingPeriod.Unknwon);

        public ReceiverAccountingPeriod(ReceiverId instanceId, ReceiverId referenceId, AccountingPeriod accountingPeriod)
        {
            InstanceId = instanceId;
            ReferenceId = referenceId;
            AccountingPeriod = accountingPeriod;
        }

        public AccountingPeriod AccountingPeriod { get; }

        public ReceiverId InstanceId { get; }

        public ReceiverId ReferenceId { get; }

        public DomainId DomainId
        {
            get { return ReferenceId.DomainId; }
        }

        /// <summary>
        /// Keeps the reference's domain and joins the reference instance name followed by the
        /// instance's. For example, reference name A and instance name B give AB. A null name adds
        /// nothing to the concatenation.
        /// </summary>
        public ReceiverId CompositeId
        {
            get { return new ReceiverId(DomainId, ReferenceId.InstanceName + InstanceId.InstanceName); }
        }

        /// <summary>
        /// Parts are joined with no separator. A domain short name X, a yearly period and a
        /// reference instance name R give X[year][R].
        /// </summary>
        public string DisplayName => string.Concat(GetDisplayNameAtoms(true));

        public string DisplayNameNoInstance => string.Concat(GetDisplayNameAtoms(false));

        public override string ToString() => DisplayName;

        public override int GetHashCode()
        {
            return ReceiverAccountingPeriodComparer.StrictByComposite.GetHashCode(this);
        }

        public override bool Equals(object obj) => Equals(obj as ReceiverAccountingPeriod);

        public bool Equals(ReceiverAccountingPeriod other) => ReceiverAccountingPeriodComparer.StrictByComposite.Equals(this, other);

        private IEnumerable<string> GetDisplayNameAtoms(bool includeInstanceName)
        {
            yield return ReferenceId.DomainId.ShortName;
            yield return string.Format("[{0}]", AccountingPeriod);

            // The name comes from ReferenceId, not InstanceId, so the instance's own name never
            // appears in display names.
            var instanceName = ReferenceId.InstanceName;

            if (includeInstanceName && !string.IsNullOrEmpty(instanceName))
            {
                yield return "[" + instanceName + "]";
            }
        }
    }

    public class ReceiverAccountingPeriodComparer : IReceiverAccountingPeriodComparer
    {
        private readonly Func<ReceiverAccountingPeriod, ReceiverId> idSelector;

        private ReceiverAccountingPeriodComparer(IReceiverIdComparer idComparer, Func<ReceiverAccountingPeriod, ReceiverId> idSelector)
        {
            IdComparer = idComparer;
            this.idSelector = idSelector;
        }

        public IReceiverIdComparer IdComparer { get; }

        /// <summary>
        /// Six presets cover every pairing of id selector (reference, instance, composite) with a
        /// loose or strict id comparer.
        /// </summary>
        public static IReceiverAccountingPeriodComparer LooseByReference = new ReceiverAccountingPeriodComparer(ReceiverIdComparer.Loose, x => x.ReferenceId);
        public static IReceiverAccountingPeriodComparer StrictByReference = new ReceiverAccountingPeriodComparer(ReceiverIdComparer.Strict, x => x.ReferenceId);
        public static IReceiverAccountingPeriodComparer LooseByInstance = new ReceiverAccountingPeriodComparer(ReceiverIdComparer.Loose, x => x.InstanceId);
        public static IReceiverAccountingPeriodComparer StrictByInstance = new ReceiverAccountingPeriodComparer(ReceiverIdComparer.Strict, x => x.InstanceId);
        public static IReceiverAccountingPeriodComparer LooseByComposite = new ReceiverAccountingPeriodComparer(ReceiverIdComparer.Loose, x => x.CompositeId);
        public static IReceiverAccountingPeriodComparer StrictByComposite = new ReceiverAccountingPeriodComparer(ReceiverIdComparer.Strict, x => x.CompositeId);

        /// <summary>
        /// The same reference, including two nulls, is equal, and a single null is unequal.
        /// Otherwise both the selected ids under IdComparer and the periods via object.Equals must
        /// match, so a Year and a Month are never equal.
        /// </summary>
        public bool Equals(ReceiverAccountingPeriod x, ReceiverAccountingPeriod y)
        {
            return ReferenceEquals(x, y)
                ? true
                : x == null || y == null
                    ? false
                    : IdComparer.Equals(idSelector(x), idSelector(y)) && object.Equals(x.AccountingPeriod, y.AccountingPeriod);
        }

        /// <summary>
        /// Expects a non-null obj and period. Hashes both parts that Equals checks, so values that
        /// are equal produce equal hashes.
        /// </summary>
        public int GetHashCode(ReceiverAccountingPeriod obj)
        {
            return IdComparer.GetHashCode(idSelector(obj)) ^ obj.AccountingPeriod.GetHashCode();
        }

        /// <summary>
        /// Orders nulls first, then by selected id under IdComparer, then by the period's Value
        /// date. Because Year sits at 31 December and Month at the 1st, a Year sorts after every
        /// Month of the same year, and the unknown period sorts before all of them.
        /// </summary>
        public int Compare(ReceiverAccountingPeriod x, ReceiverAccountingPeriod y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }

            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            var result = IdComparer.Compare(idSelector(x), idSelector(y));

            if (result == 0)
            {
                result = Comparer<DateTime>.Default.Compare(x.AccountingPeriod.Value, y.AccountingPeriod.Value);
            }

            return result;
        }
    }
}
