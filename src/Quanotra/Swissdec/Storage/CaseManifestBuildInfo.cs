/*
 * Bundles the inputs for building a case manifest: scheme, document name infos, send request, and
 * a default case Guid and settings. The parameterless constructor leaves everything null, and only
 * DefaultCaseGuid and ManifestScheme can be set later.
 */
using System;
using System.Collections.Generic;

using SdData = Quanotra.Swissdec.Data;

namespace Quanotra.Swissdec.Storage
{
	public class CaseManifestBuildInfo
	{
		public CaseManifestBuildInfo()
		{
		}

		public CaseManifestBuildInfo(ICaseManifestScheme manifestScheme, IEnumerable<DocumentNameInfo> documentNameInfos, Swissdec.Data.SendRequest sendRequest, Guid? defaultCaseGuid, CaseSettings defaultSettings)
		{
			this.ManifestScheme = manifestScheme;
			this.DocumentNameInfos = documentNameInfos;
			this.SendRequest = sendRequest;
			this.DefaultCaseGuid = defaultCaseGuid;
			this.DefaultSettings = defaultSettings;
		}

		public IEnumerable<DocumentNameInfo> DocumentNameInfos { get; }
		public Swissdec.Data.SendRequest SendRequest { get; }
		public CaseSettings DefaultSettings { get; }

		public Guid? DefaultCaseGuid { get; set; }
		public ICaseManifestScheme ManifestScheme { get; set; }

		/// <summary>
		/// These shortcuts read DefaultSettings and yield null when it is null.
		/// </summary>
		public Configuration? DefaultConfiguration => this.DefaultSettings?.Configuration;
		public PollingStrategyKind? DefaultPollingStrategyKind => this.DefaultSettings?.PollingStrategyKind;
		public PollingRateKind? DefaultPollingRateKind => this.DefaultSettings?.PollingRateKind;
	}
}
