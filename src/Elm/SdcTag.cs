/*
 * Ties each tag name used in messages to the SDC to a numbered enum member through RTagAttribute,
 * while the two attributes on the type pair the keys 4 and 5 with two XML namespace URIs. Member
 * names are C# forms of the tags, not copies: hyphens are dropped and ID becomes Id, so converting
 * between tag and member has to go through the attribute string rather than the member name. A few
 * tags put a key prefix such as 5.. or 4..5 before a colon, built from the same keys 4 and 5.
 * Values are written out and run from 0 to 92 with no gaps.
 */
namespace Elm
{
	/// <summary>
	/// The <c>SdcTag</c> enumeration defines the tag names accepted in messages addressed to the SDC.
	/// </summary>
	[Alririo.ComponentModel.RTagAttribute ("4:http:://www.swissdec.ch/schema/sd/20130514/SalaryDeclarationContainer")]
	[Alririo.ComponentModel.RTagAttribute ("5:http:://www.swissdec.ch/schema/sd/20200220/SalaryDeclarationContainer")]
	public enum SdcTag
	{
		/// <summary>
		/// First member, value 0; no member is named None, so default(SdcTag) is AddresseeContext
		/// and cannot mark "no tag".
		/// </summary>
		[Alririo.ComponentModel.RTagAttribute ("AddresseeContext")]
		AddresseeContext = 0,

		[Alririo.ComponentModel.RTagAttribute ("Addressees")]
		Addressees = 1,

		/// <summary>
		/// The tag AHV-AVS becomes AhvAvs because a hyphen is not legal in a C# identifier, so only
		/// the attribute string holds the exact tag text.
		/// </summary>
		[Alririo.ComponentModel.RTagAttribute ("AHV-AVS")]
		AhvAvs = 2,

		[Alririo.ComponentModel.RTagAttribute ("AHV-AVS-Identification")]
		AhvAvsIdentification = 3,

		[Alririo.ComponentModel.RTagAttribute ("AHV-AVS-QuittanceWithoutCompletion")]
		AhvAvsQuittanceWithoutCompletion = 4,

		[Alririo.ComponentModel.RTagAttribute ("BVG-LPP")]
		BvgLpp = 5,

		[Alririo.ComponentModel.RTagAttribute ("BVG-LPP-Identification")]
		BvgLppIdentification = 6,

		[Alririo.ComponentModel.RTagAttribute ("ChangesConsideredUpTo")]
		ChangesConsideredUpTo = 7,

		[Alririo.ComponentModel.RTagAttribute ("Code")]
		Code = 8,

		[Alririo.ComponentModel.RTagAttribute ("CodeDescriptions")]
		CodeDescriptions = 9,

		/// <summary>
		/// First tag with a key prefix: the tag is Company, preceded by 5.. and a colon, the same
		/// key 5 that labels the second namespace attribute on the type.
		/// </summary>
		[Alririo.ComponentModel.RTagAttribute ("5..:Company")]
		Company = 10,

		[Alririo.ComponentModel.RTagAttribute ("Completion")]
		Completion = 11,

		[Alririo.ComponentModel.RTagAttribute ("CompletionAndResult")]
		CompletionAndResult = 12,

		[Alririo.ComponentModel.RTagAttribute ("CompletionReleaseIsMissing")]
		CompletionReleaseIsMissing = 13,

		[Alririo.ComponentModel.RTagAttribute ("Credentials")]
		Credentials = 14,

		/// <summary>
		/// The tag spells ID in capitals while the member uses Id, another case where member name
		/// and tag differ.
		/// </summary>
		[Alririo.ComponentModel.RTagAttribute ("DeclarationID")]
		DeclarationId = 15,

		[Alririo.ComponentModel.RTagAttribute ("Delayed")]
		Delayed = 16,

		[Alririo.ComponentModel.RTagAttribute ("DetailInformation")]
		DetailInformation = 17,

		[Alririo.ComponentModel.RTagAttribute ("Domain")]
		Domain = 18,

		[Alririo.ComponentModel.RTagAttribute ("EmailAddress")]
		EmailAddress = 19,

		[Alririo.ComponentModel.RTagAttribute ("EndUserInformation")]
		EndUserInformation = 20,

		[Alririo.ComponentModel.RTagAttribute ("EndUserNotification")]
		EndUserNotification = 21,

		[Alririo.ComponentModel.RTagAttribute ("Error")]
		Error = 22,

		[Alririo.ComponentModel.RTagAttribute ("ExpectedAvailability")]
		ExpectedAvailability = 23,

		[Alririo.ComponentModel.RTagAttribute ("FAK-CAF")]
		FakCaf = 24,

		[Alririo.ComponentModel.RTagAttribute ("FAK-CAF-Identification")]
		FakCafIdentification = 25,

		[Alririo.ComponentModel.RTagAttribute ("FAK-CAF-QuittanceWithoutCompletion")]
		FakCafQuittanceWithoutCompletion = 26,

		[Alririo.ComponentModel.RTagAttribute ("FaultContext")]
		FaultContext = 27,

		[Alririo.ComponentModel.RTagAttribute ("FaultInformation")]
		FaultInformation = 28,

		[Alririo.ComponentModel.RTagAttribute ("FaultState")]
		FaultState = 29,

		[Alririo.ComponentModel.RTagAttribute ("Ignored")]
		Ignored = 30,

		[Alririo.ComponentModel.RTagAttribute ("Info")]
		Info = 31,

		[Alririo.ComponentModel.RTagAttribute ("Information")]
		Information = 32,

		[Alririo.ComponentModel.RTagAttribute ("Institution")]
		Institution = 33,

		[Alririo.ComponentModel.RTagAttribute ("InstitutionName")]
		InstitutionName = 34,

		[Alririo.ComponentModel.RTagAttribute ("Job")]
		Job = 35,

		[Alririo.ComponentModel.RTagAttribute ("JobFinished")]
		JobFinished = 36,

		[Alririo.ComponentModel.RTagAttribute ("JobKey")]
		JobKey = 37,

		[Alririo.ComponentModel.RTagAttribute ("JobState")]
		JobState = 38,

		[Alririo.ComponentModel.RTagAttribute ("KTG-AMC")]
		KtgAmc = 39,

		[Alririo.ComponentModel.RTagAttribute ("KTG-AMC-Identification")]
		KtgAmcIdentification = 40,

		[Alririo.ComponentModel.RTagAttribute ("KTG-AMC-QuittanceWithoutCompletion")]
		KtgAmcQuittanceWithoutCompletion = 41,

		[Alririo.ComponentModel.RTagAttribute ("Name")]
		Name = 42,

		[Alririo.ComponentModel.RTagAttribute ("NotSupported")]
		NotSupported = 43,

		/// <summary>
		/// The tag keeps its hyphens in NumberOf-Person-Tags while the member drops them, and the
		/// next two counts follow the same pattern.
		/// </summary>
		[Alririo.ComponentModel.RTagAttribute ("NumberOf-Person-Tags")]
		NumberOfPersonTags = 44,

		[Alririo.ComponentModel.RTagAttribute ("NumberOf-TaxAnnuity-Tags")]
		NumberOfTaxAnnuityTags = 45,

		[Alririo.ComponentModel.RTagAttribute ("NumberOf-TaxSalary-Tags")]
		NumberOfTaxSalaryTags = 46,

		[Alririo.ComponentModel.RTagAttribute ("5..:Owner")]
		Owner = 47,

		[Alririo.ComponentModel.RTagAttribute ("PhoneNumber")]
		PhoneNumber = 48,

		[Alririo.ComponentModel.RTagAttribute ("PlausibilityState")]
		PlausibilityState = 49,

		[Alririo.ComponentModel.RTagAttribute ("Plausible")]
		Plausible = 50,

		[Alririo.ComponentModel.RTagAttribute ("ProcessFinished")]
		ProcessFinished = 51,

		[Alririo.ComponentModel.RTagAttribute ("Processing")]
		Processing = 52,

		/// <summary>
		/// The member name drops the word Declaration from the tag
		/// PredecessorDeclarationIDWithAcceptedState, so searching by member name will not find the
		/// tag text.
		/// </summary>
		[Alririo.ComponentModel.RTagAttribute ("PredecessorDeclarationIDWithAcceptedState")]
		PredecessorIdWithAcceptedState = 53,

		/// <summary>
		/// The 5.. prefix appears on nine tags: Company, Owner, Process, ProcessDescriptions,
		/// TaxAtSourceDeclarationQuittance, the three TaxCrossborder tags and UID-BFS.
		/// </summary>
		[Alririo.ComponentModel.RTagAttribute ("5..:Process")]
		Process = 54,

		[Alririo.ComponentModel.RTagAttribute ("ProcessByDistributor")]
		ProcessByDistributor = 55,

		[Alririo.ComponentModel.RTagAttribute ("5..:ProcessDescriptions")]
		ProcessDescriptions = 56,

		[Alririo.ComponentModel.RTagAttribute ("RequestContext")]
		RequestContext = 57,

		[Alririo.ComponentModel.RTagAttribute ("RequestID")]
		RequestId = 58,

		[Alririo.ComponentModel.RTagAttribute ("ResponseContext")]
		ResponseContext = 59,

		[Alririo.ComponentModel.RTagAttribute ("ResponseID")]
		ResponseId = 60,

		[Alririo.ComponentModel.RTagAttribute ("ResponseState")]
		ResponseState = 61,

		[Alririo.ComponentModel.RTagAttribute ("Result")]
		Result = 62,

		[Alririo.ComponentModel.RTagAttribute ("SalaryDeclaration")]
		SalaryDeclaration = 63,

		[Alririo.ComponentModel.RTagAttribute ("SalaryResult")]
		SalaryResult = 64,

		[Alririo.ComponentModel.RTagAttribute ("Staff")]
		Staff = 65,

		/// <summary>
		/// The only tag whose prefix names both ends, 4..5; every other prefixed tag here uses the
		/// open form 5..
		/// </summary>
		[Alririo.ComponentModel.RTagAttribute ("4..5:StatisticQuittanceWithoutCompletion")]
		StatisticQuittanceWithoutCompletion = 66,

		[Alririo.ComponentModel.RTagAttribute ("Substitution")]
		Substitution = 67,

		[Alririo.ComponentModel.RTagAttribute ("Success")]
		Success = 68,

		[Alririo.ComponentModel.RTagAttribute ("Summary")]
		Summary = 69,

		/// <summary>
		/// Statistic (70) and StatisticIdentification (71) come after Summary (69), so the
		/// numbering is not alphabetical by tag; each value comes from its literal, not from its
		/// position.
		/// </summary>
		[Alririo.ComponentModel.RTagAttribute ("Statistic")]
		Statistic = 70,

		[Alririo.ComponentModel.RTagAttribute ("StatisticIdentification")]
		StatisticIdentification = 71,

		[Alririo.ComponentModel.RTagAttribute ("Tax")]
		Tax = 72,

		[Alririo.ComponentModel.RTagAttribute ("TaxIdentification")]
		TaxIdentification = 73,

		[Alririo.ComponentModel.RTagAttribute ("TaxAtSource")]
		TaxAtSource = 74,

		[Alririo.ComponentModel.RTagAttribute ("5..:TaxAtSourceDeclarationQuittance")]
		TaxAtSourceDeclarationQuittance = 75,

		[Alririo.ComponentModel.RTagAttribute ("TaxAtSourceIdentification")]
		TaxAtSourceIdentification = 76,

		[Alririo.ComponentModel.RTagAttribute ("TaxAtSourceQuittanceWithoutCompletion")]
		TaxAtSourceQuittanceWithoutCompletion = 77,

		/// <summary>
		/// All three TaxCrossborder tags carry 5.., unlike the TaxAtSource group above, where only
		/// TaxAtSourceDeclarationQuittance does.
		/// </summary>
		[Alririo.ComponentModel.RTagAttribute ("5..:TaxCrossborder")]
		TaxCrossborder = 78,

		[Alririo.ComponentModel.RTagAttribute ("5..:TaxCrossborderIdentification")]
		TaxCrossborderIdentification = 79,

		[Alririo.ComponentModel.RTagAttribute ("5..:TaxCrossborderQuittanceWithoutCompletion")]
		TaxCrossborderQuittanceWithoutCompletion = 80,

		[Alririo.ComponentModel.RTagAttribute ("TestCase")]
		TestCase = 81,

		[Alririo.ComponentModel.RTagAttribute ("TransmissionDate")]
		TransmissionDate = 82,

		/// <summary>
		/// The tag UID-BFS carries 5.. and maps to UidBfs, which drops the hyphen and the run of
		/// capitals.
		/// </summary>
		[Alririo.ComponentModel.RTagAttribute ("5..:UID-BFS")]
		UidBfs = 83,

		[Alririo.ComponentModel.RTagAttribute ("UserAgent")]
		UserAgent = 84,

		[Alririo.ComponentModel.RTagAttribute ("UVG-LAA")]
		UvgLaa = 85,

		[Alririo.ComponentModel.RTagAttribute ("UVG-LAA-Identification")]
		UvgLaaIdentification = 86,

		[Alririo.ComponentModel.RTagAttribute ("UVG-LAA-QuittanceWithoutCompletion")]
		UvgLaaQuittanceWithoutCompletion = 87,

		[Alririo.ComponentModel.RTagAttribute ("UVGZ-LAAC")]
		UvgzLaac = 88,

		[Alririo.ComponentModel.RTagAttribute ("UVGZ-LAAC-Identification")]
		UvgzLaacIdentification = 89,

		[Alririo.ComponentModel.RTagAttribute ("UVGZ-LAAC-QuittanceWithoutCompletion")]
		UvgzLaacQuittanceWithoutCompletion = 90,

		[Alririo.ComponentModel.RTagAttribute ("ValidityPlausibilityChecking")]
		ValidityPlausibilityChecking = 91,

		/// <summary>
		/// Warning, at 92, is the highest value; because every value is written out, a new member
		/// needs its own number, such as 93.
		/// </summary>
		[Alririo.ComponentModel.RTagAttribute ("Warning")]
		Warning = 92,
	}
}
