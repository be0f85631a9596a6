using System;
using System.Collections.Immutable;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;

namespace Quanotra.Swissdec.Model
{
	public partial class Store
	{
		/// <summary>
		/// Every store the store service publishes gives a new frame: the cases of that store,
		/// each taken from <paramref name="caseFactory"/> with the case of the previous frame.
		/// Cases that left the store, or whose folder moved, are disposed.
		/// </summary>
		private Store(IElmServices services, Func<CaseId, Case, Case> caseFactory)
		{
			this.services = services;

			var frames = services.StoreService.StoreSequence
				.Scan(ImmutableDictionary<CaseId, Case>.Empty, (previousFrame, dataStore) => NextFrame(previousFrame, dataStore, caseFactory))
				.Do(frame => this.lastFrame = frame)
				.Replay(1);

			this.frames = frames;

			this.disposable = new CompositeDisposable(
				frames.Connect(),
				this.RepairCases().Subscribe(_ => { }, _ => { }),
				Disposable.Create(() => this.lastFrame.Values.ToList().ForEach(c => c.Dispose())));
		}

		/// <summary>
		/// The cases of the current frame, read once.
		/// </summary>
		private IObservable<IEnumerable<Case>> CurrentCaseFrame(Func<Case, bool> casePredicate = null)
		{
			return Quanotra.StoreExtensions.CurrentCaseFrame(this, casePredicate);
		}

		private static ImmutableDictionary<CaseId, Case> NextFrame(ImmutableDictionary<CaseId, Case> previousFrame, IStore dataStore, Func<CaseId, Case, Case> caseFactory)
		{
			var builder = ImmutableDictionary.CreateBuilder<CaseId, Case>();

			foreach (var caseId in dataStore.CaseIds())
			{
				previousFrame.TryGetValue(caseId, out var previousCase);

				// Case ids are equal by guid alone, so a case moved to another drawer is found
				// again; its old instance still points at the old folder and is reloaded.
				if (previousCase != null && !previousCase.Id.Location.Equals(caseId.Location))
				{
					previousCase.Dispose();
				}

				builder[caseId] = caseFactory(caseId, previousCase);
			}

			foreach (var removedCase in previousFrame.Where(kv => !builder.ContainsKey(kv.Key)))
			{
				removedCase.Value.Dispose();
			}

			return builder.ToImmutable();
		}

		private ImmutableDictionary<CaseId, Case> lastFrame = ImmutableDictionary<CaseId, Case>.Empty;
	}
}
