using Quanotra.Swissdec.Data;
using System.Collections.Generic;
using System.Threading;

namespace Quanotra.Swissdec.Storage.Files
{
	/// <summary>
	/// Immutable pairing of a manifest's identity (info) with its persisted data; every change
	/// returns a new instance, and a data change is saved to disk on the way.
	/// </summary>
	internal class CaseManifestState
	{
		/// <summary>
		/// Gets the manifest information.
		/// </summary>
		private readonly CaseManifestInfo info;

		/// <summary>
		/// Gets the manifest data.
		/// </summary>
		private readonly ICaseManifestData data;

		/// <summary>
		/// Returns null only if both loading and creating yield null; an existing manifest is never
		/// overwritten.
		/// </summary>
		public static CaseManifestState LoadOrCreate(DrawerId drawerId, IStoreNodeLocation caseLocation, CaseSettings defaultSettings, ICaseScheme caseScheme, IEnumerable<DocumentNameInfo> documentNameInfos, IEnumerable<string> otherNames, CancellationToken cancellationToken)
		{
			var manifest = CaseManifestState.Load(drawerId, caseLocation, defaultSettings, caseScheme, documentNameInfos, otherNames, cancellationToken);

			if (manifest == null)
			{
				// The scheme here comes from the case scheme, not from the files on disk, because
				// nothing recognizable was found to parse.
				var manifestScheme = CaseManifestScheme.Parse(caseScheme);
				return CaseManifestState.Create(drawerId, caseLocation, defaultSettings, caseScheme, documentNameInfos, manifestScheme, null, // Request
					cancellationToken);
			}
			else
			{
				return manifest;
			}
		}

		public static CaseManifestState Load(DrawerId drawerId, IStoreNodeLocation caseLocation, CaseSettings defaultSettings, ICaseScheme caseScheme, IEnumerable<DocumentNameInfo> documentNameInfos, IEnumerable<string> otherNames, CancellationToken cancellationToken)
		{
			// Note that 'documentNameInfos' is vital in order to know which documents
			// actually exist. We are not trying to load documents here, nor are we trying
			// to create some default information. We just want to know what we have.

			if (!caseLocation.Exists)
			{
				// The drawer doesn't exist; return null.

				return null;
			}

			// The manifest scheme is inferred from the other file names in the case folder, so a
			// folder without a recognizable manifest name is treated as unknown.
			var manifestScheme = CaseManifestScheme.Parse(otherNames, cancellationToken);

			if (manifestScheme == null)
			{
				// Unrecognized drawer; return null.

				return null;
			}

			var buildInfo = new CaseManifestBuildInfo(manifestScheme,
				documentNameInfos, (SendRequest) null, null, defaultSettings);

			return CreateCore(drawerId, caseLocation, caseScheme, buildInfo, cancellationToken);
		}

		public static CaseManifestState Create(DrawerId drawerId, IStoreNodeLocation caseLocation, CaseSettings defaultSettings, ICaseScheme caseScheme, IEnumerable<DocumentNameInfo> documentNameInfos, ICaseManifestScheme manifestScheme, SendRequest request, CancellationToken cancellationToken)
		{
			var buildInfo = new CaseManifestBuildInfo(manifestScheme,
				documentNameInfos, request, null, defaultSettings);

			return CreateCore(drawerId, caseLocation, caseScheme, buildInfo, cancellationToken);
		}

		/// <summary>
		/// Order matters: the default case guid must be on buildInfo before the scheme creates the
		/// persisted data, since the id is built from the persisted settings and guid.
		/// </summary>
		private static CaseManifestState CreateCore(DrawerId drawerId, IStoreNodeLocation caseLocation, ICaseScheme caseScheme, CaseManifestBuildInfo buildInfo, CancellationToken cancellationToken)
		{
			var defaultCaseGuid = caseScheme.TryGetCaseGuid(caseLocation);
			buildInfo.DefaultCaseGuid = defaultCaseGuid;
			cancellationToken.ThrowIfCancellationRequested();

			var manifestPersisted = buildInfo.ManifestScheme.Create(caseLocation, buildInfo);
			cancellationToken.ThrowIfCancellationRequested();

			var caseManifestId = new CaseManifestId(new CaseId(drawerId, caseLocation, manifestPersisted.Settings, manifestPersisted.CaseGuid), buildInfo.ManifestScheme.ManifestName);
			var infoManifest = new CaseManifestInfo(caseManifestId, buildInfo.ManifestScheme);

			return new CaseManifestState(infoManifest, manifestPersisted);
		}

		public CaseManifestState(CaseManifestInfo info, ICaseManifestData data)
		{
			this.info = info;
			this.data = data;
		}

		/// <summary>
		/// Gets the manifest identifier.
		/// </summary>
		/// <value>The manifest identifier.</value>
		public CaseManifestId Id => info.Id;

		/// <summary>
		/// Gets the location of the underlying file.
		/// </summary>
		/// <value>The location of the underlying file.</value>
		public IStoreLeafLocation Location => info.Location;
		
		/// <summary>
		/// Gets the manifest scheme.
		/// </summary>
		/// <value>The manifest scheme.</value>
		public ICaseManifestScheme Scheme => info.Scheme;

		/// <summary>
		/// Gets the manifest information.
		/// </summary>
		/// <value>The manifest information.</value>
		public CaseManifestInfo Info => info;

		/// <summary>
		/// Gets the manifest data.
		/// </summary>
		/// <value>The manifest data.</value>
		public ICaseManifestData Data => data;

		/// <summary>
		/// Passing the current data, or null, returns this instance unchanged and saves nothing.
		/// </summary>
		public CaseManifestState SetData(ICaseManifestData data)
		{
			return With(data: data);
		}

		public CaseManifestState Reset()
		{
			return With(data: this.data.Reset());
		}

		/// <summary>
		/// Returns the visitor's VisitLeave verdict; false tells the caller to stop visiting
		/// siblings. newManifest stays this when VisitEnter declines.
		/// </summary>
		public bool Accept(StateVisitor visitor, out CaseManifestState newManifest)
		{
			newManifest = this;

			if (visitor.VisitEnter(this))
			{
				var newInfo = visitor.Visit(this.Info);
				newManifest = this.With(info: newInfo);
			}

			return visitor.VisitLeave(this, newManifest);
		}

		public override string ToString()
		{
			return string.Format("{0}[{1}]", GetType().Name, this.Id);
		}

		/// <summary>
		/// Creates a copy of this instance with the specified info or data.
		/// </summary>
		/// <param name="info">The manifest info.</param>
		/// <param name="data">The manifest data.</param>
		/// <returns>A copy of this instance with the specified data or info.</returns>
		private CaseManifestState With(CaseManifestInfo info = null, ICaseManifestData data = null)
		{
			var newInfo = info ?? this.info;
			var newData = data ?? this.data;

			if (newInfo == this.info && newData == this.data)
			{
				return this;
			}

			if (newData != this.data)
			{
				newData.Save(this.Location);
			}

			return new CaseManifestState(newInfo, newData);
		}
	}
}
