/*
 * Builds a send-request section over receivers that may each carry a predecessor case, and exposes
 * the substitution data from those predecessors as one shared observable. Extract applies a given
 * substitution to the base extraction. The Merge extension folds several sections that share a
 * request into one.
 */
using Alririo;
using Alririo.Linq;
using Quanotra.Swissdec.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Linq;

namespace Quanotra.Swissdec.Model
{
	public class SubstitutionSection : SendRequestSection
	{


		public SubstitutionSection(
			SendRequest request,
			IEnumerable<ReceiverPredecessor> receivers,
			string debugPrefix = null) : base(
				request, 
				receivers.Select(p => p.ReceiverId),
				debugPrefix)
		{
			this.Receivers = receivers;

			if (HasPredecessors)
			{
				// Each distinct predecessor's substitution stream is merged and deduplicated.
				// Replay(1) with RefCount shares one subscription among observers and hands late
				// subscribers the latest value.
				SubstitutionInfo = this.Predecessors
					.Select(
						predecessor => predecessor.GetSubstitutionInfo()
					)
					.Merge()
					.Distinct()
					.Replay(1)
					.RefCount();
			}
			else
			{
				// Without predecessors, subscribers get a single null, so Extract returns the
				// request unsubstituted.
				SubstitutionInfo = Observable.Return<ISubstitution> (null);
			}

		}

		public IObservable<ISubstitution> SubstitutionInfo { get; }

		public IEnumerable<ReceiverPredecessor> Receivers { get; }

		public bool HasPredecessors => Receivers.Any(receiver => receiver.Predecessor != null);


		public IEnumerable<Case> Predecessors => Receivers.Select(receiver => receiver.Predecessor).NonNull().Distinct();

		public SendRequest Extract(ISubstitution substitution, bool? testCase = null, IReceiverIdComparer comparer = null)
		{
			var preSubstitution = base.Extract(testCase, comparer);

			return substitution != null ? preSubstitution.SubstituteMutable(substitution) : preSubstitution;
		}

		public override string ToString()
		{
			return Receivers.ToStringEx();
		}

	}

	public static class SubstitutionSectionMixins
	{
		public static SubstitutionSection Merge (this IEnumerable<SubstitutionSection> self)
		{
			// SingleOrDefault throws if the sections reference more than one distinct request, and
			// yields null for an empty input.
			var request = self
				.Select(section => section.Request)
				.Distinct()
				.SingleOrDefault();

			var receivers = self.SelectMany(section => section.Receivers);

			var debugPrefix = string.Join(", ", self.Select(s => s.DebugPrefix).Distinct());

			var result = new SubstitutionSection(request, receivers, debugPrefix);

			return result;
		}
	}
}
