/*
 * Pairs an immutable manifest state with its owning case and exposes its id, location, scheme and
 * data. Changes never alter this object: SetData produces a manifest taken from a new store
 * snapshot.
 */
namespace Quanotra.Swissdec.Storage.Files
{
	public sealed class CaseManifest : ICaseManifest, IStoreItem
	{
		internal CaseManifest(Case storeCase, CaseManifestState state)
		{
			this.storeCase = storeCase;
			this.state = state;
		}

		public IStore Store { get { return this.Case.Store; } }

		public IStoreCase Case { get { return this.storeCase; } }

		public CaseManifestId Id { get { return this.state.Id; } }

		public IStoreLeafLocation Location { get { return this.state.Location; } }

		public ICaseManifestScheme Scheme { get { return this.state.Scheme; } }

		public Configuration Configuration { get { return this.Id.CaseId.Configuration; } }

		public ICaseManifestData Data { get { return this.state.Data; } }

		public ICaseManifest SetData(ICaseManifestData data)
		{
			// SetData builds a new manifest state, and the case turns it into a new store. The new
			// manifest is then reached through the new drawer and case states, so callers must use
			// the returned instance.
			var newManifestState = this.state.SetData(data);

			return this.storeCase.UpdateManifest(newManifestState, out var newCaseState, out var newDrawerState).GetDrawer(newDrawerState).GetCase(newCaseState).Manifest;
		}

		public override string ToString()
		{
			return $"{this.GetType().Name}[{this.Id}][V{this.Store.Generation}]";
		}

		internal CaseManifestState State
		{
			get
			{
				return this.state;
			}
		}

		private readonly Case				storeCase;
		private readonly CaseManifestState	state;
	}
}
