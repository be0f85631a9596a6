namespace Elm
{
  using System.ComponentModel;
  using Alririo.ComponentModel;

  /// <summary>
  /// The ELM or instance version.
  /// </summary>
  public enum ElmVersion
  {
    Unknown,

    /// <summary>
    /// The numeric values match the major version number, so a cast from 4 or 5 yields the version
    /// directly; Unknown stays 0 for an unset value.
    /// </summary>
    [Description("4.0")]
    V4=4,

    [Description("5.0")]
    V5=5
  }

  /// <summary>
  /// Enumeration of possible request kinds.
  /// </summary>
  public enum RequestKind
  {
    /// <summary>
    /// The single letter tags are the stored request codes; changing one breaks matching of
    /// requests that are already stored.
    /// </summary>
    [RTag("e")]
    Export,

    [RTag("d")]
    Send,

    [RTag("s")]
    GetStatus,

    [RTag("t")]
    GetResult,
  }

  /// <summary>
  /// Possible request states.
  /// </summary>
  public enum RequestStateKind
  {
    /// <summary>
    /// The request was created by the sender system with key information (transfer method, job key).
    /// </summary>
    JobKey,

    /// <summary>
    /// Synchronous checking with the existing data.
    /// </summary>
    ValidityPlausibilityChecking,

    /// <summary>
    /// The request is pending.
    /// </summary>
    Pending,

    /// <summary>
    /// Members without a tag are identified by name or position only, so they must not be reordered
    /// or renamed.
    /// </summary>
    JobFinished,

    NotSupported,

    CompletionReleaseIsMissing,

    Processing,

    Error,

    Success
  }

  /// <summary>
  /// Possible receiver states in the lifecycle of a SD document.
  /// </summary>
  public enum ReceiverStateKind
  {
    Undefined,

    ValidityPlausibilityChecking,

    Delayed,

    Ignored,

    NotSupported,

    CompletionReleaseIsMissing,

    Processing,

    Error,

    Success
  }

  /// <summary>
  /// Lists all valid receiver steps.
  /// </summary>
  public enum ReceiverStepKind
  {
    Undefined,

    /// <summary>
    /// Each tag maps a receiver step to its name per protocol level: "1:" names apply only to level
    /// 1, "2..:" from level 2 onward.
    /// </summary>
    [RTag("1:InitialState;2..:Ready")]
    Ready,

    [RTag("1:DataSent;2..:ValidatingData")]
    ValidatingData,

    [RTag("1:DataProcessing;2..:ProcessingData")]
    ProcessingData,

    /// <summary>
    /// Negative levels give extra legacy names, so several distinct incoming names resolve to this
    /// one step.
    /// </summary>
    [RTag("-1:UploadJobFinished;1:DataUploaded;2..:WaitingForCompletionRelease")]
    WaitingForCompletionRelease,

    [RTag("2..:WaitingForManualCompletionRelease")]
    WaitingForManualCompletionRelease,

    [RTag("1:DataReleased;2..:GeneratingResult")]
    GeneratingResult,

    [RTag("1:DataDownloaded;2..:WaitingForResultIntegration")]
    WaitingForResultIntegration,

    /// <summary>
    /// Four incoming names collapse into Completed; a new alias for it must be added to this tag,
    /// not as a new member.
    /// </summary>
    [RTag("-2:EivFileGenerated;-1:DataIntegrated;1:FinalState;2..:Completed")]
    Completed,

    Error

  }

  /// <summary>
  /// A general drawer or life cycle state.
  /// </summary>
  public enum DrawerKind
  {
    /// <summary>
    /// The lower case tags are the serialized drawer values and must keep this exact spelling.
    /// </summary>
    [RTag("active")]
    Active,

    [RTag("completed")]
    Completed,

    [RTag("canceled")]
    Canceled,

    [RTag("error")]
    Error,

    [RTag("fault")]
    Fault
  }

  /// <summary>
  /// The case processing state. It is generated with case state related status events.
  /// </summary>
  public enum CaseStateKind
  {
    Undefined,

    Active,

    Completed,

    Error
  }

  /// <summary>
  /// The Swissdec ELM SD XML attribute types.
  /// </summary>
  public enum SdAttribute
  {
    [RTag("automaticMutationPossibleFrom")]
    AutomaticMutationPossibleFrom,

    [RTag("automaticMutationProcessedFrom")]
    AutomaticMutationProcessedFrom,

    [RTag("canton")]
    Canton,

    [RTag("companyWeeklyHoursID")]
    CompanyWeeklyHoursId,

    [RTag("companyWeeklyLessonsID")]
    CompanyWeeklyLessonsId,

    [RTag("companyWeeklyHoursAndLessonsID")]
    CompanyWeeklyHoursAndLessonsId,
    
    [RTag("institutionID")]
    InstitutionId,

    [RTag("institutionIDRef")]
    InstitutionIdRef,

    [RTag("mappingFrom")]
    MappingFrom,

    [RTag("manualMutationRequiredFrom")]
    ManualMutationRequiredFrom,

    [RTag("schemaVersion")]
    SchemaVersion,

    [RTag("workplaceID")]
    WorkplaceId
  }
}
