/*
 * Lists the tags for the entries of a case manifest: the case's identity and state, receiver and
 * end-receiver details with their flags, and the upload, upload-status and download document
 * entries. No member has an explicit value, so each gets its number from its position, counting
 * from zero. Most members also carry an Alririo.ComponentModel.RTag attribute whose text is a
 * readable label, and a few of these texts list two labels separated by a semicolon.
 */
namespace Quanotra.Swissdec.Storage
{
	/// <summary>
	/// Contains all the tags for the case manifests.
	/// </summary>
	[Alririo.ComponentModel.RTag ("2..:http:://quanotra/swissdec/20140308")]
	public enum CaseManifestTag
	{
		/// <summary>
		/// Configuration is first and so has value 0. Inserting or reordering members shifts the
		/// numbers of all later members; for example, ReceiverStep is 4 only because four members
		/// come before it.
		/// </summary>
		Configuration,

		/// <summary>
		/// Like Configuration, Predecessor, Successor, Revision and Version, these members carry no
		/// RTag attribute, only their name.
		/// </summary>
		CaseId,
		CaseState,
		ReceiverId,

		/// <summary>
		/// The attribute text here is State, not the member name ReceiverStep.
		/// </summary>
		[Alririo.ComponentModel.RTag ("1:State")]
		ReceiverStep,
		
		Predecessor,
		Successor,

		[Alririo.ComponentModel.RTag ("1:EivDeclarationCase;EivDeclaration")]
		EivDeclarationCase,

		/// <summary>
		/// Unlike its neighbours, this attribute text has no leading 1: and drops the Case suffix
		/// of the member name.
		/// </summary>
		[Alririo.ComponentModel.RTag ("PivDeclaration")]
		PivDeclarationCase,

		/// <summary>
		/// The two Piv variants put OneWay and TwoWay at the front of the attribute text, while the
		/// member names put them at the end.
		/// </summary>
		[Alririo.ComponentModel.RTag ("1:OneWayPivDeclarationCase")]
		PivDeclarationCaseOneWay,

		[Alririo.ComponentModel.RTag ("1:TwoWayPivDeclarationCase")]
		PivDeclarationCaseTwoWay,

        [Alririo.ComponentModel.RTag("1:PivSynchronizationCase;PivSynchronization")]
        PivSynchronizationCase,

		[Alririo.ComponentModel.RTag ("1:Type;CaseType")]
		CaseType,

		Revision,
		Version,

		/// <summary>
		/// Two labels separated by a semicolon, as with EivDeclarationCase, PivSynchronizationCase
		/// and CaseType.
		/// </summary>
		[Alririo.ComponentModel.RTag ("1:Start time;StartTime")]
		StartTime,

		[Alririo.ComponentModel.RTag ("1:End receiver type")]
		EndReceiverType,

		[Alririo.ComponentModel.RTag ("1:End receiver id")]
		EndReceiverId,

		[Alririo.ComponentModel.RTag ("1:End receiver nb")]
		EndReceiverNb,

		[Alririo.ComponentModel.RTag ("1:End receiver kind")]
		EndReceiverKind,

		/// <summary>
		/// Each Has member stands just before the value it refers to, as EndReceiverHasName before
		/// EndReceiverName and HasSwissdecId before SwissdecId.
		/// </summary>
		[Alririo.ComponentModel.RTag ("1:End receiver has name")]
		EndReceiverHasName,

		[Alririo.ComponentModel.RTag ("1:End receiver name")]
		EndReceiverName,

		[Alririo.ComponentModel.RTag ("1:End receiver has canton")]
		EndReceiverHasCanton,

		[Alririo.ComponentModel.RTag ("1:End receiver canton")]
		EndReceiverCanton,

		[Alririo.ComponentModel.RTag ("1:Has swissdec id")]
		HasSwissdecId,

		[Alririo.ComponentModel.RTag ("1:Swissdec id")]
		SwissdecId,

		[Alririo.ComponentModel.RTag ("1:Is done")]
		IsDone,

		[Alririo.ComponentModel.RTag ("1:End time")]
		EndTime,

		[Alririo.ComponentModel.RTag ("1:Is error")]
		IsError,

		[Alririo.ComponentModel.RTag ("1:Is substituted")]
		IsSubstituted,

		[Alririo.ComponentModel.RTag ("1:Upload request file")]
		UploadRequestFile,

		/// <summary>
		/// From here the upload members come in pairs, an Exists flag followed by the file it
		/// refers to, for the response, the status request and the status response and their SOAP
		/// forms. UploadRequestFile stands alone before them.
		/// </summary>
		[Alririo.ComponentModel.RTag ("1:Upload request soap file exists")]
		UploadRequestSoapFileExists,

		[Alririo.ComponentModel.RTag ("1:Upload request soap file")]
		UploadRequestSoapFile,

		[Alririo.ComponentModel.RTag ("1:Upload response file exists")]
		UploadResponseFileExists,

		[Alririo.ComponentModel.RTag ("1:Upload response file")]
		UploadResponseFile,

		[Alririo.ComponentModel.RTag ("1:Upload response soap file exists")]
		UploadResponseSoapFileExists,

		[Alririo.ComponentModel.RTag ("1:Upload response soap file")]
		UploadResponseSoapFile,

		[Alririo.ComponentModel.RTag ("1:Upload status request file exists")]
		UploadStatusRequestFileExists,

		[Alririo.ComponentModel.RTag ("1:Upload status request file")]
		UploadStatusRequestFile,

		[Alririo.ComponentModel.RTag ("1:Upload status request soap file exists")]
		UploadStatusRequestSoapFileExists,

		[Alririo.ComponentModel.RTag ("1:Upload status request soap file")]
		UploadStatusRequestSoapFile,

		[Alririo.ComponentModel.RTag ("1:Upload status response file exists")]
		UploadStatusResponseFileExists,

		[Alririo.ComponentModel.RTag ("1:Upload status response file")]
		UploadStatusResponseFile,

		[Alririo.ComponentModel.RTag ("1:Upload status response soap file exists")]
		UploadStatusResponseSoapFileExists,

		[Alririo.ComponentModel.RTag ("1:Upload status response soap file")]
		UploadStatusResponseSoapFile,

		/// <summary>
		/// The member name says NbDownloads, but the attribute text calls it the number of download
		/// attempts.
		/// </summary>
		[Alririo.ComponentModel.RTag ("1:Nb download attempts")]
		NbDownloads,

		[Alririo.ComponentModel.RTag ("1:Download request file")]
		DownloadRequestFile,

		[Alririo.ComponentModel.RTag ("1:Download request soap file")]
		DownloadRequestSoapFile,

		[Alririo.ComponentModel.RTag ("1:Download response file")]
		DownloadResponseFile,

		[Alririo.ComponentModel.RTag ("1:Download response soap file")]
		DownloadResponseSoapFile,

		/// <summary>
		/// EivFile is the last member, so a member added after it leaves every existing value
		/// unchanged.
		/// </summary>
		[Alririo.ComponentModel.RTag ("1:Eiv file")]
		EivFile,
	}
}
