/*
 * Extension methods over collections and observable streams of CaseReceiver. They combine
 * per-receiver status and completion-release flags, read the manifest and initial request and
 * response from the first receiver, order receivers by substitution domain and group, and render a
 * console log laid out by domain. Scan turns a stream of receivers into snapshots keyed by
 * CaseReferenceId. AddCompletionSessions registers a completion session for every receiver in each
 * snapshot it projects.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Linq;
using Alririo.ConsoleUI;
using Alririo.Linq;
using Alririo.Reactive.Linq;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Consumer;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Model;
using Quanotra.Swissdec.Model.Status;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;


namespace Quanotra
{
    public static class CaseReceiverMixins
    {
        public static CaseStatus GetStatus(this IEnumerable<CaseReceiver> self)
        {
            // Statuses are collected into an immutable list in enumeration order, so an empty
            // input gives a CaseStatus with an empty list.
            return new CaseStatus
            (
                self
                .Select(receiver => receiver.GetStatus())
                .Aggregate(ImmutableList<CaseReceiverStatus>.Empty, (receiverStatusList, receiverStatus) => receiverStatusList.Add(receiverStatus))
            );
        }
        
        
        /// <summary>
        /// One waiting receiver is enough to make this true, and an empty sequence gives false.
        /// </summary>
        public static bool IsWaitingForCompletionRelease(this IEnumerable<CaseReceiver> self)
        {
            return self
                .Any(receiver => receiver.IsWaitingForCompletionRelease);
        }
        
        
        /// <summary>
        /// All is vacuously true, so an empty sequence counts as completion-released.
        /// </summary>
        public static bool IsCompletionReleased(this IEnumerable<CaseReceiver> self)
        {
            return self
                .All(receiver => receiver.IsCompletionReleased);
        }
        
        
        /// <summary>
        /// Only the first receiver is read, and an empty sequence yields null.
        /// </summary>
        public static ICaseManifest Manifest(this IEnumerable<CaseReceiver> self)
        {
            return self.FirstOrDefault ()?.Manifest;
        }
        
        
        public static SendRequest InitialRequest(this IEnumerable<CaseReceiver> self)
        {
            // An empty sequence yields null through the null-conditional operator.
            return self.FirstOrDefault ()?.Bundle.InitialRequest;
        }
        
        
        public static ServiceResponse InitialResponse(this IEnumerable<CaseReceiver> self)
        {
            return self.FirstOrDefault ()?.Bundle.InitialResponse;
        }
        
        
        public static IEnumerable<string> Log(this IEnumerable<CaseReceiver> self, int? width = null)
        {
            // With no width given, rules are one column narrower than the console buffer, for
            // example 119 characters for a buffer width of 120.
            var pageWidth = width ?? Con.BufferWidth - 1;
            
            // Receivers are grouped by substitution domain, each domain is preceded by its header,
            // and each receiver is rendered by the private Log with its index inside the group; a
            // dashed rule separates entries.
            return ReceiverSubstitutionDomainMixins
                .Log (
                    ReceiverSubstitutionDomain.Create (self),
                    (receiver, index) => Log (receiver as CaseReceiver, index),
                    new string ('-', pageWidth),
                    (domain, index) => domain.SubstitutionDomain.CreateHeader(index, pageWidth))
                .Concat (Enumerable.Empty<string> ().StartWith(string.Empty, new string ('=', pageWidth)));
        }
        
        
        public static IEnumerable<ReceiverSubstitutionDomain> ToSubstitutionDomains(this IEnumerable<CaseReceiver> self)
        {
            return ReceiverSubstitutionDomain
                .Create (self)
                .OrderBy(domain => $"{domain.SubstitutionDomain}");
        }
        
        
        public static IEnumerable<ReceiverSubstitutionGroup> ToSubstitutionGroups(this IEnumerable<CaseReceiver> self)
        {
            return self
                .ToSubstitutionDomains ()
                .Flatten ();
        }
        
        
        public static IEnumerable<CaseReceiver> OrderBySubstitution(this IEnumerable<CaseReceiver> self)
        {
            // Domains flatten to groups and groups flatten to receivers, which are cast back to
            // CaseReceiver.
            return self
                .ToSubstitutionGroups ()
                .Flatten ()
                .Cast<CaseReceiver> ();
        }
        
        
        public static IObservable<IEnumerable<CaseReceiver>> Scan(this IObservable<IEnumerable<CaseReceiver>> self)
        {
            return self
                .Flatten ()
                .Scan ();
        }
        
        
        public static IObservable<IEnumerable<CaseReceiver>> Scan(this IObservable<CaseReceiver> self)
        {
            // Aggregate itself emits only on completion, so each intermediate snapshot is pushed
            // from inside the accumulator instead. For receivers A(id 1), B(id 2), A'(id 1) the
            // observer sees {A}, then {A, B}, then {A', B}.
            return Observable.Create<IEnumerable<CaseReceiver>> (observer => self
                .Aggregate (ImmutableDictionary<CaseReceiverId, CaseReceiver>.Empty, (acc, x) =>
                {
                    // SetItem replaces an earlier receiver with the same CaseReferenceId, so the
                    // newest one wins.
                    acc = acc.SetItem (x.CaseReferenceId, x);
                    
                    observer.OnNext (acc.Values);
                    
                    return acc;
                })
                .Mute ()
                .Subscribe ());
        }
        
        
        public static IObservable<IEnumerable<CaseReceiver>> AddCompletionSessions(this IObservable<IEnumerable<CaseReceiver>> self, IElmServices services)
        {
            // AddSession runs while Aggregate enumerates the frame. Every frame therefore
            // registers a session again for each receiver it contains, including receivers already
            // seen in earlier frames. The frame is then deduplicated by CaseReferenceId.
            return self.Select (receiverFrame => receiverFrame
                .Do (receiver => services.CompletionService.AddSession (
                    completionLoginInfo: receiver.Bundle.SpecificCompletionLoginInfo, 
                    timeService: services.GetPivService (receiver.ConfigurationId).RemoteTimeService))
                .Aggregate (ImmutableDictionary<CaseReceiverId, CaseReceiver>.Empty, (acc, x) => acc.SetItem (x.CaseReferenceId, x))
                .Values);
        }
        
        
        public static void NotifyCompletionSessionStarted(this CaseReceiver self, ICompletionService service)
        {
            service.NotifySessionStarted (self.Bundle.SpecificCompletionLoginInfo);
        }
        
        
        public static void NotifyCompletionSessionStarted(this IEnumerable<CaseReceiver> self, ICompletionService service)
        {
            self.ForEach (receiver => receiver.NotifyCompletionSessionStarted (service));
        }
        
        
        public static void NotifyCompletionSessionCompleted(this CaseReceiver self, ICompletionService service)
        {
            service.NotifySessionCompleted (self.Bundle.SpecificCompletionLoginInfo);
        }
        
        
        public static void NotifyCompletionSessionCompleted(this IEnumerable<CaseReceiver> self, ICompletionService service)
        {
            self.ForEach (receiver => receiver.NotifyCompletionSessionCompleted (service));
        }
        
        
        /// <summary>
        /// Yields four columns: the creation date in general "G" format, the accounting period, the
        /// relative case path padded to 12, and the status label for the receiver's ReferenceId in
        /// parentheses.
        /// </summary>
        static IEnumerable<string> Log(this CaseReceiver self, int index)
        {
            yield return self.CreationDate.ToString ("G");
            
            var accountingPeriod = $"{self.ReceiverAccountingPeriod,-21}";
            
            // The accounting period is shown only on the first receiver of a group; later rows get
            // spaces of the same width so the columns stay aligned.
            yield return index == 0 ? accountingPeriod : new string (' ', accountingPeriod.Length);
            
            yield return $"{self.CaseId.RelativePath,-12}";
            
            yield return $"({self.Bundle.GetStatusLabel (self.ReferenceId)})";
        }
        
        
        static IEnumerable<string> CreateHeader(this SubstitutionDomain domain, int index, int width)
        {
            var header = $"{domain}";
            // The line totals exactly width characters: 19 '=' + space + header + space + (width -
            // 21 - header length) '='. With width 119 and a 10-character header that is
            // 19+1+10+1+88. A header longer than width - 21 makes PadRight throw.
            var custom = $"{"".PadRight (19, '=')} {header} {"".PadRight (width - 21 - header.Length, '=')}";
			
            // Every domain after the first gets a leading blank line to separate it from the
            // previous block.
            return index != 0
                ? Enumerable.Empty<string> ().StartWith (string.Empty, custom, string.Empty)
                : Enumerable.Empty<string> ().StartWith (custom, string.Empty);
        }
        
        
        /// <summary>
        /// Calls to this method are removed from builds without the DEBUG symbol.
        /// </summary>
        [Conditional ("DEBUG")]
        static void AssertCaseSiblings(this IEnumerable<CaseReceiver> self)
        {
        }
    }
}
