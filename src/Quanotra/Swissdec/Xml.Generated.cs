/*
 * Maps enum members to XML element names in two versioned Swissdec salary-declaration namespaces.
 * SdcTag covers the container schema's elements, and SdstTag covers the service-types schema's
 * operations and their request and response elements. Both types hold their per-version namespaces
 * and element names only in RTag attributes, the alias declared here, so a member's element name
 * is known only once a schema version is chosen. Several members carry two tags so that one member
 * can stand for an element renamed between versions, and some element names belong to different
 * members depending on the version.
 */
using RTag = Alririo.ComponentModel.RTagAttribute;

namespace Quanotra.Swissdec
{

	/// <summary>
	/// Each enum member maps to one element name per schema version. An unprefixed name holds for
	/// every version. "4..:" names hold from version 4 on. "..4:" names hold only for versions
	/// below 4, since members tagged both ways would otherwise clash at 4. The namespace tags below
	/// give the message namespace for versions 3, 4 and 5.
	/// </summary>
	[RTag("..3:(-)")]
	[RTag("3:http:://www.swissdec.ch/schema/sd/20090803/SalaryDeclarationContainer")]
	[RTag("4:http:://www.swissdec.ch/schema/sd/20130514/SalaryDeclarationContainer")]
	[RTag("5:http:://www.swissdec.ch/schema/sd/20200220/SalaryDeclarationContainer")]
	public enum SdcTag
	{
		[RTag("AddresseeContext")]
		AddresseeContext,
		[RTag("Addressees")]
		Addressees,
		[RTag("AHV-AVS")]
		AhvAvs,
		/// <summary>
		/// Like this pair, each institution's Identification and QuittanceWithoutCompletion
		/// elements are tagged only from version 4, so these members have no element name in
		/// version 3 messages.
		/// </summary>
		[RTag("4..:AHV-AVS-Identification")]
		AhvAvsIdentification,
		[RTag("4..:AHV-AVS-QuittanceWithoutCompletion")]
		AhvAvsQuittanceWithoutCompletion,
		[RTag("BVG-LPP")]
		BvgLpp,
		[RTag("BVG-LPP-Identification")]
		BvgLppIdentification,
		[RTag("Certificate")]
		Certificate,
		[RTag("ChangesConsideredUpTo")]
		ChangesConsideredUpTo,
		[RTag("Code")]
		Code,
		[RTag("CodeDescriptions")]
		CodeDescriptions,
		[RTag("CompanyName")]
		CompanyName,
		[RTag("Completion")]
		Completion,
		[RTag("4..:CompletionAndResult")]
		CompletionAndResult,
		[RTag("CompletionReleaseIsMissing")]
		CompletionReleaseIsMissing,
		/// <summary>
		/// Tagged only for versions below 4, so from version 4 on this member has no element name.
		/// PartialDeclaration, PartialDeclarationResponse and PredecessorRequestId below follow the
		/// same pattern.
		/// </summary>
		[RTag("..4:CompletionUnwanted")]
		CompletionUnwanted,
		[RTag("Credentials")]
		Credentials,
		[RTag("DeclarationID")]
		DeclarationId,
		[RTag("Delayed")]
		Delayed,
		[RTag("Description")]
		Description,
		[RTag("DescriptionCode")]
		DescriptionCode,
		[RTag("DetailInformation")]
		DetailInformation,
		[RTag("Domain")]
		Domain,
		[RTag("ELM-SalaryStandardVersion")]
		ElmSalaryStandardVersion,
		[RTag("EmailAddress")]
		EmailAddress,
		[RTag("EndUserInformation")]
		EndUserInformation,
		[RTag("EndUserNotification")]
		EndUserNotification,
		[RTag("Error")]
		Error,
		[RTag("ExpiryDate")]
		ExpiryDate,
		[RTag("ExpectedAvailability")]
		ExpectedAvailability,
		[RTag("FAK-CAF")]
		FakCaf,
		[RTag("4..:FAK-CAF-Identification")]
		FakCafIdentification,
		[RTag("4..:FAK-CAF-QuittanceWithoutCompletion")]
		FakCafQuittanceWithoutCompletion,
		[RTag("FaultContext")]
		FaultContext,
		[RTag("FaultInformation")]
		FaultInformation,
		[RTag("FaultState")]
		FaultState,
		[RTag("Ignored")]
		Ignored,
		[RTag("Info")]
		Info,
		[RTag("Information")]
		Information,
		/// <summary>
		/// One member spans a rename. For version 3 the element is Insurance, and for versions 4
		/// and 5 it is Institution. Statistic and Tax below follow the same pattern.
		/// </summary>
		[RTag("..4:Insurance")]
		[RTag("4..:Institution")]
		Institution,
		[RTag("InstitutionName")]
		InstitutionName,
		[RTag("Job")]
		Job,
		[RTag("JobFinished")]
		JobFinished,
		[RTag("JobKey")]
		JobKey,
		[RTag("JobState")]
		JobState,
		[RTag("Key")]
		Key,
		[RTag("KTG-AMC")]
		KtgAmc,
		[RTag("4..:KTG-AMC-Identification")]
		KtgAmcIdentification,
		[RTag("4..:KTG-AMC-QuittanceWithoutCompletion")]
		KtgAmcQuittanceWithoutCompletion,
		[RTag("LanguageCode")]
		LanguageCode,
		[RTag("MonitoringID")]
		MonitoringId,
		[RTag("Name")]
		Name,
		[RTag("Notification")]
		Notification,
		[RTag("4..:NotSupported")]
		NotSupported,
		[RTag("4..:NumberOf-Person-Tags")]
		NumberOfPersonTags,
		[RTag("NumberOf-TaxAnnuity-Tags")]
		NumberOfTaxAnnuityTags,
		[RTag("NumberOf-TaxSalary-Tags")]
		NumberOfTaxSalaryTags,
		[RTag("..4:PartialDeclaration")]
		PartialDeclaration,
		[RTag("..4:PartialDeclarationResponse")]
		PartialDeclarationResponse,
		[RTag("Password")]
		Password,
		[RTag("PhoneNumber")]
		PhoneNumber,
		[RTag("PlausibilityState")]
		PlausibilityState,
		[RTag("Plausible")]
		Plausible,
		[RTag("ProcessFinished")]
		ProcessFinished,
		[RTag("Processing")]
		Processing,
		[RTag("Producer")]
		Producer,
		[RTag("..4:PredecessorRequestID")]
		PredecessorRequestId,
		/// <summary>
		/// Below version 4 the element is PredecessorResponseIDWithAcceptedState, and from 4 on it
		/// is PredecessorDeclarationIDWithAcceptedState. The member name drops the
		/// Response/Declaration part so that it fits both.
		/// </summary>
		[RTag("..4:PredecessorResponseIDWithAcceptedState")]
		[RTag("4..:PredecessorDeclarationIDWithAcceptedState")]
		PredecessorIdWithAcceptedState,
		[RTag("ProcessByDistributor")]
		ProcessByDistributor,
		[RTag("QualityLevel")]
		QualityLevel,
		[RTag("RequestContext")]
		RequestContext,
		[RTag("RequestID")]
		RequestId,
		[RTag("ResponseContext")]
		ResponseContext,
		[RTag("ResponseID")]
		ResponseId,
		[RTag("ResponseState")]
		ResponseState,
		[RTag("4..:Result")]
		Result,
		[RTag("SalaryDeclaration")]
		SalaryDeclaration,
		[RTag("SalaryResult")]
		SalaryResult,
		[RTag("Staff")]
		Staff,
		[RTag("4..:StatisticQuittanceWithoutCompletion")]
		StatisticQuittanceWithoutCompletion,
		[RTag("Substitution")]
		Substitution,
		[RTag("Success")]
		Success,
		[RTag("Summary")]
		Summary,
		/// <summary>
		/// Below version 4 the element is SwissFederalStatisticalOffice, and from 4 on it is
		/// Statistic. StatisticIdentification, and StatisticQuittanceWithoutCompletion above, have
		/// no name before version 4.
		/// </summary>
		[RTag("..4:SwissFederalStatisticalOffice")]
		[RTag("4..:Statistic")]
		Statistic,
		[RTag("4..:StatisticIdentification")]
		StatisticIdentification,
		/// <summary>
		/// Below version 4 the element is CantonalTaxAdministration, and from 4 on it is Tax. The
		/// TaxAtSource members that follow have no name before version 4.
		/// </summary>
		[RTag("..4:CantonalTaxAdministration")]
		[RTag("4..:Tax")]
		Tax,
		[RTag("4..:TaxIdentification")]
		TaxIdentification,
		[RTag("4..:TaxAtSource")]
		TaxAtSource,
		[RTag("4..:TaxAtSourceIdentification")]
		TaxAtSourceIdentification,
		[RTag("4..:TaxAtSourceQuittanceWithoutCompletion")]
		TaxAtSourceQuittanceWithoutCompletion,
		[RTag("TestCase")]
		TestCase,
		[RTag("TransmissionDate")]
		TransmissionDate,
		[RTag("Url")]
		Url,
		[RTag("UserAgent")]
		UserAgent,
		[RTag("UVG-LAA")]
		UvgLaa,
		[RTag("4..:UVG-LAA-Identification")]
		UvgLaaIdentification,
		[RTag("4..:UVG-LAA-QuittanceWithoutCompletion")]
		UvgLaaQuittanceWithoutCompletion,
		[RTag("UVGZ-LAAC")]
		UvgzLaac,
		[RTag("4..:UVGZ-LAAC-Identification")]
		UvgzLaacIdentification,
		[RTag("4..:UVGZ-LAAC-QuittanceWithoutCompletion")]
		UvgzLaacQuittanceWithoutCompletion,
		[RTag("ValidityPlausibilityChecking")]
		ValidityPlausibilityChecking,
		[RTag("Version")]
		Version,
		[RTag("Warning")]
		Warning,
	}
	/// <summary>
	/// Lists the service operation elements and their response payloads. It uses the same
	/// version-prefix and per-version namespace scheme as SdcTag, but in the service-types
	/// namespace.
	/// </summary>
	[RTag("..3:(-)")]
	[RTag("3:http:://www.swissdec.ch/schema/sd/20090803/SalaryDeclarationServiceTypes")]
	[RTag("4:http:://www.swissdec.ch/schema/sd/20130514/SalaryDeclarationServiceTypes")]
	[RTag("5:http:://www.swissdec.ch/schema/sd/20200220/SalaryDeclarationServiceTypes")]
	public enum SdstTag
	{
		[RTag("AdditionResult")]
		AdditionResult,
		[RTag("CheckInteroperability")]
		CheckInteroperability,
		[RTag("CheckInteroperabilityResponse")]
		CheckInteroperabilityResponse,
		/// <summary>
		/// The name DeclareSalary moves between members. Below version 4 it belongs to
		/// DeclareSalarySync, and this member is DeclareSalaryDeferred. From 4 on, this member
		/// takes DeclareSalary and DeclareSalarySync has no name. A DeclareSalary element thus
		/// matches DeclareSalarySync under version 3 and this member under version 5.
		/// </summary>
		[RTag("..4:DeclareSalaryDeferred")]
		[RTag("4..:DeclareSalary")]
		DeclareSalary,
		[RTag("..4:DeclareSalaryDeferredResponse")]
		[RTag("4..:DeclareSalaryResponse")]
		DeclareSalaryResponse,
		/// <summary>
		/// Tagged only below version 4, so editing its tag affects version 3 DeclareSalary elements
		/// but not versions 4 and 5.
		/// </summary>
		[RTag("..4:DeclareSalary")]
		DeclareSalarySync,
		[RTag("..4:DeclareSalaryResponse")]
		DeclareSalarySyncResponse,
		[RTag("FirstOperand")]
		FirstOperand,
		[RTag("FirstOperandIsCorrect")]
		FirstOperandIsCorrect,
		/// <summary>
		/// Below version 4 the operation is GetContributionsFromDeclareSalary. The member takes its
		/// name from the later GetResultFromDeclareSalary element.
		/// </summary>
		[RTag("..4:GetContributionsFromDeclareSalary")]
		[RTag("4..:GetResultFromDeclareSalary")]
		GetResultFromDeclareSalary,
		[RTag("..4:GetContributionsFromDeclareSalaryResponse")]
		[RTag("4..:GetResultFromDeclareSalaryResponse")]
		GetResultFromDeclareSalaryResponse,
		[RTag("GetResultFromSynchronizeContract")]
		GetResultFromSynchronizeContract,
		[RTag("GetResultFromSynchronizeContractResponse")]
		GetResultFromSynchronizeContractResponse,
		/// <summary>
		/// From version 4 on, the Deferred suffix is dropped, here and in the three GetStatus
		/// members that follow.
		/// </summary>
		[RTag("..4:GetStatusFromDeclareSalaryDeferred")]
		[RTag("4..:GetStatusFromDeclareSalary")]
		GetStatusFromDeclareSalary,
		[RTag("..4:GetStatusFromDeclareSalaryDeferredResponse")]
		[RTag("4..:GetStatusFromDeclareSalaryResponse")]
		GetStatusFromDeclareSalaryResponse,
		[RTag("..4:GetStatusFromSynchronizeContractDeferred")]
		[RTag("4..:GetStatusFromSynchronizeContract")]
		GetStatusFromSynchronizeContract,
		[RTag("..4:GetStatusFromSynchronizeContractDeferredResponse")]
		[RTag("4..:GetStatusFromSynchronizeContractResponse")]
		GetStatusFromSynchronizeContractResponse,
		/// <summary>
		/// MonitoringID also occurs in SdcTag. The two members name elements in different
		/// namespaces, so neither enum's member can stand in for the other.
		/// </summary>
		[RTag("MonitoringID")]
		MonitoringId,
		[RTag("Ping")]
		Ping,
		[RTag("PingResponse")]
		PingResponse,
		[RTag("SalaryDeclarationFault")]
		SalaryDeclarationFault,
		[RTag("SecondOperand")]
		SecondOperand,
		[RTag("SubtractionResult")]
		SubtractionResult,
		/// <summary>
		/// Same split as DeclareSalary. Below version 4 this member is SynchronizeContractDeferred,
		/// and the plain SynchronizeContract name belongs to SynchronizeContractSync.
		/// </summary>
		[RTag("..4:SynchronizeContractDeferred")]
		[RTag("4..:SynchronizeContract")]
		SynchronizeContract,
		[RTag("..4:SynchronizeContractDeferredResponse")]
		[RTag("4..:SynchronizeContractResponse")]
		SynchronizeContractResponse,
		[RTag("..4:SynchronizeContract")]
		SynchronizeContractSync,
		[RTag("..4:SynchronizeContractResponse")]
		SynchronizeContractSyncResponse,
		[RTag("SystemDateTime")]
		SystemDateTime,
		[RTag("UmlautString")]
		UmlautString,
		[RTag("UmlautStringIsCorrect")]
		UmlautStringIsCorrect,
	}
}
