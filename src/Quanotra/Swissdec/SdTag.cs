namespace Quanotra.Swissdec
{
	
	
	/// <summary>
	///	The <c>SdTag</c> enumeration defines constants that represent all tags
	///	used by the Swissdec schema.
	/// </summary>
	 [Alririo.ComponentModel.RTag(@"3:http:://www.swissdec.ch/schema/sd/20090803/SalaryDeclaration")]
	 [Alririo.ComponentModel.RTag(@"4:http:://www.swissdec.ch/schema/sd/20130514/SalaryDeclaration")]
	 [Alririo.ComponentModel.RTag(@"5:http:://www.swissdec.ch/schema/sd/20200220/SalaryDeclaration")]
		public enum SdTag
	{
		/// <summary>
		///	The <c>AccountingPeriod</c> value defines the Swissdec tag <c>AccountingPeriod</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"AccountingPeriod")]
		AccountingPeriod,
		
		/// <summary>
		///	The <c>ActivityRate</c> value defines the Swissdec tag <c>ActivityRate</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"ActivityRate")]
		ActivityRate,
		
		/// <summary>
		///	The <c>Address</c> value defines the Swissdec tag <c>Address</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Address")]
		Address,
		
		/// <summary>
		///	The <c>AgriculturalEmployee</c> value defines the Swissdec tag <c>AgriculturalEmployee</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"AgriculturalEmployee")]
		AgriculturalEmployee,
		
		/// <summary>
		///	The <c>AhvAvs</c> value defines the Swissdec tag <c>AHV-AVS</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"0:AVS;-1:AHV;-2:AHVAVS")]
		[Alririo.ComponentModel.RTag(@"AHV-AVS")]
		AhvAvs,
		
		/// <summary>
		///	The <c>AhvAvsNumber</c> value defines the Swissdec tag <c>AHV-AVS-Number</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"AHV-AVS-Number")]
		AhvAvsNumber,
		
		/// <summary>
		///	The <c>AhvAvsSalaries</c> value defines the Swissdec tag <c>AHV-AVS-Salaries</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"AHV-AVS-Salaries")]
		AhvAvsSalaries,
		
		/// <summary>
		///	The <c>AhvAvsTotals</c> value defines the Swissdec tag <c>AHV-AVS-Totals</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"AHV-AVS-Totals")]
		AhvAvsTotals,
		
		/// <summary>
		///	The <c>AhvAvsSalary</c> value defines the Swissdec tag <c>AHV-AVS-Salary</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"AHV-AVS-Salary")]
		AhvAvsSalary,
		
		/// <summary>
		///	The <c>AkCcBranchNumber</c> value defines the Swissdec tag <c>AK-CC-BranchNumber</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"AK-CC-BranchNumber")]
		AkCcBranchNumber,
		
		/// <summary>
		///	The <c>AkCcCustomerNumber</c> value defines the Swissdec tag <c>AK-CC-CustomerNumber</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"AK-CC-CustomerNumber")]
		AkCcCustomerNumber,
		
		/// <summary>
		///	The <c>AkCcSubNumber</c> value defines the Swissdec tag <c>AK-CC-SubNumber</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"AK-CC-SubNumber")]
		AkCcSubNumber,
		
		/// <summary>
		///	The <c>Apprentice</c> value defines the Swissdec tag <c>Apprentice</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"..4:Apprentice")]
		Apprentice,
		
		/// <summary>
		///	The <c>AscertainedTaxableEarning</c> value defines the Swissdec tag <c>AscertainedTaxableEarning</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:AscertainedTaxableEarning")]
		AscertainedTaxableEarning,
		
		/// <summary>
		///	The <c>AutomaticMutationPossibleFrom</c> value defines the Swissdec tag <c>AutomaticMutationPossibleFrom</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"AutomaticMutationPossibleFrom")]
		AutomaticMutationPossibleFrom,
		
		/// <summary>
		///	The <c>AutomaticMutationProcessedFrom</c> value defines the Swissdec tag <c>AutomaticMutationProcessedFrom</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"AutomaticMutationProcessedFrom")]
		AutomaticMutationProcessedFrom,
		
		/// <summary>
		///	The <c>AwaitCorrectionFromCompany</c> value defines the Swissdec tag <c>AwaitCorrectionFromCompany</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:AwaitCorrectionFromCompany")]
		AwaitCorrectionFromCompany,
		
		/// <summary>
		///	The <c>BranchIdentifier</c> value defines the Swissdec tag <c>BranchIdentifier</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:BranchIdentifier")]
		BranchIdentifier,
		
		/// <summary>
		///	The <c>BuApTotal</c> value defines the Swissdec tag <c>BU-AP-Total</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:BU-AP-Total")]
		BuApTotal,
		
		/// <summary>
		///	The <c>BvgLpp</c> value defines the Swissdec tag <c>BVG-LPP</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"0:LPP;-1:BVG;-2:BVGLPP")]
		[Alririo.ComponentModel.RTag(@"BVG-LPP")]
		BvgLpp,
		
		/// <summary>
		///	The <c>BvgLppAnnualBasis</c> value defines the Swissdec tag <c>BVG-LPP-AnnualBasis</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"BVG-LPP-AnnualBasis")]
		BvgLppAnnualBasis,
		
		/// <summary>
		///	The <c>BvgLppCode</c> value defines the Swissdec tag <c>BVG-LPP-Code</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"BVG-LPP-Code")]
		BvgLppCode,
		
		/// <summary>
		///	The <c>BvgLppPeriodSalary</c> value defines the Swissdec tag <c>BVG-LPP-PeriodSalary</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:BVG-LPP-PeriodSalary")]
		BvgLppPeriodSalary,
		
		/// <summary>
		///	The <c>BvgLppSalaries</c> value defines the Swissdec tag <c>BVG-LPP-Salaries</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"BVG-LPP-Salaries")]
		BvgLppSalaries,
		
		/// <summary>
		///	The <c>BvgLppSalary</c> value defines the Swissdec tag <c>BVG-LPP-Salary</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"BVG-LPP-Salary")]
		BvgLppSalary,
		
		/// <summary>
		///	The <c>BvgLppTotals</c> value defines the Swissdec tag <c>BVG-LPP-Totals</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:BVG-LPP-Totals")]
		BvgLppTotals,
		
		/// <summary>
		///	The <c>Canton</c> value defines the Swissdec tag <c>Canton</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Canton")]
		Canton,
		
		/// <summary>
		///	The <c>CantonId</c> value defines the Swissdec tag <c>CantonID</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:CantonID")]
		CantonId,
		
		/// <summary>
		///	The <c>CategoryCode</c> value defines the Swissdec tag <c>CategoryCode</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:CategoryCode")]
		CategoryCode,
		
		/// <summary>
		///	The <c>CategoryOpen</c> value defines the Swissdec tag <c>CategoryOpen</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:CategoryOpen")]
		CategoryOpen,
		
		/// <summary>
		///	The <c>CategoryPredefined</c> value defines the Swissdec tag <c>CategoryPredefined</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:CategoryPredefined")]
		CategoryPredefined,
		
		/// <summary>
		///	The <c>City</c> value defines the Swissdec tag <c>City</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"City")]
		City,
		
		/// <summary>
		///	The <c>CivilStatus</c> value defines the Swissdec tag <c>CivilStatus</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"CivilStatus")]
		CivilStatus,
		
		/// <summary>
		///	The <c>CodeDescription</c> value defines the Swissdec tag <c>CodeDescription</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"CodeDescription")]
		CodeDescription,
		
		/// <summary>
		///	The <c>Comment</c> value defines the Swissdec tag <c>Comment</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"..4:Comments")]
		[Alririo.ComponentModel.RTag(@"4..:Comment")]
		Comment,
		
		/// <summary>
		///	The <c>Company</c> value defines the Swissdec tag <c>Company</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Company")]
		Company,
		
		/// <summary>
		///	The <c>CompanyDescription</c> value defines the Swissdec tag <c>CompanyDescription</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"CompanyDescription")]
		CompanyDescription,
		
		/// <summary>
		///	The <c>CompensationOffice</c> value defines the Swissdec tag <c>CompensationOffice</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:CompensationOffice")]
		CompensationOffice,
		
		/// <summary>
		///	The <c>ComplementaryLine</c> value defines the Swissdec tag <c>ComplementaryLine</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"ComplementaryLine")]
		ComplementaryLine,
		
		/// <summary>
		///	The <c>ContractIdentity</c> value defines the Swissdec tag <c>ContractIdentity</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"ContractIdentity")]
		ContractIdentity,
		
		/// <summary>
		///	The <c>Contribution</c> value defines the Swissdec tag <c>Contribution</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Contribution")]
		Contribution,
		
		/// <summary>
		///	The <c>Contributions</c> value defines the Swissdec tag <c>Contributions</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Contributions")]
		Contributions,
		
		/// <summary>
		///	The <c>ContributionsBvgLppCode</c> value defines the Swissdec tag <c>Contributions-BVG-LPP-Code</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Contributions-BVG-LPP-Code")]
		ContributionsBvgLppCode,
		
		/// <summary>
		///	The <c>ContactPerson</c> value defines the Swissdec tag <c>ContactPerson</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:ContactPerson")]
		ContactPerson,
		
		/// <summary>
		///	The <c>Correction</c> value defines the Swissdec tag <c>Correction</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Correction")]
		Correction,
		
		/// <summary>
		///	The <c>CorrectionMonth</c> value defines the Swissdec tag <c>CorrectionMonth</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:CorrectionMonth")]
		CorrectionMonth,
		
		/// <summary>
		///	The <c>Country</c> value defines the Swissdec tag <c>Country</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Country")]
		Country,
		
		/// <summary>
		///	The <c>CreationDate</c> value defines the Swissdec tag <c>CreationDate</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:CreationDate")]
		CreationDate,
		
		/// <summary>
		///	The <c>CurrentConfirmed</c> value defines the Swissdec tag <c>CurrentConfirmed</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:CurrentConfirmed")]
		CurrentConfirmed,
		
		/// <summary>
		///	The <c>CurrentMonth</c> value defines the Swissdec tag <c>CurrentMonth</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:CurrentMonth")]
		CurrentMonth,
		
		/// <summary>
		///	The <c>CustomerIdentity</c> value defines the Swissdec tag <c>CustomerIdentity</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"CustomerIdentity")]
		CustomerIdentity,
		
		/// <summary>
		///	The <c>Date</c> value defines the Swissdec tag <c>Date</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Date")]
		Date,
		
		/// <summary>
		///	The <c>DateOfBirth</c> value defines the Swissdec tag <c>DateOfBirth</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"DateOfBirth")]
		DateOfBirth,
		
		/// <summary>
		///	The <c>DeclarationCategory</c> value defines the Swissdec tag <c>DeclarationCategory</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:DeclarationCategory")]
		DeclarationCategory,
		
		/// <summary>
		///	The <c>DegreeOfRelationship</c> value defines the Swissdec tag <c>DegreeOfRelationship</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"DegreeOfRelationship")]
		DegreeOfRelationship,
		
		/// <summary>
		///	The <c>Delegate</c> value defines the Swissdec tag <c>Delegate</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Delegate")]
		Delegate,
		
		/// <summary>
		///	The <c>Description</c> value defines the Swissdec tag <c>Description</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Description")]
		Description,
		
		/// <summary>
		///	The <c>DescriptionCode</c> value defines the Swissdec tag <c>DescriptionCode</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"DescriptionCode")]
		DescriptionCode,
		
		/// <summary>
		///	The <c>DetailsAvailable</c> value defines the Swissdec tag <c>DetailsAvailable</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"DetailsAvailable")]
		DetailsAvailable,
		
		/// <summary>
		///	The <c>EmailAddress</c> value defines the Swissdec tag <c>EmailAddress</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:EmailAddress")]
		EmailAddress,
		
		/// <summary>
		///	The <c>EmployeeContribution</c> value defines the Swissdec tag <c>EmployeeContribution</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"EmployeeContribution")]
		EmployeeContribution,
		
		/// <summary>
		///	The <c>EmployerContribution</c> value defines the Swissdec tag <c>EmployerContribution</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"EmployerContribution")]
		EmployerContribution,
		
		/// <summary>
		///	The <c>EmployeeNumber</c> value defines the Swissdec tag <c>EmployeeNumber</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"EmployeeNumber")]
		EmployeeNumber,
		
		/// <summary>
		///	The <c>EndingSalutation</c> value defines the Swissdec tag <c>EndingSalutation</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:EndingSalutation")]
		EndingSalutation,
		
		/// <summary>
		///	The <c>Entry</c> value defines the Swissdec tag <c>Entry</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Entry")]
		Entry,
		
		/// <summary>
		///	The <c>EntryDate</c> value defines the Swissdec tag <c>EntryDate</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:EntryDate")]
		EntryDate,
		
		/// <summary>
		///	The <c>FakCaf</c> value defines the Swissdec tag <c>FAK-CAF</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"0:CAF;-1:FAK;-2:FAKCAF")]
		[Alririo.ComponentModel.RTag(@"FAK-CAF")]
		FakCaf,
		
		/// <summary>
		///	The <c>FakCafBranchNumber</c> value defines the Swissdec tag <c>FAK-CAF-BranchNumber</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"FAK-CAF-BranchNumber")]
		FakCafBranchNumber,
		
		/// <summary>
		///	The <c>FakCafCustomerNumber</c> value defines the Swissdec tag <c>FAK-CAF-CustomerNumber</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"FAK-CAF-CustomerNumber")]
		FakCafCustomerNumber,
		
		/// <summary>
		///	The <c>FakCafSubNumber</c> value defines the Swissdec tag <c>FAK-CAF-SubNumber</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"FAK-CAF-SubNumber")]
		FakCafSubNumber,
		
		/// <summary>
		///	The <c>FakCafSalaries</c> value defines the Swissdec tag <c>FAK-CAF-Salaries</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"FAK-CAF-Salaries")]
		FakCafSalaries,
		
		/// <summary>
		///	The <c>FakCafSalary</c> value defines the Swissdec tag <c>FAK-CAF-Salary</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"FAK-CAF-Salary")]
		FakCafSalary,
		
		/// <summary>
		///	The <c>FakCafTotals</c> value defines the Swissdec tag <c>FAK-CAF-Totals</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"FAK-CAF-Totals")]
		FakCafTotals,
		
		/// <summary>
		///	The <c>FemaleTotal</c> value defines the Swissdec tag <c>Female-Total</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Female-Total")]
		FemaleTotal,
		
		/// <summary>
		///	The <c>FemaleTotals</c> value defines the Swissdec tag <c>Female-Totals</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Female-Totals")]
		FemaleTotals,
		
		/// <summary>
		///	The <c>FirstName</c> value defines the Swissdec tag <c>Firstname</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Firstname")]
		FirstName,
		
		/// <summary>
		///	The <c>From</c> value defines the Swissdec tag <c>from</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:from")]
		From,
		
		/// <summary>
		///	The <c>GeneralSalaryDeclarationDescription</c> value defines the Swissdec tag <c>GeneralSalaryDeclarationDescription</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"GeneralSalaryDeclarationDescription")]
		GeneralSalaryDeclarationDescription,
		
		/// <summary>
		///	The <c>GeneralValidAsOf</c> value defines the Swissdec tag <c>GeneralValidAsOf</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"GeneralValidAsOf")]
		GeneralValidAsOf,
		
		/// <summary>
		///	The <c>HrRcName</c> value defines the Swissdec tag <c>HR-RC-Name</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"HR-RC-Name")]
		HrRcName,
		
		/// <summary>
		///	The <c>Identical</c> value defines the Swissdec tag <c>Identical</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Identical")]
		Identical,
		
		/// <summary>
		///	The <c>Identified</c> value defines the Swissdec tag <c>Identified</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Identified")]
		Identified,
		
		/// <summary>
		///	The <c>Info</c> value defines the Swissdec tag <c>Info</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Info")]
		Info,
		
		/// <summary>
		///	The <c>Institution</c> value defines the Swissdec tag <c>Institution</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Institution")]
		Institution,
		
		/// <summary>
		///	The <c>Institutions</c> value defines the Swissdec tag <c>Institutions</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"..4:Insurances")]
		[Alririo.ComponentModel.RTag(@"4..:Institutions")]
		Institutions,
		
		/// <summary>
		///	The <c>InsuranceCompanyName</c> value defines the Swissdec tag <c>InsuranceCompanyName</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"InsuranceCompanyName")]
		InsuranceCompanyName,
		
		/// <summary>
		///	The <c>InsuranceId</c> value defines the Swissdec tag <c>InsuranceID</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"InsuranceID")]
		InsuranceId,
		
		/// <summary>
		///	The <c>Key</c> value defines the Swissdec tag <c>Key</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Key")]
		Key,
		
		/// <summary>
		///	The <c>KtgAmc</c> value defines the Swissdec tag <c>KTG-AMC</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"0:IJM;-1:AMC;-2:KTG;-3:KTGAMC")]
		[Alririo.ComponentModel.RTag(@"KTG-AMC")]
		KtgAmc,
		
		/// <summary>
		///	The <c>KtgAmcCategoryTotal</c> value defines the Swissdec tag <c>KTG-AMC-CategoryTotal</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:KTG-AMC-CategoryTotal")]
		KtgAmcCategoryTotal,
		
		/// <summary>
		///	The <c>KtgAmcCategoryTotals</c> value defines the Swissdec tag <c>KTG-AMC-CategoryTotals</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:KTG-AMC-CategoryTotals")]
		KtgAmcCategoryTotals,
		
		/// <summary>
		///	The <c>KtgAmcMasterTotal</c> value defines the Swissdec tag <c>KTG-AMC-MasterTotal</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:KTG-AMC-MasterTotal")]
		KtgAmcMasterTotal,
		
		/// <summary>
		///	The <c>KtgAmcSalaries</c> value defines the Swissdec tag <c>KTG-AMC-Salaries</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"KTG-AMC-Salaries")]
		KtgAmcSalaries,
		
		/// <summary>
		///	The <c>KtgAmcSalary</c> value defines the Swissdec tag <c>KTG-AMC-Salary</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"KTG-AMC-Salary")]
		KtgAmcSalary,
		
		/// <summary>
		///	The <c>KtgAmcTotals</c> value defines the Swissdec tag <c>KTG-AMC-Totals</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"KTG-AMC-Totals")]
		KtgAmcTotals,
		
		/// <summary>
		///	The <c>LanguageCode</c> value defines the Swissdec tag <c>LanguageCode</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:LanguageCode")]
		LanguageCode,
		
		/// <summary>
		///	The <c>LastName</c> value defines the Swissdec tag <c>Lastname</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Lastname")]
		LastName,
		
		/// <summary>
		///	The <c>LeaveEntitlement</c> value defines the Swissdec tag <c>LeaveEntitlement</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"LeaveEntitlement")]
		LeaveEntitlement,
		
		/// <summary>
		///	The <c>Link</c> value defines the Swissdec tag <c>Link</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Link")]
		Link,
		
		/// <summary>
		///	The <c>Locality</c> value defines the Swissdec tag <c>Locality</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Locality")]
		Locality,
		
		/// <summary>
		///	The <c>MaleTotal</c> value defines the Swissdec tag <c>Male-Total</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Male-Total")]
		MaleTotal,
		
		/// <summary>
		///	The <c>MaleTotals</c> value defines the Swissdec tag <c>Male-Totals</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Male-Totals")]
		MaleTotals,
		
		/// <summary>
		///	The <c>ManualMutationRequiredFrom</c> value defines the Swissdec tag <c>ManualMutationRequiredFrom</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"ManualMutationRequiredFrom")]
		ManualMutationRequiredFrom,
		
		/// <summary>
		///	The <c>MappedFrom</c> value defines the Swissdec tag <c>MappedFrom</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"MappedFrom")]
		MappedFrom,
		
		/// <summary>
		///	The <c>Missing</c> value defines the Swissdec tag <c>Missing</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Missing")]
		Missing,
		
		/// <summary>
		///	The <c>Mutation</c> value defines the Swissdec tag <c>Mutation</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Mutation")]
		Mutation,
		
		/// <summary>
		///	The <c>Month</c> value defines the Swissdec tag <c>Month</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Month")]
		Month,
		
		/// <summary>
		///	The <c>MunicipalityId</c> value defines the Swissdec tag <c>MunicipalityID</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:MunicipalityID")]
		MunicipalityId,
		
		/// <summary>
		///	The <c>Name</c> value defines the Swissdec tag <c>Name</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Name")]
		Name,
		
		/// <summary>
		///	The <c>Nationality</c> value defines the Swissdec tag <c>Nationality</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Nationality")]
		Nationality,
		
		/// <summary>
		///	The <c>NbuBuAnpApTotal</c> value defines the Swissdec tag <c>NBU-BU-ANP-AP-Total</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:NBU-BU-ANP-AP-Total")]
		NbuBuAnpApTotal,
		
		/// <summary>
		///	The <c>New</c> value defines the Swissdec tag <c>New</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:New")]
		New,
		
		/// <summary>
		///	The <c>NoContributionsAvailable</c> value defines the Swissdec tag <c>NoContributionsAvailable</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"NoContributionsAvailable")]
		NoContributionsAvailable,
		
		/// <summary>
		///	The <c>Notification</c> value defines the Swissdec tag <c>Notification</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Notification")]
		Notification,
		
		/// <summary>
		///	The <c>NumberOfAhvAvsSalaryTags</c> value defines the Swissdec tag <c>NumberOf-AHV-AVS-Salary-Tags</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"NumberOf-AHV-AVS-Salary-Tags")]
		NumberOfAhvAvsSalaryTags,
		
		/// <summary>
		///	The <c>NumberOfBvgLppSalaryTags</c> value defines the Swissdec tag <c>NumberOf-BVG-LPP-Salary-Tags</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"NumberOf-BVG-LPP-Salary-Tags")]
		NumberOfBvgLppSalaryTags,
		
		/// <summary>
		///	The <c>NumberOfFakCafSalaryTags</c> value defines the Swissdec tag <c>NumberOf-FAK-CAF-Salary-Tags</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"NumberOf-FAK-CAF-Salary-Tags")]
		NumberOfFakCafSalaryTags,
		
		/// <summary>
		///	The <c>NumberOfKtgAmcSalaryTags</c> value defines the Swissdec tag <c>NumberOf-KTG-AMC-Salary-Tags</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"NumberOf-KTG-AMC-Salary-Tags")]
		NumberOfKtgAmcSalaryTags,
		
		/// <summary>
		///	The <c>NumberOfPersonTags</c> value defines the Swissdec tag <c>NumberOf-Person-Tags</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:NumberOf-Person-Tags")]
		NumberOfPersonTags,
		
		/// <summary>
		///	The <c>NumberOfStatisticSalaryTags</c> value defines the Swissdec tag <c>NumberOf-StatisticSalary-Tags</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"NumberOf-StatisticSalary-Tags")]
		NumberOfStatisticSalaryTags,
		
		/// <summary>
		///	The <c>NumberOfTaxAnnuityTags</c> value defines the Swissdec tag <c>NumberOf-TaxAnnuity-Tags</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"NumberOf-TaxAnnuity-Tags")]
		NumberOfTaxAnnuityTags,
		
		/// <summary>
		///	The <c>NumberOfTaxAtSourceSalaryTags</c> value defines the Swissdec tag <c>NumberOf-TaxAtSourceSalary-Tags</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:NumberOf-TaxAtSourceSalary-Tags")]
		NumberOfTaxAtSourceSalaryTags,
		
		/// <summary>
		///	The <c>NumberOfTaxSalaryTags</c> value defines the Swissdec tag <c>NumberOf-TaxSalary-Tags</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"NumberOf-TaxSalary-Tags")]
		NumberOfTaxSalaryTags,
		
		/// <summary>
		///	The <c>NumberOfUvgLaaSalaryTags</c> value defines the Swissdec tag <c>NumberOf-UVG-LAA-Salary-Tags</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"NumberOf-UVG-LAA-Salary-Tags")]
		NumberOfUvgLaaSalaryTags,
		
		/// <summary>
		///	The <c>NumberOfUvgzLaacSalaryTags</c> value defines the Swissdec tag <c>NumberOf-UVGZ-LAAC-Salary-Tags</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"NumberOf-UVGZ-LAAC-Salary-Tags")]
		NumberOfUvgzLaacSalaryTags,
		
		/// <summary>
		///	The <c>NumberOfFemalePersons</c> value defines the Swissdec tag <c>NumberOfFemalePersons</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:NumberOfFemalePersons")]
		NumberOfFemalePersons,
		
		/// <summary>
		///	The <c>NumberOfMalePersons</c> value defines the Swissdec tag <c>NumberOfMalePersons</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:NumberOfMalePersons")]
		NumberOfMalePersons,
		
		/// <summary>
		///	The <c>Old</c> value defines the Swissdec tag <c>Old</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Old")]
		Old,
		
		/// <summary>
		///	The <c>Owner</c> value defines the Swissdec tag <c>Owner</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Owner")]
		Owner,
		
		/// <summary>
		///	The <c>Password</c> value defines the Swissdec tag <c>Password</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Password")]
		Password,
		
		/// <summary>
		///	The <c>Particulars</c> value defines the Swissdec tag <c>Particulars</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Particulars")]
		Particulars,
		
		/// <summary>
		///	The <c>PayrollUnit</c> value defines the Swissdec tag <c>PayrollUnit</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"PayrollUnit")]
		PayrollUnit,
		
		/// <summary>
		///	The <c>Period</c> value defines the Swissdec tag <c>Period</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Period")]
		Period,
		
		/// <summary>
		///	The <c>Person</c> value defines the Swissdec tag <c>Person</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Person")]
		Person,
		
		/// <summary>
		///	The <c>Persons</c> value defines the Swissdec tag <c>Persons</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Persons")]
		Persons,
		
		/// <summary>
		///	The <c>PhoneNumber</c> value defines the Swissdec tag <c>PhoneNumber</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:PhoneNumber")]
		PhoneNumber,
		
		/// <summary>
		///	The <c>Postbox</c> value defines the Swissdec tag <c>Postbox</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Postbox")]
		Postbox,
		
		/// <summary>
		///	The <c>Process</c> value defines the Swissdec tag <c>Process</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Process")]
		Process,
		
		/// <summary>
		///	The <c>ProofOfInsurance</c> value defines the Swissdec tag <c>ProofOfInsurance</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:ProofOfInsurance")]
		ProofOfInsurance,
		
		/// <summary>
		///	The <c>QualityLevel</c> value defines the Swissdec tag <c>QualityLevel</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"QualityLevel")]
		QualityLevel,
		
		/// <summary>
		///	The <c>Reason</c> value defines the Swissdec tag <c>Reason</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Reason")]
		Reason,
		
		/// <summary>
		///	The <c>ResidenceCanton</c> value defines the Swissdec tag <c>ResidenceCanton</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"ResidenceCanton")]
		ResidenceCanton,
		
		/// <summary>
		///	The <c>ResidenceCategory</c> value defines the Swissdec tag <c>ResidenceCategory</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"ResidenceCategory")]
		ResidenceCategory,
		
		/// <summary>
		///	The <c>Reversal</c> value defines the Swissdec tag <c>Reversal</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Reversal")]
		Reversal,
		
		/// <summary>
		///	The <c>Row</c> value defines the Swissdec tag <c>row</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:row")]
		Row,
		
		/// <summary>
		///	The <c>SalaryCounters</c> value defines the Swissdec tag <c>SalaryCounters</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"SalaryCounters")]
		SalaryCounters,
		
		/// <summary>
		///	The <c>SalaryTotals</c> value defines the Swissdec tag <c>SalaryTotals</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"SalaryTotals")]
		SalaryTotals,
		
		/// <summary>
		///	The <c>Sex</c> value defines the Swissdec tag <c>Sex</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Sex")]
		Sex,
		
		/// <summary>
		///	The <c>SingleParent</c> value defines the Swissdec tag <c>SingleParent</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"SingleParent")]
		SingleParent,
		
		/// <summary>
		///	The <c>SocialInsuranceIdentification</c> value defines the Swissdec tag <c>Social-InsuranceIdentification</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Social-InsuranceIdentification")]
		SocialInsuranceIdentification,
		
		/// <summary>
		///	The <c>Staff</c> value defines the Swissdec tag <c>Staff</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Staff")]
		Staff,
		
		/// <summary>
		///	The <c>StartingSalutation</c> value defines the Swissdec tag <c>StartingSalutation</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:StartingSalutation")]
		StartingSalutation,
		
		/// <summary>
		///	The <c>Statistic</c> value defines the Swissdec tag <c>Statistic</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"..4:SwissFederalStatisticalOffice")]
		[Alririo.ComponentModel.RTag(@"0:OFS;-1:STATISTIC")]
		[Alririo.ComponentModel.RTag(@"4..:Statistic")]
		Statistic,
		
		/// <summary>
		///	The <c>StatisticSalaries</c> value defines the Swissdec tag <c>StatisticSalaries</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"StatisticSalaries")]
		StatisticSalaries,
		
		/// <summary>
		///	The <c>StatisticSalary</c> value defines the Swissdec tag <c>StatisticSalary</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"StatisticSalary")]
		StatisticSalary,
		
		/// <summary>
		///	The <c>Status</c> value defines the Swissdec tag <c>Status</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Status")]
		Status,
		
		/// <summary>
		///	The <c>Street</c> value defines the Swissdec tag <c>Street</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Street")]
		Street,
		
		/// <summary>
		///	The <c>Subject</c> value defines the Swissdec tag <c>Subject</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Subject")]
		Subject,
		
		/// <summary>
		///	The <c>SuvaCustomerNumber</c> value defines the Swissdec tag <c>SuvaCustomerNumber</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"..4:SuvaCustomerNumber")]
		SuvaCustomerNumber,
		
		/// <summary>
		///	The <c>SuvaSubNumber</c> value defines the Swissdec tag <c>SuvaSubNumber</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"..4:SuvaSubNumber")]
		SuvaSubNumber,
		
		/// <summary>
		///	The <c>SvAsAhvAvsNumber</c> value defines the Swissdec tag <c>SV-AS-AHV-AVS-Number</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"SV-AS-AHV-AVS-Number")]
		SvAsAhvAvsNumber,
		
		/// <summary>
		///	The <c>SvAsNumber</c> value defines the Swissdec tag <c>SV-AS-Number</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"SV-AS-Number")]
		SvAsNumber,
		
		/// <summary>
		///	The <c>Tax</c> value defines the Swissdec tag <c>Tax</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"..4:CantonalTaxAdministration")]
		[Alririo.ComponentModel.RTag(@"0:ACI;-1:TAX")]
		[Alririo.ComponentModel.RTag(@"4..:Tax")]
		Tax,
		
		/// <summary>
		///	The <c>TaxableEarning</c> value defines the Swissdec tag <c>TaxableEarning</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:TaxableEarning")]
		TaxableEarning,
		
		/// <summary>
		///	The <c>TaxAnnuity</c> value defines the Swissdec tag <c>TaxAnnuity</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"TaxAnnuity")]
		TaxAnnuity,
		
		/// <summary>
		///	The <c>TaxAtSource</c> value defines the Swissdec tag <c>TaxAtSource</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"0:IS;-1:TAXATSOURCE")]
		[Alririo.ComponentModel.RTag(@"4..:TaxAtSource")]
		TaxAtSource,
		
		/// <summary>
		///	The <c>TaxAtSourceCanton</c> value defines the Swissdec tag <c>TaxAtSourceCanton</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:TaxAtSourceCanton")]
		TaxAtSourceCanton,
		
		/// <summary>
		///	The <c>TaxAtSourceCategory</c> value defines the Swissdec tag <c>TaxAtSourceCategory</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:TaxAtSourceCategory")]
		TaxAtSourceCategory,
		
		/// <summary>
		///	The <c>TaxAtSourceCode</c> value defines the Swissdec tag <c>TaxAtSourceCode</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:TaxAtSourceCode")]
		TaxAtSourceCode,
		
		/// <summary>
		///	The <c>TaxAtSourceMunicipalityId</c> value defines the Swissdec tag <c>TaxAtSourceMunicipalityID</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:TaxAtSourceMunicipalityID")]
		TaxAtSourceMunicipalityId,
		
		/// <summary>
		///	The <c>TaxAtSourceSalaries</c> value defines the Swissdec tag <c>TaxAtSourceSalaries</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:TaxAtSourceSalaries")]
		TaxAtSourceSalaries,
		
		/// <summary>
		///	The <c>TaxAtSourceSalary</c> value defines the Swissdec tag <c>TaxAtSourceSalary</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:TaxAtSourceSalary")]
		TaxAtSourceSalary,
		
		/// <summary>
		///	The <c>TaxAtSourceTotals</c> value defines the Swissdec tag <c>TaxAtSourceTotals</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:TaxAtSourceTotals")]
		TaxAtSourceTotals,
		
		/// <summary>
		///	The <c>TaxSalaries</c> value defines the Swissdec tag <c>TaxSalaries</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"TaxSalaries")]
		TaxSalaries,
		
		/// <summary>
		///	The <c>TaxSalary</c> value defines the Swissdec tag <c>TaxSalary</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"TaxSalary")]
		TaxSalary,
		
		/// <summary>
		///	The <c>Text</c> value defines the Swissdec tag <c>Text</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Text")]
		Text,
		
		/// <summary>
		///	The <c>ThirdPartyContribution</c> value defines the Swissdec tag <c>ThirdPartyContribution</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"ThirdPartyContribution")]
		ThirdPartyContribution,
		
		/// <summary>
		///	The <c>Total</c> value defines the Swissdec tag <c>Total</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Total")]
		Total,
		
		/// <summary>
		///	The <c>TotalAhvAvsIncomes</c> value defines the Swissdec tag <c>Total-AHV-AVS-Incomes</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Total-AHV-AVS-Incomes")]
		TotalAhvAvsIncomes,
		
		/// <summary>
		///	The <c>TotalAhvAvsOpen</c> value defines the Swissdec tag <c>Total-AHV-AVS-Open</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Total-AHV-AVS-Open")]
		TotalAhvAvsOpen,
		
		/// <summary>
		///	The <c>TotalAlvAcIncomes</c> value defines the Swissdec tag <c>Total-ALV-AC-Incomes</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Total-ALV-AC-Incomes")]
		TotalAlvAcIncomes,
		
		/// <summary>
		///	The <c>TotalAlvAcOpen</c> value defines the Swissdec tag <c>Total-ALV-AC-Open</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Total-ALV-AC-Open")]
		TotalAlvAcOpen,
		
		/// <summary>
		///	The <c>TotalAlvzAcsIncomes</c> value defines the Swissdec tag <c>Total-ALVZ-ACS-Incomes</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Total-ALVZ-ACS-Incomes")]
		TotalAlvzAcsIncomes,
		
		/// <summary>
		///	The <c>TotalCommission</c> value defines the Swissdec tag <c>TotalCommission</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:TotalCommission")]
		TotalCommission,
		
		/// <summary>
		///	The <c>TotalFakCafPerCanton</c> value defines the Swissdec tag <c>Total-FAK-CAF-PerCanton</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Total-FAK-CAF-PerCanton")]
		TotalFakCafPerCanton,
		
		/// <summary>
		///	The <c>TotalFakCafContributorySalary</c> value defines the Swissdec tag <c>Total-FAK-CAF-ContributorySalary</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Total-FAK-CAF-ContributorySalary")]
		TotalFakCafContributorySalary,
		
		/// <summary>
		///	The <c>TotalFakCafFamilyIncomeSupplement</c> value defines the Swissdec tag <c>Total-FAK-CAF-FamilyIncomeSupplement</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Total-FAK-CAF-FamilyIncomeSupplement")]
		TotalFakCafFamilyIncomeSupplement,
		
		/// <summary>
		///	The <c>TotalFlgLfaIncomes</c> value defines the Swissdec tag <c>Total-FLG-LFA-Incomes</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Total-FLG-LFA-Incomes")]
		TotalFlgLfaIncomes,
		
		/// <summary>
		///	The <c>TotalMonth</c> value defines the Swissdec tag <c>TotalMonth</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:TotalMonth")]
		TotalMonth,
		
		/// <summary>
		///	The <c>TotalTaxableEarning</c> value defines the Swissdec tag <c>TotalTaxableEarning</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:TotalTaxableEarning")]
		TotalTaxableEarning,
		
		/// <summary>
		///	The <c>TotalTaxAtSource</c> value defines the Swissdec tag <c>TotalTaxAtSource</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:TotalTaxAtSource")]
		TotalTaxAtSource,
		
		/// <summary>
		///	The <c>TotalYear</c> value defines the Swissdec tag <c>TotalYear</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:TotalYear")]
		TotalYear,
		
		/// <summary>
		///	The <c>UidEhra</c> value defines the Swissdec tag <c>UID-EHRA</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"UID-EHRA")]
		UidEhra,
		
		/// <summary>
		///	The <c>UidBfs</c> value defines the Swissdec tag <c>UID-BFS</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"UID-BFS")]
		UidBfs,
		
		/// <summary>
		///	The <c>Unknown</c> value defines the Swissdec tag <c>Unknown</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Unknown")]
		Unknown,
		
		/// <summary>
		///	The <c>Until</c> value defines the Swissdec tag <c>until</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:until")]
		Until,
		
		/// <summary>
		///	The <c>UvgLaa</c> value defines the Swissdec tag <c>UVG-LAA</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"0:LAA;-1:UVG;-2:UVGLAA")]
		[Alririo.ComponentModel.RTag(@"UVG-LAA")]
		UvgLaa,
		
		/// <summary>
		///	The <c>UvgLaaBranchTotal</c> value defines the Swissdec tag <c>UVG-LAA-BranchTotal</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:UVG-LAA-BranchTotal")]
		UvgLaaBranchTotal,
		
		/// <summary>
		///	The <c>UvgLaaBranchTotals</c> value defines the Swissdec tag <c>UVG-LAA-BranchTotals</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:UVG-LAA-BranchTotals")]
		UvgLaaBranchTotals,
		
		/// <summary>
		///	The <c>UvgLaaMasterTotal</c> value defines the Swissdec tag <c>UVG-LAA-MasterTotal</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:UVG-LAA-MasterTotal")]
		UvgLaaMasterTotal,
		
		/// <summary>
		///	The <c>UvgLaaSalaries</c> value defines the Swissdec tag <c>UVG-LAA-Salaries</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"UVG-LAA-Salaries")]
		UvgLaaSalaries,
		
		/// <summary>
		///	The <c>UvgLaaSalary</c> value defines the Swissdec tag <c>UVG-LAA-Salary</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"UVG-LAA-Salary")]
		UvgLaaSalary,
		
		/// <summary>
		///	The <c>UvgLaaSuva</c> value defines the Swissdec tag <c>UVG-LAA-Suva</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"0:Suva;-1:UVGSUVA;-2:LAASUVA;-3:UVGLAASUVA")]
		[Alririo.ComponentModel.RTag(@"UVG-LAA-Suva")]
		UvgLaaSuva,
		
		/// <summary>
		///	The <c>UvgLaaTotals</c> value defines the Swissdec tag <c>UVG-LAA-Totals</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"UVG-LAA-Totals")]
		UvgLaaTotals,
		
		/// <summary>
		///	The <c>UvgzLaac</c> value defines the Swissdec tag <c>UVGZ-LAAC</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"0:LAAC;-1:UVGZ;-2:UVGZLAAC")]
		[Alririo.ComponentModel.RTag(@"UVGZ-LAAC")]
		UvgzLaac,
		
		/// <summary>
		///	The <c>UvgzLaacCategoryTotal</c> value defines the Swissdec tag <c>UVGZ-LAAC-CategoryTotal</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:UVGZ-LAAC-CategoryTotal")]
		UvgzLaacCategoryTotal,
		
		/// <summary>
		///	The <c>UvgzLaacCategoryTotals</c> value defines the Swissdec tag <c>UVGZ-LAAC-CategoryTotals</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:UVGZ-LAAC-CategoryTotals")]
		UvgzLaacCategoryTotals,
		
		/// <summary>
		///	The <c>UvgzLaacMasterTotal</c> value defines the Swissdec tag <c>UVGZ-LAAC-MasterTotal</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:UVGZ-LAAC-MasterTotal")]
		UvgzLaacMasterTotal,
		
		/// <summary>
		///	The <c>UvgzLaacSalaries</c> value defines the Swissdec tag <c>UVGZ-LAAC-Salaries</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"UVGZ-LAAC-Salaries")]
		UvgzLaacSalaries,
		
		/// <summary>
		///	The <c>UvgzLaacSalary</c> value defines the Swissdec tag <c>UVGZ-LAAC-Salary</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"UVGZ-LAAC-Salary")]
		UvgzLaacSalary,
		
		/// <summary>
		///	The <c>UvgzLaacTotals</c> value defines the Swissdec tag <c>UVGZ-LAAC-Totals</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"UVGZ-LAAC-Totals")]
		UvgzLaacTotals,
		
		/// <summary>
		///	The <c>ValidAsOf</c> value defines the Swissdec tag <c>ValidAsOf</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"ValidAsOf")]
		ValidAsOf,
		
		/// <summary>
		///	The <c>Warning</c> value defines the Swissdec tag <c>Warning</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Warning")]
		Warning,
		
		/// <summary>
		///	The <c>Withdrawal</c> value defines the Swissdec tag <c>Withdrawal</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"4..:Withdrawal")]
		Withdrawal,
		
		/// <summary>
		///	The <c>WithdrawalDate</c> value defines the Swissdec tag <c>WithdrawalDate</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"WithdrawalDate")]
		WithdrawalDate,
		
		/// <summary>
		///	The <c>Work</c> value defines the Swissdec tag <c>Work</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Work")]
		Work,
		
		/// <summary>
		///	The <c>WorkingTime</c> value defines the Swissdec tag <c>WorkingTime</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"WorkingTime")]
		WorkingTime,
		
		/// <summary>
		///	The <c>Workplace</c> value defines the Swissdec tag <c>Workplace</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"Workplace")]
		Workplace,
		
		/// <summary>
		///	The <c>WorkplaceCanton</c> value defines the Swissdec tag <c>WorkplaceCanton</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"..4:WorkplaceCanton")]
		WorkplaceCanton,
		
		/// <summary>
		///	The <c>YearsOfService</c> value defines the Swissdec tag <c>YearsOfService</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"..4:YearsOfService")]
		YearsOfService,
		
		/// <summary>
		///	The <c>ZipCode</c> value defines the Swissdec tag <c>ZIP-Code</c>.
		/// </summary>
		[Alririo.ComponentModel.RTag(@"ZIP-Code")]
		ZipCode,
	}
}
