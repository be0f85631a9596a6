using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Alririo.ComponentModel;
using Alririo.Diagnostics;
using Alririo.IO;
using Alririo.Linq;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Storage;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Quanotra.Swissdec.Storage
{
	/// <summary>
	/// This static class contains parsing methods for the different versions of the manifest store.
	/// </summary>
	static class CaseManifestData
	{
		/// <summary>
		/// Guesses the configuration of a case. It may be already stored, if the manifest file
		/// exist (we are in revision 2 or higher), it may be based on data found on the files
		/// currently in the case location, it may be default configuration given externally in
		/// the build info, or as last resort it may be the Configuration.Debug.
		/// </summary>
		/// <returns>The settings.</returns>
		/// <param name="caseLocation">Case location.</param>
		/// <param name="buildInfo">Build info.</param>
		public static CaseSettings GuessSettings(IStoreNodeLocation caseLocation, CaseManifestBuildInfo buildInfo)
		{
			// Only the configuration is inferred. Version, polling strategy and rate always come
			// from the build info defaults.
			Configuration configuration = CaseManifestData.GuessConfiguration(caseLocation, buildInfo);
			PollingStrategyKind? pollingStrategyKind = buildInfo.DefaultPollingStrategyKind;
			PollingRateKind? pollingRateKind = buildInfo.DefaultPollingRateKind;
			return new CaseSettings(configuration, buildInfo.DefaultSettings?.Version, pollingStrategyKind, pollingRateKind);
		}

		/// <summary>
		/// Guesses the configuration of a case. The configuration is determined first by reading
		/// the documents collected in the build info. If the user agent information is swissdec
		/// this is litteral ELM (Release), if it is itServe this is ELM+ (Debug), in all other
		/// situations it is the default configuration being in build info. If such a configuration
		/// is not available we fall back to Debug.
		/// </summary>
		/// <returns>The configuration.</returns>
		/// <param name="caseLocation">Case location.</param>
		/// <param name="buildInfo">Build info.</param>
		public static Configuration GuessConfiguration(IStoreNodeLocation caseLocation, CaseManifestBuildInfo buildInfo)
		{
			var documentNameInfos = buildInfo.DocumentNameInfos;

			if (documentNameInfos != null)
			{
				// Any Send request document marks the case as Debug. This check runs before the
				// response is read, so it takes precedence over the user agent.
				if (documentNameInfos.Any(info => info.RequestKind == RequestKind.Send))
				{
					return Configuration.Debug;
				}

				// SingleOrDefault throws if more than one GetResult XML response is listed. That
				// exception is not caught here and reaches the caller.
				var responseInfo = documentNameInfos
					.Where(info => info.RequestKind == RequestKind.GetResult && info.MessageKind == MessageKind.Response && info.DocumentKind == DocumentKind.Xml)
					.SingleOrDefault ();

				if (responseInfo != null)
				{
					try
					{
						var responseLocation = caseLocation.GetSubleaf (responseInfo.DocumentName);
						var responseFile = ElmXmlTypeConverter.Instance.Deserialize<ServiceResponse> (responseLocation.FullName);

						var userAgent = responseFile.ResponseContext.UserAgent;

						// Producer and certificate must both match exactly. Any other user agent
						// falls through to the build info default.
						if (userAgent.Producer == "swissdec" && userAgent.Certificate == "swissdec")
						{
							return Configuration.Release;
						}
						if (userAgent.Producer == "itServe AG" && userAgent.Certificate == "itServe AG")
						{
							return Configuration.Debug;
						}
					}
					catch (MessageTamperedException)
					{
						// A tampered response cannot be trusted for its user agent, so it is
						// treated as ELM+ (Debug). Other deserialization errors are not caught here.
						return Configuration.Debug;
					}
				}
			}

			// A null default in the build info falls back to Debug.
			return buildInfo.DefaultConfiguration ?? Configuration.Debug;
		}

		/// <summary>
		/// Gets the receiver identifiers and their steps. We need to process most of the information
		/// in all the case files to get the whole story. A more complicated business is that the
		/// one receiver mentioned in the manifest may merge with the other receivers mentioned in
		/// the related response files. The order of appearence has significance for the manifest
		/// case file, but in fact does not matter for the receiver identifiers and estimated
		/// receiver steps.
		/// </summary>
		/// <returns>The receiver identifiers and steps.</returns>
		/// <param name="configuration">Configuration.</param>
		/// <param name="caseLocation">Case location.</param>
		/// <param name="documentNameInfos">Document name infos.</param>
		/// <param name="sendRequest">Send request.</param>
		public static IReadOnlyDictionary<ReceiverId, ReceiverStepKind> GetReceiversSteps(Configuration configuration,
			IStoreNodeLocation caseLocation, IEnumerable<DocumentNameInfo> documentNameInfos, SendRequest sendRequest)
		{
			IEnumerable<ReceiverId> receiverIds = null;
			IEnumerable<IReceiverInstance> instances = null;
			IDictionary<ReceiverId, ICompletionLoginInfo> loginInfos = null;

			if (documentNameInfos.Any())
			{
				// Ordering by request kind and then message kind puts requests ahead of their
				// responses. Response handling depends on state set by the initial request: the
				// reference ids, and for GetResult the login infos. Changing this order leaves
				// that state unset.
				var distinctInfos = documentNameInfos
					.Where(nameInfo => nameInfo.DocumentMayContainRelevantInfo())
					.OrderBy(nameInfo => nameInfo.RequestKind)
					.ThenBy(nameInfo => nameInfo.MessageKind)
					.ToList();

				// SelectMany is lazy. The ref locals are only updated while ToImmutableDictionary
				// enumerates, one document at a time, in the order above.
				var receiversSteps = distinctInfos.SelectMany(
					nameInfo => nameInfo.ToReceiverSteps(
						configuration,
						caseLocation,
						documentNameInfos,
						ref sendRequest,
						ref instances,
						ref receiverIds,
						ref loginInfos
					)
				);

				// The same receiver can yield several steps, one per document. A later step for
				// a receiver replaces the earlier one.
				return receiversSteps.ToImmutableDictionary();
			}
			else if (sendRequest != null)
			{
				// With no documents, the steps are derived from the send request alone. No login
				// info is available.
				var receiversSteps = sendRequest.ReceiverReferences
					.Select (r => r.ReferenceId)
					.Select (referenceId => sendRequest.GetReceiverStep (configuration, referenceId, null));
				
				return receiversSteps.ToImmutableDictionary ();
			}

			// Neither documents nor a send request: the case cannot be reconstructed.
			throw new MessageTamperedException ("Declaration request is missing");
		}

		private static IEnumerable<ReceiverStep> ToReceiverSteps(this DocumentNameInfo nameInfo, Configuration configuration,
			IStoreNodeLocation caseLocation, IEnumerable<DocumentNameInfo> documentNameInfos, ref SendRequest sendRequest,
			ref IEnumerable<IReceiverInstance> instances, ref IEnumerable<ReceiverId> referenceIds, ref IDictionary<ReceiverId, ICompletionLoginInfo> loginInfos)
		{
			var location = caseLocation.GetSubleaf(nameInfo.DocumentName);

			if (nameInfo.MessageKind == MessageKind.Request)
			{
				// Only the initial request is read. Other request documents add nothing, except as
				// the associated request looked up for a GetResult response.
				if (nameInfo.RequestKind.IsInitial())
				{
					try
					{
						// Here we need to act responsibly and deal with message tampering properly,
						// this is where the file has a substantial modification.

						sendRequest = sendRequest ??
							ElmXmlTypeConverter.Instance.Deserialize<SendRequest>(location.FullName);

						// Stored through the ref parameter, so later response documents in the
						// same pass can enumerate these receivers.
						referenceIds = sendRequest.ReceiverReferences
							.Select(r => r.ReferenceId)
							.ToArray();

						// Lambdas cannot capture ref parameters, so a local copy is taken for the
						// Select below.
						var _sendRequest = sendRequest;

						return referenceIds
							.Select (referenceId => _sendRequest.GetReceiverStep (configuration, referenceId, null))
							.ToList ();
					}
					catch (MessageTamperedException)
					{
						// A tampered initial request yields no steps. referenceIds then stays
						// unset, so later responses in this pass are skipped as well.
						return Enumerable.Empty<ReceiverStep>();
					}
				}
			}
			else if (referenceIds != null)
			{
				// Implicit else kind of response...

				var response = ElmXmlTypeConverter.Instance.Deserialize<ServiceResponse>(location.FullName);
				

				if (response is GetStatusResponse)
				{
					var statusResponse = response as GetStatusResponse;

					// Records one login info per receiver. The GetResult branch later looks these
					// up by reference id, so a status response must have been processed first.
					loginInfos = referenceIds.ToDictionary(
						id => id,
						id => statusResponse.GetReceiverCompletionLoginInfo(id));

					// Local copy for the lambda, since the ref parameter cannot be captured.
					var _loginInfos = loginInfos;

					return referenceIds
						.Select (id => statusResponse.GetReceiverStep (configuration, id, _loginInfos[id]))
						.ToList ();
				}
				else if (response is GetResultResponse)
				{
					// Built from the send request once and reused through the ref parameter for
					// every later GetResult response.
					instances = instances ?? sendRequest.ToArraySlim();

					// Deferred so the associated request is only located and parsed when it is
					// needed to pick the receiver instance. Null means no associated request
					// document exists.
					Func<ServiceRequest> getAssociatedGetResultRequest = () =>
					{
						// The Get{Status|Error}Result messages respond to equally named (but technically 'GetGetResult') request messages.

						var associatedGetResultNameInfo = documentNameInfos
							.Where (info => info.IsAssociatedRequest (nameInfo))
							.SingleOrDefault();

						if (associatedGetResultNameInfo == null)
						{
							return null;
						}

						var getResultLocation = caseLocation.GetSubleaf (associatedGetResultNameInfo.DocumentName);
						var getResultRequest = ElmXmlTypeConverter.Instance.Deserialize<GetResultRequest>(getResultLocation.FullName);

						return getResultRequest;
					};

					var fi = response as GetResultResponse;
					var referenceId = fi.GetSpecificReceiverInstance (instances, getAssociatedGetResultRequest).ReferenceId;
					// The indexer requires an entry for this receiver. A missing key throws, and a
					// null loginInfos fails the same way.
					var loginInfo = loginInfos[referenceId];

					// A GetResult response concerns exactly one receiver instance, so it yields a
					// single step.
					return EnumerableEx.Return (fi.GetReceiverStep(configuration, referenceId, loginInfo));
				}
			}

			return Enumerable.Empty<ReceiverStep>();
		}

		
		/// <summary>
		/// Case manifest data from revision 1 (until and including Version 6.0.26.1826).
		/// </summary>
		public class Rev1 : ICaseManifestData
		{
			/// <summary>
			/// Migrates a revision 1 text manifest to revision 2. Both paths switch the build info
			/// scheme to Rev2, so later calls go straight to Rev2.
			/// </summary>
			public static ICaseManifestData Create(IStoreNodeLocation caseLocation, CaseManifestBuildInfo buildInfo)
			{
				var manifestLocation = caseLocation.GetSubleaf (buildInfo.ManifestScheme.ManifestName);
				var existingElements = manifestLocation.Exists ?
					CaseManifestData.Rev1.LoadElements (manifestLocation).ToListSlim () : null;

				if (existingElements == null || existingElements.Count == 0)
				{
					// There is no data file in revision 1, thus we bump the build
					// info revision and simply create & save the a revision 2 file.
					// This will cause all further calls of this method to skip this
					// branch, since the manifest will now be an Rev2 manifest file.

					buildInfo.ManifestScheme = CaseManifestScheme.Rev2.Instance;

					var manifestData = CaseManifestData.Rev2.CreateAndSave (
						caseLocation.GetSubleaf (buildInfo.ManifestScheme.ManifestName),
						buildInfo);
					return manifestData;
				}
				else
				{
					// The Rev1 instance only serves as a source for the Rev2 copy. Its mutators
					// all throw.
					var rev2Instance = new CaseManifestData.Rev2(new CaseManifestData.Rev1(caseLocation, existingElements, buildInfo));

					// The old file is Rev1, the new file is Rev2, we neede to bump the buildInfo.Revision ...

					buildInfo.ManifestScheme = CaseManifestScheme.Rev2.Instance;

					var newManifestLocation = caseLocation.GetSubleaf(buildInfo.ManifestScheme.ManifestName);

					// Saved before the old file is deleted. If the save throws, the Rev1 file is
					// kept and the migration is retried on the next call.
					rev2Instance.Save (newManifestLocation);

					// And finally delete the original (old) file.

					manifestLocation.Delete ();

					return rev2Instance;
				}
			}
			
			private Rev1(IStoreNodeLocation caseLocation, List<CaseManifestData.Rev1.Element> existingElements, CaseManifestBuildInfo buildInfo)
			{
				try
				{
					// Any failure below is stored as the fault rather than thrown, so a broken old
					// case still migrates. Cancellation is the only exception that passes through.
					Settings = CaseManifestData.GuessSettings(caseLocation, buildInfo);
					this.CaseGuid = buildInfo.DefaultCaseGuid ?? Guid.NewGuid();

					var p = CaseManifestData.Rev1.Parse(caseLocation, existingElements);
					
					this.CaseState = p.CaseState;
					this.CreationDate = p.StartTime;
					// Revision 1 tracks a single receiver, so only one receiver manifest is
					// carried over.
					this.receiverManifest = new ReceiverManifestData(p.ReferenceId, p.ReceiverStep);

					// Parse reports its own failures here instead of throwing, and the fallback
					// values are still used.
					if (p.Exception != null)
					{
						this.Fault = new ExceptionMemo (p.Exception, detailed: true);
					}
				}
				catch (Exception e) when(!(e is OperationCanceledException))
				{
					this.Fault = new ExceptionMemo (e, detailed: true);
				}

				TraceMT.WriteLine ("#### CaseManifestData.Rev1 => Case '{0}' configuration: '{1}'", caseLocation.FullName, this.Settings);
			}

			private struct ParsingInfo
			{
				public ParsingInfo(ElmVersion version, ReceiverId referenceId, ReceiverId instanceId, ReceiverStepKind? manifestReceiverStep, CaseStateKind? manifestCaseState, DateTimeOffset? manifestStartTime, Exception exception)
				{
					this.Version = version;
					this.ReferenceId = referenceId;
					this.InstanceId = instanceId;
					// A missing step is passed as the zero value of ReceiverStepKind before the
					// correction is applied.
					this.ReceiverStep = CaseManifestData.Rev1.ParsingInfo.FixReceiverStep (version, referenceId, manifestReceiverStep ?? 0);
					// An explicit IsDone/IsError state wins. Otherwise the case state is derived
					// from the corrected receiver step.
					this.CaseState = manifestCaseState ?? this.ReceiverStep.CoerceCaseState(CaseStateKind.Undefined);
					// A missing start time becomes the migration time.
					this.StartTime = manifestStartTime ?? DateTimeOffset.Now;
					this.Exception = exception;
				}

				public readonly ElmVersion Version;
				public readonly ReceiverId ReferenceId;
				public readonly ReceiverId InstanceId;
				public readonly ReceiverStepKind ReceiverStep;
				public readonly CaseStateKind CaseState;
				public readonly DateTimeOffset StartTime;
				public readonly Exception Exception;

				
				/// <summary>
				/// Sometime the receiver step was derived based on data in an older manifest
				/// file and in this case the receiver step may not be correct, which is why
				/// we have this correction logic here.
				/// </summary>
				/// <returns>The receiver step.</returns>
				/// <param name="receiverId">Receiver identifier.</param>
				/// <param name="receiverStep">Receiver step.</param>
				private static ReceiverStepKind FixReceiverStep(ElmVersion version, ReceiverId receiverId, ReceiverStepKind receiverStep)
				{
					/*
						This method is also executed when loading `Rev2` manifest files. Here
						the values for `ElmVersion`+ will never change, since `ElmVersion`+ stores
						the data distributed in a message rather thatn determine the distribution
						via the receiver step.

						This (refactored from a refactored `ReceiverStepKind.AssociateWithReceiverId`
						code while introducing `Swissdec.Storage.New` subsystem) has been fixed so
						the same old algorithm gets applied that did exist pre `Swissdec.Storage.New`.
					*/

					// The correction applied only to the receiver domains of the older standard
					// (DokuGs and EntDec family, before version Ver4WpDtd11). None of these
					// domains exists among the Swissdec domains (SdTag), so every receiver here
					// keeps its stored step.

					return receiverStep;
				}

				/// <summary>
				/// Replaces the value only when the predicate holds. For example, with the
				/// threshold ValidatingData, a step beyond it becomes Completed, while
				/// ValidatingData itself stays.
				/// </summary>
				private static ReceiverStepKind Fix(Func<ReceiverStepKind, bool> predicate, ReceiverStepKind currentValue, ReceiverStepKind replaceValue)
				{
					if (predicate (currentValue) && currentValue != replaceValue)
					{
						return replaceValue;
					}

					return currentValue;
				}
			}

			private class Element
			{
				public Element(CaseManifestTag key, string value)
				{
					this.Key = key;
					this.Value = value;
				}

				/// <summary>
				/// Elements from LoadElements are never null-valued, because regex groups always
				/// yield a string.
				/// </summary>
				public bool IsNull => this.Value == null;

				public CaseManifestTag Key;
				public string Value;

				public CaseManifestData.Rev1.Element With (string value)
				{
					// A null argument keeps the current value. An unchanged value returns this
					// same instance, without allocating.
					var newValue = value ?? this.Value;

					if (newValue == this.Value)
					{
						return this;
					}
					else
					{
						return new CaseManifestData.Rev1.Element (this.Key, newValue);
					}
				}

				public override string ToString()
				{
					return string.Format ("{0}: {1}", this.Key, this.Value);
				}
			}
	
			
			public Guid CaseGuid
			{
				get;
				private set;
			}

			/// <summary>
			/// Revision 1 never stored a predecessor, so this is always NotInitialized.
			/// </summary>
			public Guid? PredecessorCaseGuid
			{
				get
				{
					return global::Quanotra.Swissdec.Storage.CaseGuid.NotInitialized;
				}
			}

			public DateTimeOffset CreationDate
			{
				get;
				private set;
			}

			public CaseSettings Settings
			{
				get;
				private set;
			}

			public Configuration Configuration
			{
				get
				{
					return this.Settings.Configuration;
				}
			}

			public PollingStrategyKind? PollingStrategy
			{
				get
				{
					return this.Settings.PollingStrategyKind;
				}
			}

			public PollingRateKind? PollingRate
			{
				get
				{
					return this.Settings.PollingRateKind;
				}
			}

			public CaseStateKind CaseState
			{
				get;
				private set;
			}

			public IEnumerable<IReceiverManifestData> ReceiverManifests
			{
				get
				{
					// Empty rather than containing null when no receiver manifest was set, for
					// example after a failure in the constructor.
					return EnumerableEx.Return (this.receiverManifest).NonNull ();
				}
			}

			public ExceptionMemo Fault
			{
				get;
				private set;
			}

			/// <summary>
			/// Rev1 is read-only. Every member below throws, so it can only be copied into Rev2.
			/// </summary>
			public int Revision => throw new NotSupportedException ();

			public IReceiverManifestData GetReceiverManifest(ReceiverId receiverId)
			{
				throw new NotSupportedException ();
			}

			public ICaseManifestData SetPredecessorCaseGuid(Guid predecessorCaseGuid)
			{
				throw new NotSupportedException ();
			}

			public ICaseManifestData SetCaseStateKind(CaseStateKind caseStateKind)
			{
				throw new NotSupportedException ();
			}

			public ICaseManifestData SetReceiverManifest(IReceiverManifestData receiverManifest)
			{
				throw new NotSupportedException ();
			}

			public ICaseManifestData SetReceiverManifests(IEnumerable<IReceiverManifestData> receiverManifests)
			{
				throw new NotSupportedException ();
			}

			public ICaseManifestData SetFault(Exception e)
			{
				throw new NotSupportedException ();
			}

			public void Save(IStoreLeafLocation manifestLocation)
			{
				throw new NotSupportedException ();
			}

			public ICaseManifestData Reset()
			{
				throw new NotSupportedException ();
			}

			public override string ToString()
			{
				return string.Format ("{0}.{1}", this.CaseGuid, this.Settings);
			}

			/// <summary>
			/// Lines are matched lazily. A malformed line throws FormatException only when the
			/// sequence is enumerated, in Create.
			/// </summary>
			private static IEnumerable<CaseManifestData.Rev1.Element> LoadElements(IStoreLeafLocation manifestLocation)
			{
				// Read the older manifest file to get the essential data. There is a design flaw here,
				// we have two file names, we need the sendRequest file name to find initial version of
				// all the gathered data. For the get[..]Result.case all we need is that originally sent
				// data, and the ServiceResponse xml (if any). L'etat c'est moi...

				return File.ReadAllLines (manifestLocation.FullName)
					.Select (line =>
					{
						// The key runs up to the first colon and the value is the rest, so "Key:
						// a:b" gives the key "Key" and the value "a:b" after trimming.
						var match = Regex.Match (line, "(?<key>[^:]+):(?<value>.*)");

						if (!match.Success)
						{
							throw new FormatException ("Case file bad format");
						}

						var key   = match.Groups ["key"  ].Value;
						var value = match.Groups ["value"].Value;

						try
						{
							var tag = RTag.Tag<CaseManifestTag> (TagName.Get (key));
							return new CaseManifestData.Rev1.Element (tag.Value, value.Trim ());
						}
						catch (RTagException)
						{
							return null;
						}
					})
					.NonNull ();
			}

			private static CaseManifestData.Rev1.ParsingInfo Parse(IStoreNodeLocation caseLocation, List<CaseManifestData.Rev1.Element> existingElements)
			{
				ElmVersion? manifestVersion = null;
				DateTimeOffset? manifestStartTime = null;
				ReceiverStepKind? manifestReceiverStep = null;
				DomainId manifestDomainId = null;
				string manifestReferenceName = null;
				string manifestInstanceName = null;
				CaseStateKind? manifestCaseState = null;
				string manifestSendRequestFileName = null;

				existingElements.ForEach (element =>
						{
							switch (element.Key)
							{
								case CaseManifestTag.Version:
									manifestVersion = (ElmVersion) RTag.Tag<ElmVersion> (TagName.Get (element.Value));
									break;
								case CaseManifestTag.StartTime:
									manifestStartTime = DateTimeOffset.Parse (element.Value);
									break;
								case CaseManifestTag.ReceiverStep:
									manifestReceiverStep = (ReceiverStepKind) RTag.Tag<ReceiverStepKind> (TagName.Get (element.Value));
									break;
								case CaseManifestTag.EndReceiverType:
									manifestDomainId = DomainId.TryParse (element.Value);
									break;
								case CaseManifestTag.EndReceiverKind:
									manifestDomainId = DomainId.TryParse (element.Value);
									break;
								case CaseManifestTag.EndReceiverId:
									manifestReferenceName = element.Value;
									break;
								case CaseManifestTag.EndReceiverName:
									manifestInstanceName = element.Value;
									break;
								case CaseManifestTag.EndReceiverCanton:
									manifestInstanceName = element.Value;
									break;
								case CaseManifestTag.UploadRequestFile:
									manifestSendRequestFileName = element.Value;
									break;
								case CaseManifestTag.IsDone:
									// Parse errors in these values throw here, outside the try
									// below. They are caught by the constructor.
									if (bool.Parse (element.Value))
									{
										manifestCaseState = CaseStateKind.Completed;
									}
									break;
								case CaseManifestTag.IsError:
									if (bool.Parse (element.Value))
									{
										manifestCaseState = CaseStateKind.Error;
									}
									break;
							}
						});

				try
				{
					// Without the send request file the receiver cannot be identified. The catch
					// below falls back to the manifest values.
					if (string.IsNullOrEmpty(manifestSendRequestFileName))
					{
						throw new MessageTamperedException("Salary declaration not found");
					}

					var salaryDeclarationLocation = caseLocation.GetSubleaf (manifestSendRequestFileName);

					var sendRequest = ElmXmlTypeConverter.Instance.Deserialize<SendRequest>(salaryDeclarationLocation.FullName);
					
					// Exactly one distributor-processed receiver instance is required. None or
					// several throws and falls back to the manifest values.
					var instance = sendRequest
						.GetReceiverInstances (r => r.ProcessByDistributor).Single ();

					// There may be a mismatch in ordering of attributes in mixed versions of the mings
					// file format, this is why we determine the `ReferenceId` and `InstanceId` based
					// on the original salary declaration and not based on the manifest file parsing.
					var referenceId = instance.ReferenceId;
					var instanceId = instance.InstanceId;

					return new CaseManifestData.Rev1.ParsingInfo(sendRequest.Version, referenceId, instanceId, manifestReceiverStep, manifestCaseState, manifestStartTime, null);
				}
				catch (Exception e) when (!(e is OperationCanceledException))
				{
					// Fallback when the send request is missing or unreadable. A missing version
					// becomes 0, and a missing domain becomes Unknown. The exception travels in
					// the parsing info.
					var version = manifestVersion ?? 0;
					var referenceId = new ReceiverId (manifestDomainId ?? DomainId.Unknown, manifestReferenceName);
					var instanceId = new ReceiverId (manifestDomainId ?? DomainId.Unknown, manifestInstanceName);

					return new CaseManifestData.Rev1.ParsingInfo(version, referenceId, instanceId, manifestReceiverStep, manifestCaseState, manifestStartTime, e);
				}
			}

			private readonly ReceiverManifestData receiverManifest;
		}


		/// <summary>
		/// Case manifest data from revision 2 (starting with Version 6.0.26.1827).
		/// </summary>
		[JsonObject(memberSerialization: MemberSerialization.OptIn)]
		public class Rev2 : ICaseManifestData
		{
			public static ICaseManifestData Create(IStoreNodeLocation caseLocation, CaseManifestBuildInfo buildInfo)
			{
				var manifestLocation = caseLocation.GetSubleaf (buildInfo.ManifestScheme.ManifestName);

				// A missing or empty file is treated as no manifest and rebuilt from the case
				// documents.
				var json = manifestLocation.Exists ?
					ConcurrentFile.ReadAllText (manifestLocation.FullName) : string.Empty;

				if (string.IsNullOrEmpty(json))
				{
					return CaseManifestData.Rev2.CreateAndSave (manifestLocation, buildInfo);
				}
				else
				{
					try
					{
						// Unreadable JSON is not reported. The manifest is rebuilt and overwrites
						// the file.
						return JsonConvert.DeserializeObject<CaseManifestData.Rev2>(json);
					}
					catch (Exception)
					{
						return CaseManifestData.Rev2.CreateAndSave (manifestLocation, buildInfo);
					}
				}
			}

			public Rev2(ICaseManifestData source)
				: this (
					source.CaseGuid, source.CreationDate, source.Settings, source.CaseState, source.ReceiverManifests, source.Fault)
			{
			}

			[JsonConstructor]
			private Rev2()
			{
				// Keeps the dictionary non-null when the JSON has no Receivers property, because
				// it is omitted when empty.
				this.receiverManifests = ImmutableDictionary<ReceiverId, IReceiverManifestData>.Empty;
			}

			private Rev2(Guid caseGuid, DateTimeOffset creationDate, CaseSettings settings, Exception e)
				: this (
					caseGuid, creationDate, settings, CaseStateKind.Undefined, ImmutableDictionary<ReceiverId, IReceiverManifestData>.Empty, new ExceptionMemo(e, detailed: true))
			{
			}

			private Rev2(Guid caseGuid, DateTimeOffset creationDate, CaseSettings settings, CaseStateKind caseStateKind,
				IEnumerable<IReceiverManifestData> receiverManifests)
				: this (
					caseGuid, creationDate, settings, caseStateKind, receiverManifests, null)
			{
			}
			
			private Rev2(Guid caseGuid, DateTimeOffset creationDate, CaseSettings settings, CaseStateKind caseStateKind,
				IEnumerable<IReceiverManifestData> receiverManifests, ExceptionMemo fault)
				: this (
					caseGuid, creationDate, settings, caseStateKind, ImmutableDictionary.CreateRange (receiverManifests.ToKeyValuePair (x => x.Id)), fault)
			{
			}

			private Rev2(Guid caseGuid, DateTimeOffset creationDate, CaseSettings settings, CaseStateKind caseStateKind,
				ImmutableDictionary<ReceiverId, IReceiverManifestData> receiverManifests, ExceptionMemo fault)
			{
				this.CaseGuid = caseGuid;
				this.CreationDate = creationDate;
				// Settings are split into separate properties so each one serializes as its own
				// enum string. Settings rebuilds them on every read.
				this.Configuration = settings.Configuration;
				this.Version = settings.Version;
				this.PollingStrategy = settings.PollingStrategyKind;
				this.PollingRate = settings.PollingRateKind;
				this.CaseState = caseStateKind;
				this.Fault = fault;
				this.receiverManifests = receiverManifests;
			}

			public int Revision => 2;

			[JsonProperty]
			public Guid CaseGuid
			{
				get;
				private set;
			}

			[JsonProperty]
			public DateTimeOffset CreationDate
			{
				get;
				private set;
			}

			[JsonProperty]
			[JsonConverter (typeof (StringEnumConverter))]
			public Configuration Configuration
			{
				get;
				private set;
			}
			
			/// <summary>
			/// The consumer version of the settings; manifests written before it was kept have
			/// none, and the settings then take the configuration's default version.
			/// </summary>
			[JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
			public decimal? Version
			{
				get;
				private set;
			}

			[JsonProperty]
			[JsonConverter (typeof (StringEnumConverter))]
			public PollingStrategyKind? PollingStrategy
			{
				get;
				private set;
			}
			
			[JsonProperty]
			[JsonConverter (typeof (StringEnumConverter))]
			public PollingRateKind? PollingRate
			{
				get;
				private set;
			}
			
			[JsonProperty]
			[JsonConverter (typeof (StringEnumConverter))]
			public CaseStateKind CaseState
			{
				get;
				private set;
			}
			
			[JsonProperty (DefaultValueHandling = DefaultValueHandling.Ignore)]
			public ExceptionMemo Fault
			{
				get;
				private set;
			}
			
			[JsonProperty (DefaultValueHandling = DefaultValueHandling.Ignore)]
			private ReceiverManifestData[] Receivers
			{
				get
				{
					// Null when empty, so the property is left out of the JSON. Every manifest
					// must be a ReceiverManifestData, otherwise Cast throws during serialization.
					return this.receiverManifests.IsEmpty ? null : this.receiverManifests.Values.Cast<ReceiverManifestData>().ToArray();
				}
				set
				{
					this.receiverManifests = ImmutableDictionary.CreateRange (value.ToKeyValuePair (x => x.Id, x => x as IReceiverManifestData));
				}
			}

			public IEnumerable<IReceiverManifestData> ReceiverManifests
			{
				get
				{
					return this.receiverManifests.Values;
				}
			}
			
			public CaseSettings Settings
			{
				get
				{
					return new CaseSettings (this.Configuration, this.Version, this.PollingStrategy, this.PollingRate);
				}
			}

			public IReceiverManifestData GetReceiverManifest(ReceiverId receiverId)
			{
				IReceiverManifestData receiverManifest;
				if (!this.receiverManifests.TryGetValue (receiverId, out receiverManifest))
				{
					return null;
				}
				
				return receiverManifest;
			}

			public ICaseManifestData SetCaseStateKind(CaseStateKind caseStateKind)
			{
				// A frozen case state ignores further changes.
				if (this.CaseState.IsFreezed ())
				{
					return this;
				}

				return this.With (caseStateKind: caseStateKind);
			}

			public ICaseManifestData SetReceiverManifest(IReceiverManifestData receiverManifest)
			{
				var manifests = this.receiverManifests.SetItem (receiverManifest.Id, receiverManifest);

				// SetItem returns the same dictionary when the value is already present, so the
				// current instance is kept.
				if (manifests == this.receiverManifests)
				{
					return this;
				}
				else
				{
					return new CaseManifestData.Rev2 (this.CaseGuid, this.CreationDate, this.Settings, this.CaseState, manifests, this.Fault);
				}
			}

			public ICaseManifestData SetReceiverManifests(IEnumerable<IReceiverManifestData> receiverManifests)
			{
				var manifests = this.receiverManifests.SetItems (receiverManifests.ToKeyValuePair (data => data.Id));

				if (manifests == this.receiverManifests)
				{
					return this;
				}
				else
				{
					return new CaseManifestData.Rev2 (this.CaseGuid, this.CreationDate, this.Settings, this.CaseState, manifests, this.Fault);
				}
			}

			public ICaseManifestData SetFault(Exception e)
			{
				// Only the first fault is kept. Later ones are ignored.
				if (this.Fault != null)
				{
					return this;
				}

				return new CaseManifestData.Rev2 (this.CaseGuid, this.CreationDate, this.Settings, this.CaseState, this.receiverManifests, new ExceptionMemo (e, detailed: true));
			}

			public ICaseManifestData Reset()
			{
				// Sets the case back to Active and resets each receiver manifest, keeping guid,
				// settings and fault.
				return this.With (caseStateKind: CaseStateKind.Active).SetReceiverManifests (this.ReceiverManifests.Select (rm => rm.Reset ()));
			}
			
			public void Save(IStoreLeafLocation manifestLocation)
			{
				// Makes sure the location exists before the file is written.
				manifestLocation.EnsureExists ();

				var json = JsonConvert.SerializeObject (this, Formatting.Indented);

				ConcurrentFile.WriteAllText (manifestLocation.FullName, json);
			}

			public override string ToString()
			{
				return string.Format ("{0}.{1}", this.CaseGuid, this.Settings);
			}

			internal static ICaseManifestData CreateAndSave(IStoreLeafLocation manifestLocation, CaseManifestBuildInfo buildInfo)
			{
				var caseGuid = buildInfo.DefaultCaseGuid ?? Guid.NewGuid();

				var creationDate = DateTimeOffset.Now;

				try
				{
					// The manifest leaf sits directly in the case folder.
					var caseLocation = manifestLocation.Parent;
					var settings = CaseManifestData.GuessSettings(caseLocation, buildInfo);
					var receiversSteps = CaseManifestData.GetReceiversSteps(settings.Configuration, caseLocation, buildInfo.DocumentNameInfos, buildInfo.SendRequest);

					var manifests = receiversSteps.Select (kv => new ReceiverManifestData (kv.Key, kv.Value)).ToArray ();

					// Any receiver manifest with an error makes the coerced case state faulted.
					var caseState = receiversSteps.Values.CoerceCaseState (
						CaseStateKind.Undefined, hasCustomError: manifests.Any (rm => rm.Error != null));

					var manifestData = new CaseManifestData.Rev2 (caseGuid, creationDate, settings, caseState, manifests);
					manifestData.Save(manifestLocation);
					
					return manifestData;
				}
				catch (Exception e) when(!(e is OperationCanceledException))
				{
					// Inference failed: a manifest is still written, with fallback settings, state
					// Undefined, no receivers and the exception as the fault, so the case stays
					// loadable.
					var settings  = buildInfo.DefaultSettings ?? CaseSettings.Elm4Debug;
					var exception = new CaseManifestData.Rev2(caseGuid, creationDate, settings, e);
					exception.Save(manifestLocation);
					return exception;
				}
			}
			
			/// <summary>
			/// Mutates current instance incl. declaration request update and returns mutated instance.
			/// </summary>
			/// <param name="caseStateKind"></param>
			/// <returns></returns>
			private ICaseManifestData With(CaseStateKind? caseStateKind = null)
			{
				// A null argument keeps the current state. An unchanged state returns this same
				// instance instead of a copy.
				var state = caseStateKind ?? this.CaseState;

				if (state == this.CaseState)
				{
					return this;
				}
				else
				{
					return new CaseManifestData.Rev2 (this.CaseGuid, this.CreationDate, this.Settings, state, this.receiverManifests, this.Fault);
				}
			}

			private ImmutableDictionary<ReceiverId, IReceiverManifestData> receiverManifests;
		}
	}
}
