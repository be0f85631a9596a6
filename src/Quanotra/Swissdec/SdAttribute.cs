/*
 * Declares the XML attribute names and the drawer, request, receiver and state kinds used for
 * Swissdec exchanges. RTag attributes give the spelling of each member per schema revision. The
 * revision looked up is the integer value of ElmVersion that SdTagExtensions passes in, so V2
 * counts as revision 2, not 2.2. Members without an RTag, such as Undefined and Error in
 * ReceiverStepKind, have no name mapping here.
 */
using Alririo.ComponentModel;

namespace Quanotra.Swissdec
{
    [RTag("..3:(-)")]
    public enum SdAttribute
    {
	[RTag("automaticMutationPossibleFrom")]
	AutomaticMutationPossibleFrom,
	[RTag("automaticMutationProcessedFrom")]
	AutomaticMutationProcessedFrom,
	[RTag("canton")]
	Canton,
	[RTag("institutionID")]
	InstitutionId,
	[RTag("institutionIDRef")]
	InstitutionIdRef,
	[RTag("mappingFrom")]
	MappingFrom,
	[RTag("manualMutationRequiredFrom")]
	ManualMutationRequiredFrom,
	[RTag("schemaVersion")]
	SchemaVersion
    }

    public enum CaseStateKind { Undefined = 0, Active = 1, Completed = 2, Error = 3 }
    public enum DrawerKind
    {
	/// <summary>
	/// Each DrawerKind entry packs several revision spans into one string, so a drawer name can
	/// differ between revision 2 and revision 3 and later.
	/// </summary>
	[RTag("..2:;          2:valid;   3..:active")]
	Active,
	[RTag("..3:[];                   3..:completed")]
	Completed,
	[RTag("..3:[];                   3..:canceled")]
	Canceled,
	[RTag("..2:corrupted; 2:corrupt; 3..:error")]
	Error,
	[RTag("..2:failures;  2:fail;    3..:fault")]
	Fault
    }
    public enum RequestKind
    {
	/// <summary>
	/// Each member carries two RTag entries over different revision spans, so its name depends on
	/// the ELM version asked for.
	/// </summary>
	[RTag("..2:eiv"), RTag("2..:e")]
	Export,
	[RTag("..2:upload"), RTag("2..:d")]
	Send,
	[RTag("..2:upload_status"), RTag("2..:s")]
	GetStatus,
	[RTag("..2:download"), RTag("2..:t")]
	GetResult
    }

    /// <summary>
    /// Values 1 and 4 through 8 share both name and number with ReceiverStateKind, while 0, 2 and 3
    /// differ, so an int cast between the two enums keeps its meaning only for the shared values.
    /// </summary>
    public enum RequestStateKind
    {
	JobKey = 0,
	ValidityPlausibilityChecking = 1,
	Pending = 2,
	JobFinished = 3,
	NotSupported = 4,
	CompletionReleaseIsMissing = 5,
	Processing = 6,
	Error = 7,
	Success = 8,
    }

    public enum ReceiverStateKind
    {
	Undefined = 0,
	ValidityPlausibilityChecking = 1,
	Delayed = 2,
	Ignored = 3,
	NotSupported = 4,
	CompletionReleaseIsMissing = 5,
	Processing = 6,
	Error = 7,
	Success = 8,
    }

    public enum ReceiverStepKind
    {
	Undefined = 0,
	[RTag("1:InitialState;2..:Ready")]
	Ready,
	[RTag("1:DataSent;2..:ValidatingData")]
	ValidatingData,
	[RTag("1:DataProcessing;2..:ProcessingData")]
	ProcessingData,
	[RTag("-1:UploadJobFinished;1:DataUploaded;2..:WaitingForCompletionRelease")]
	WaitingForCompletionRelease,
	/// <summary>
	/// Unlike the steps around it, this member has no entry for revision 1.
	/// </summary>
	[RTag("2..:WaitingForManualCompletionRelease")]
	WaitingForManualCompletionRelease,
	[RTag("1:DataReleased;2..:GeneratingResult")]
	GeneratingResult,
	[RTag("1:DataDownloaded;2..:WaitingForResultIntegration")]
	WaitingForResultIntegration,
	[RTag("-2:EivFileGenerated;-1:DataIntegrated;1:FinalState;2..:Completed")]
	Completed,
	Error
    }
}
