/*
 * Builds substitution chains for salary declaration cases. Each case is loaded into a
 * CaseSubstitutionInfo and expanded into per-receiver entries. These entries are grouped first by
 * substitution domain and then by receiver accounting period, and each period group is ordered
 * with ReceiverSubstitutionInfoComparer. Persist walks every group's linked list and writes into
 * each receiver manifest the case ids of its neighbours and of the nearest accepted cases on both
 * sides. The store returned by each write is passed on to the next, and a trace warning is written
 * when a case's predecessor tag does not match the accepted predecessor found.
 */
using Alririo.Diagnostics;
using Alririo.Linq;
using Alririo.Xml;
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Quanotra.Swissdec.Storage;

namespace Quanotra.Swissdec.Storage
{
    /// <summary>
    /// <see cref="CaseSubstitutionInfo"/>
    /// </summary>
    public class CaseSubstitutionInfo : ICaseSubstitutionInfo, ISubstitutionInfo
    {
        /// <summary>
        /// Loads the case's initial request and response once and derives all other properties from
        /// them in the constructor.
        /// </summary>
        public static CaseSubstitutionInfo Create(IStoreCase storeCase)
        {
            try
            {
                return new CaseSubstitutionInfo(storeCase, storeCase.LoadInitialRequest(), storeCase.LoadInitialResponse());
            }
            catch
            {
                // Any failure while loading or deriving (missing request, a null creation date,
                // and so on) yields null instead of an exception, so callers must filter out null
                // results.
                return null;
            }
        }

        public IStoreCase Case
        {
            get;
        }

        public SendRequest InitialRequest
        {
            get;
        }

        public ServiceResponse InitialResponse
        {
            get;
        }

        public IEnumerable<ReceiverAccountingPeriod> ReceiverAccountingPeriods
        {
            get;
        }

        public SubstitutionDomain SubstitutionDomain
        {
            get;
        }

        public DateTimeOffset CreationDate
        {
            get;
        }

        public string DeclarationId
        {
            get;
        }

        public string PredecessorIdWithAcceptedState
        {
            get;
        }

        public CaseId CaseId => Case.Id;

        public IReceiverManifestData GetReceiverManifest(ReceiverId referenceId)
            => Case.Manifest.GetReceiverManifest(referenceId);

        /// <summary>
        /// Renders as relative path, domain, the periods in braces and the declaration id in
        /// brackets, with "-&gt;predecessor" appended only when PredecessorIdWithAcceptedState is
        /// not null.
        /// </summary>
        public override string ToString()
            => $"{CaseId.RelativePath} {SubstitutionDomain} {{{string.Join(", ", ReceiverAccountingPeriods.Select(x => x.ToString()))}}} [{DeclarationId}{(PredecessorIdWithAcceptedState == null ? "" : "->" + PredecessorIdWithAcceptedState)}]";

        private CaseSubstitutionInfo(IStoreCase storeCase, SendRequest request, ServiceResponse response)
        {
            Case = storeCase;
            InitialRequest = request;
            InitialResponse = response;
            // The request is required; a null request throws here and Create turns that into a
            // null result.
            ReceiverAccountingPeriods = InitialRequest.GetReceiverAccountingPeriods(true);
            SubstitutionDomain = InitialRequest.GetSubstitutionDomain(Case.Id.Configuration);
            CreationDate = (DateTimeOffset) InitialRequest.SalaryDeclaration.GeneralSalaryDeclarationDescription.CreationDate;
            // A missing response is allowed and leaves DeclarationId null, which the comparer and
            // the mismatch warning both treat as "no declaration id".
            DeclarationId = InitialResponse?.ResponseContext.DeclarationId;
            PredecessorIdWithAcceptedState = InitialRequest.Substitution?.PredecessorIdWithAcceptedState;
        }
    }

    /// <summary>
    /// <see cref="IReceiverSubstitutionInfoExtensions"/>
    /// </summary>
    public static class IReceiverSubstitutionInfoExtensions
    {
        /// <summary>
        /// Delegates to the receiver manifest, which ReceiverSubstitutionInfo looks up from the
        /// case manifest on every access.
        /// </summary>
        public static bool IsAccepted(this IReceiverSubstitutionInfo self) => self.ReceiverManifest.IsAccepted();
    }

    /// <summary>
    /// <see cref="ReceiverSubstitutionDomain"/>
    /// </summary>
    public class ReceiverSubstitutionDomain : IEnumerable<ReceiverSubstitutionGroup>
    {
        /// <summary>
        /// Create and sort the ReceiverSubstitution by substitution order.
        /// </summary>
        public static IEnumerable<ReceiverSubstitutionDomain> Create
            (IEnumerable<ICaseSubstitutionInfo> cases)
            => cases.ToLookup(c => c.SubstitutionDomain)
                .Select(caseDomain => new ReceiverSubstitutionDomain(ReceiverSubstitutionGroup.FromDomain(caseDomain)));

        /// <summary>
        /// Same grouping as the overload above, but for entries that are already per receiver; each
        /// lookup key becomes one domain whose receivers are then split by accounting period.
        /// </summary>
        public static IEnumerable<ReceiverSubstitutionDomain> Create
            (IEnumerable<IReceiverSubstitutionInfo> receivers)
            => receivers.ToLookup(c => c.SubstitutionDomain)
                .Select(receiverDomain => new ReceiverSubstitutionDomain(ReceiverSubstitutionGroup.FromDomain(receiverDomain)));

        /// <summary>
        /// Throws if the domain has no groups. When built through Create, every group comes from a
        /// single lookup key, so the first receiver's domain holds for all.
        /// </summary>
        public SubstitutionDomain SubstitutionDomain => this.First().First().SubstitutionDomain;

        public IStore Persist(IStore store)
        {
            // Each group's Persist returns the store to use next, so the lambda reassigns the
            // captured variable and the final store is returned.
            this.ForEach(group => store = group.Persist(store));
            return store;
        }

        public IEnumerator<ReceiverSubstitutionGroup> GetEnumerator()
        {
            return groups.GetEnumerator();
        }

        public IEnumerable<string> Log(Func<IReceiverSubstitutionInfo, int, IEnumerable<string>> logReceiver, string groupSeparator)
        {
            // The separator is emitted before every group except the first; a null separator gives
            // plain concatenation.
            return this.SelectMany((group, index) => index <= 0 || groupSeparator == null ? group.Log(logReceiver) : group.Log(logReceiver).StartWith(groupSeparator));
        }

        private ReceiverSubstitutionDomain(IEnumerable<ICaseSubstitutionInfo> domain)
            : this(ReceiverSubstitutionGroup.FromDomain(domain))
        {}

        private ReceiverSubstitutionDomain(IEnumerable<ReceiverSubstitutionGroup> receiverGroups)
        {
            // OrderBy date, ThenByDescending period, then Reverse yields newest group first, and
            // ties on date ascending by period text. With groups dated 1 May/P2, 1 May/P1 and 2
            // May/P1, the sort gives 1 May/P2, 1 May/P1, 2 May/P1, and the result is 2 May/P1, 1
            // May/P1, 1 May/P2.
            groups = receiverGroups
                .OrderBy(group => group.First().CreationDate)
                .ThenByDescending<ReceiverSubstitutionGroup, string>(group => group.First().ReceiverAccountingPeriod.ToString())
                .Reverse()
                .ToList();
        }

        private readonly List<ReceiverSubstitutionGroup> groups;

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// <see cref="ReceiverSubstitutionGroup"/>
    /// </summary>
    public class ReceiverSubstitutionGroup : IEnumerable<IReceiverSubstitutionInfo>
    {
        /// <summary>
        /// Expands each case into one entry per receiver accounting period before grouping, so one
        /// case can appear in several groups.
        /// </summary>
        public static IEnumerable<ReceiverSubstitutionGroup> FromDomain(IEnumerable<ICaseSubstitutionInfo> caseSubstitutionDomain)
            => FromDomain(caseSubstitutionDomain.SelectMany(domain => domain.ToReceiverSubstitutions()));

        /// <summary>
        /// Groups with ReceiverAccountingPeriodComparer.StrictByReference, and ToList materializes
        /// the groups once so every enumeration sees the same instances.
        /// </summary>
        public static IEnumerable<ReceiverSubstitutionGroup> FromDomain(IEnumerable<IReceiverSubstitutionInfo> receiverSubstitutionDomain)
            => receiverSubstitutionDomain.ToLookup
                (
                    receiverSubstitution => receiverSubstitution.ReceiverAccountingPeriod,
                    receiverSubstitution => receiverSubstitution,
                    ReceiverAccountingPeriodComparer.StrictByReference
                )
                .Select(receiverSubstitutionGroup => new ReceiverSubstitutionGroup(receiverSubstitutionGroup))
                .ToList();

        public ReceiverSubstitutionGroup(IReceiverSubstitutionInfo receiver)
            : this(EnumerableEx.Return<IReceiverSubstitutionInfo>(receiver))
        {}

        /// <summary>
        /// The first node is the head of the substitution order, i.e. the entry sorted last by the
        /// comparer.
        /// </summary>
        public ReceiverAccountingPeriod Id => this.First().ReceiverAccountingPeriod;

        public IStore Persist(IStore store)
        {
            // Every node is visited head to tail, and each write's returned store replaces the
            // local one before the next node.
            for (LinkedListNode<IReceiverSubstitutionInfo> receiverNode = group.First; receiverNode != null; receiverNode = receiverNode.Next)
            {
                store = PersistNode(receiverNode, store);
            }

            return store;
        }

        public IEnumerator<IReceiverSubstitutionInfo> GetEnumerator() => group.GetEnumerator();

        public IEnumerable<string> Log(Func<IReceiverSubstitutionInfo, int, IEnumerable<string>> logReceiver)
        {
            return this.Select((receiver, index) => string.Join(" ", logReceiver(receiver, index)));
        }

        /// <summary>
        /// Returns a new group and leaves this one unchanged; the private enumerable constructor
        /// re-sorts, so prepending does not decide where the new entry ends up.
        /// </summary>
        public ReceiverSubstitutionGroup Add(ReceiverSubstitutionInfo receiverSubstitutionInfo)
        {
            return new ReceiverSubstitutionGroup(this.StartWith<IReceiverSubstitutionInfo>(receiverSubstitutionInfo));
        }

        private static LinkedList<IReceiverSubstitutionInfo> ToLinkedListOrderedBySubstitution(IEnumerable<IReceiverSubstitutionInfo> receivers)
        {
            // Sorting ascending and then reversing puts the entry the comparer ranks highest
            // (latest creation date) at the head, so Next always points toward earlier entries and
            // Previous toward later ones.
            return receivers
                // Substitution order
                .OrderBy(receiverSubstitution => receiverSubstitution, ReceiverSubstitutionInfoComparer.Default)
                .Reverse()
                .ToLinkedList();
        }

        private static IStore PersistNode(LinkedListNode<IReceiverSubstitutionInfo> receiverNode, IStore store)
        {
            // The plain neighbour ids come from the adjacent nodes regardless of acceptance;
            // CaseGuid.Null marks the ends of the list.
            var predecessorId = receiverNode.Previous == null ? CaseGuid.Null : receiverNode.Previous.Value.CaseId.Guid;
            var successorId = receiverNode.Next == null ? CaseGuid.Null : receiverNode.Next.Value.CaseId.Guid;

            var acceptedSuccessor = GetSuccessor(receiverNode);
            var acceptedSuccessorId = acceptedSuccessor == null ? CaseGuid.Null : acceptedSuccessor.Value.CaseId.Guid;

            var acceptedPredecessor = GetPredecessor(receiverNode);
            var acceptedPredecessorId = acceptedPredecessor == null ? CaseGuid.Null : acceptedPredecessor.Value.CaseId.Guid;

            // GetCase sits outside the try block, so a failure there is not recorded on the case
            // and propagates to the caller.
            var @case = store.GetCase(receiverNode.Value.CaseId);
            try
            {
                var caseManifest = @case.Manifest;
                var receiverManifest = caseManifest.GetReceiverManifest(receiverNode.Value.ReferenceId);
                // Only the four id positions are given values here; the other arguments are passed
                // as null.
                var manifestReceiverManifest = receiverManifest
                    .With(
                            null
                            , successorId
                            , predecessorId
                            , acceptedPredecessorId
                            , acceptedSuccessorId
                            , null
                            , null
                            , null
                        );
                return caseManifest.SetReceiverManifest(manifestReceiverManifest).Store;
            }
            catch (Exception exception)
            {
                // A failure while reading or writing the manifest is persisted on the case itself,
                // and the store from that write is returned so the remaining nodes are still
                // processed.
                return @case.PersistException(exception, null).Store;
            }
        }

        /// <summary>
        /// Only an accepted node gets a successor. It walks toward the head and returns the first
        /// accepted node, or the head itself when none is accepted; a head node gets null.
        /// </summary>
        private static LinkedListNode<IReceiverSubstitutionInfo> GetSuccessor(LinkedListNode<IReceiverSubstitutionInfo> receiverNode)
        {
            if (receiverNode.Value.IsAccepted())
            {
                while (receiverNode.Previous != null)
                {
                    receiverNode = receiverNode.Previous;

                    // The Previous == null test makes the head a fallback: for nodes A, B, C where
                    // only C is accepted, GetSuccessor(C) passes B and returns A although A is not
                    // accepted.
                    if (receiverNode.Value.IsAccepted() || receiverNode.Previous == null)
                    {
                        return receiverNode;
                    }
                }
            }

            return null;
        }

        private static LinkedListNode<IReceiverSubstitutionInfo> GetPredecessor(LinkedListNode<IReceiverSubstitutionInfo> receiverNode)
        {
            // The head node and accepted nodes search toward the tail; any other node gets null
            // without searching.
            if (receiverNode.Previous == null || receiverNode.Value.IsAccepted())
            {
                var successor = receiverNode.Value;

                while (receiverNode.Next != null)
                {
                    receiverNode = receiverNode.Next;

                    if (receiverNode.Value.IsAccepted())
                    {
                        // The warning is checked only against the first accepted node found, which
                        // is the one returned.
                        WarnsSubstitutionTagMismatch(successor, receiverNode.Value);
                        return receiverNode;
                    }
                }
            }

            return null;
        }

        private static void WarnsSubstitutionTagMismatch(IReceiverSubstitutionInfo successor, IReceiverSubstitutionInfo predecessor)
        {
            // Compared case-insensitively; when both values are null Compare returns 0, so no
            // warning is written.
            if (StringComparer.OrdinalIgnoreCase.Compare(successor.PredecessorIdWithAcceptedState, predecessor.DeclarationId) != 0)
            {
                // A null or empty tag gets the "should be initialized" wording, and a differing
                // non-empty tag gets the "should be equal" wording.
                if (string.IsNullOrEmpty(successor.PredecessorIdWithAcceptedState))
                {
                    TraceMT.WriteLine($"WARNING for {successor.ReceiverAccountingPeriod}: '{successor.CaseId.RelativePath}' <PredecessorIdWithAcceptedState> tag should be initialized with <DeclarationID> tag ({predecessor.DeclarationId}) of '{predecessor.CaseId.RelativePath}' case.");
                    return;
                }

                TraceMT.WriteLine($"WARNING for {successor.ReceiverAccountingPeriod}: '{successor.CaseId.RelativePath}' <PredecessorIdWithAcceptedState> tag ({successor.PredecessorIdWithAcceptedState}) should be equals to <DeclarationID> tag ({predecessor.DeclarationId}) of '{predecessor.CaseId.RelativePath}' case.");
            }
        }

        /// <summary>
        /// Every public path that builds a group from arbitrary entries comes through here, so the
        /// substitution order is always applied.
        /// </summary>
        private ReceiverSubstitutionGroup(IEnumerable<IReceiverSubstitutionInfo> receivers)
            : this(ToLinkedListOrderedBySubstitution(receivers))
        {}

        /// <summary>
        /// Takes the given list as the group's storage without sorting it again.
        /// </summary>
        private ReceiverSubstitutionGroup(LinkedList<IReceiverSubstitutionInfo> receivers)
        {
            group = receivers;
        }

        private readonly LinkedList<IReceiverSubstitutionInfo> group;

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// <see cref="ReceiverSubstitutionInfo"/>
    /// </summary>
    public class ReceiverSubstitutionInfo : IReceiverSubstitutionInfo, ISubstitutionInfo
    {
        /// <summary>
        /// Ties one accounting period to its case; most members below delegate to the case info, so
        /// several entries share one case's data.
        /// </summary>
        public ReceiverSubstitutionInfo
            (ReceiverAccountingPeriod receiverAccountingPeriod, ICaseSubstitutionInfo caseSubstitutionInfo)
        {
            ReceiverAccountingPeriod = receiverAccountingPeriod;
            CaseSubstitutionInfo = caseSubstitutionInfo;
        }

        public ReceiverAccountingPeriod ReceiverAccountingPeriod
        {
            get;
        }

        public ReceiverId ReferenceId => ReceiverAccountingPeriod.ReferenceId;

        public CaseId CaseId => CaseSubstitutionInfo.CaseId;

        public string DeclarationId => CaseSubstitutionInfo.DeclarationId;

        public string PredecessorIdWithAcceptedState => CaseSubstitutionInfo.PredecessorIdWithAcceptedState;

        public DateTimeOffset CreationDate => CaseSubstitutionInfo.CreationDate;

        public SubstitutionDomain SubstitutionDomain => CaseSubstitutionInfo.SubstitutionDomain;

        public SendRequest InitialRequest => CaseSubstitutionInfo.InitialRequest;

        public ServiceResponse InitialResponse => CaseSubstitutionInfo.InitialResponse;

        /// <summary>
        /// Not cached: each access asks the case manifest for the manifest of this period's
        /// reference id.
        /// </summary>
        public IReceiverManifestData ReceiverManifest => CaseSubstitutionInfo.GetReceiverManifest(ReferenceId);

        private ICaseSubstitutionInfo CaseSubstitutionInfo { get; }

        public override string ToString()
            => $"{CaseId.RelativePath} {SubstitutionDomain} {ReceiverAccountingPeriod} [{DeclarationId}{(PredecessorIdWithAcceptedState == null ? "" : "->" + PredecessorIdWithAcceptedState)}]";
    }

    class ReceiverSubstitutionInfoComparer : IComparer<IReceiverSubstitutionInfo>
    {
        public static readonly IComparer<IReceiverSubstitutionInfo> Default = new ReceiverSubstitutionInfoComparer();

        public int Compare(IReceiverSubstitutionInfo x, IReceiverSubstitutionInfo y)
        {
            // When both cases satisfy IsEiv, only the creation date counts and the declaration-id
            // rules below are skipped.
            if (x.CaseId.IsEiv() && y.CaseId.IsEiv())
            {
                return Comparer<DateTimeOffset>.Default.Compare(x.CreationDate, y.CreationDate);
            }

            var nameComparer = StringComparer.OrdinalIgnoreCase;
            // Two cases carrying the same non-null declaration id are ordered by their case Guid,
            // giving a fixed order between them.
            if (x.DeclarationId != null && nameComparer.Compare(x.DeclarationId, y.DeclarationId) == 0)
            {
                return Comparer<Guid>.Default.Compare(x.CaseId.Guid, y.CaseId.Guid);
            }

            var ret = 0;
            ret = Comparer<DateTimeOffset>.Default.Compare(x.CreationDate, y.CreationDate);
            if (ret == 0)
            {
                // Comparer for nullable values sorts a missing manifest or step kind before any
                // present one.
                ret = Comparer<ReceiverStepKind?>.Default.Compare(x.ReceiverManifest?.StepKind, y.ReceiverManifest?.StepKind);
                if (ret == 0)
                {
                    // On a full tie, the case whose declaration id is named as the other's
                    // accepted predecessor comes first. StringComparer treats two nulls as equal,
                    // so a null DeclarationId on x matches a null tag on y and also returns -1.
                    if (nameComparer.Equals(x.DeclarationId, y.PredecessorIdWithAcceptedState))
                    {
                        return -1;
                    }
                    if (nameComparer.Equals(x.PredecessorIdWithAcceptedState, y.DeclarationId))
                    {
                        return 1;
                    }
                }
            }

            return ret;
        }
    }
}
