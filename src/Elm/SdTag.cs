/*
 * Maps the element names of a salary declaration schema to enum members. Each member carries an
 * RTag attribute holding the exact tag text. The enum type itself carries two RTag attributes that
 * pair the prefixes 4 and 5 with namespace strings. Tag text can't be derived from member names,
 * because hyphens are dropped and case differs ("UID-BFS" becomes UidBfs, "row" becomes Row), so
 * any lookup from text to member has to go through the attributes. Some members add a "5..:"
 * prefix or a second, semicolon-separated RTag; how these are read is up to the code that reads
 * RTag.
 */
using Alririo.ComponentModel;
using Alririo.Text;

namespace Elm
{
   /* ▼enum */
   [RTag("4:http:://www.swissdec.ch/schema/sd/20130514/SalaryDeclaration")]
   [RTag("5:http:://www.swissdec.ch/schema/sd/20200220/SalaryDeclaration")]
   public enum SdTag
   {
      /// <summary>
      /// Declared first and without an RTag, so it has the value 0, which is what default(SdTag)
      /// and an unassigned field of this type yield. Since it has no tag text, matching on text
      /// can't produce it. Inserting members above or between others renumbers every later member,
      /// which matters wherever these values are stored or compared as integers.
      /// </summary>
      UnknownDomain,
      [RTag("AccountingPeriod")]
      AccountingPeriod,
      [RTag("AccountingTime")]
      AccountingTime,
      /// <summary>
      /// Carries two RTag attributes: the plain tag text "AHV-AVS", and a semicolon-separated list
      /// whose entries are keyed 0, -1 and -2 ("0:AVS", "-1:AHV", "-2:AHVAVS"). The same
      /// two-attribute form recurs on BvgLpp, FakCaf, KtgAmc, Statistic, Tax, TaxAtSource, UvgLaa
      /// and UvgzLaac, each with the keyed list and the plain tag as separate attributes.
      /// </summary>
      [RTag("0:AVS;-1:AHV;-2:AHVAVS")]
      [RTag("AHV-AVS")]
      AhvAvs,
      [RTag("AHV-AVS-Salaries")]
      AhvAvsSalaries,
      [RTag("AHV-AVS-Totals")]
      AhvAvsTotals,
      [RTag("AHV-AVS-Salary")]
      AhvAvsSalary,
      [RTag("AK-CC-BranchNumber")]
      AkCcBranchNumber,
      [RTag("AK-CC-CustomerNumber")]
      AkCcCustomerNumber,
      [RTag("AK-CC-SubNumber")]
      AkCcSubNumber,
      [RTag("AscertainedTaxableEarning")]
      AscertainedTaxableEarning,
      [RTag("AutomaticMutationPossibleFrom")]
      AutomaticMutationPossibleFrom,
      [RTag("AutomaticMutationProcessedFrom")]
      AutomaticMutationProcessedFrom,
      [RTag("AwaitCorrectionFromCompany")]
      AwaitCorrectionFromCompany,
      [RTag("BranchIdentifier")]
      BranchIdentifier,
      [RTag("BU-AP-Total")]
      BuApTotal,
      [RTag("0:LPP;-1:BVG;-2:BVGLPP")]
      [RTag("BVG-LPP")]
      BvgLpp,
      [RTag("BVG-LPP-AnnualBasis")]
      BvgLppAnnualBasis,
      [RTag("BVG-LPP-Code")]
      BvgLppCode,
      /// <summary>
      /// The "5..:" prefix ties this tag to the number 5, the same number that prefixes the second
      /// namespace attribute on the enum type. Members without a prefix carry only the bare tag
      /// text. The prefix recurs on Descriptions, DeclarationIncomplete, Finished, NoneWithReason,
      /// Reject, ResidenceAbroadCountry, OwnershipRightDetail and the TaxCrossborder group.
      /// </summary>
      [RTag("5..:BVG-LPP-Insurance")]
      BvgLppInsurance,
      [RTag("BVG-LPP-PeriodSalary")]
      BvgLppPeriodSalary,
      [RTag("BVG-LPP-Salaries")]
      BvgLppSalaries,
      [RTag("BVG-LPP-Salary")]
      BvgLppSalary,
      [RTag("BVG-LPP-Totals")]
      BvgLppTotals,
      [RTag("CantonID")]
      CantonId,
      [RTag("CategoryCode")]
      CategoryCode,
      [RTag("CategoryOpen")]
      CategoryOpen,
      [RTag("CategoryPredefined")]
      CategoryPredefined,
      [RTag("CodeDescription")]
      CodeDescription,
      [RTag("Comment")]
      Comment,
      [RTag("Company")]
      Company,
      [RTag("CompanyDescription")]
      CompanyDescription,
      [RTag("CompensationOffice")]
      CompensationOffice,
      [RTag("ContractIdentity")]
      ContractIdentity,
      [RTag("Contribution")]
      Contribution,
      [RTag("Contributions")]
      Contributions,
      [RTag("Contributions-BVG-LPP-Code")]
      ContributionsBvgLppCode,
      [RTag("ContactPerson")]
      ContactPerson,
      [RTag("Correction")]
      Correction,
      [RTag("CorrectionMonth")]
      CorrectionMonth,
      [RTag("CreationDate")]
      CreationDate,
      [RTag("CorrectionConfirmed")]
      CorrectionConfirmed,
      [RTag("CurrentMonth")]
      CurrentMonth,
      [RTag("CustomerIdentity")]
      CustomerIdentity,
      [RTag("Date")]
      Date,
      [RTag("DeclarationCategory")]
      DeclarationCategory,
      [RTag("5..:DeclarationIncomplete")]
      DeclarationIncomplete,
      [RTag("Delegate")]
      Delegate,
      [RTag("Description")]
      Description,
      [RTag("5..:Descriptions")]
      Descriptions,
      [RTag("DetailsAvailable")]
      DetailsAvailable,
      [RTag("EmployeeContribution")]
      EmployeeContribution,
      [RTag("EmployerContribution")]
      EmployerContribution,
      [RTag("EndingSalutation")]
      EndingSalutation,
      [RTag("Entry")]
      Entry,
      [RTag("0:CAF;-1:FAK;-2:FAKCAF")]
      [RTag("FAK-CAF")]
      FakCaf,
      [RTag("FAK-CAF-BranchNumber")]
      FakCafBranchNumber,
      [RTag("FAK-CAF-CustomerNumber")]
      FakCafCustomerNumber,
      [RTag("FAK-CAF-SubNumber")]
      FakCafSubNumber,
      [RTag("FAK-CAF-Salaries")]
      FakCafSalaries,
      [RTag("FAK-CAF-Salary")]
      FakCafSalary,
      [RTag("FAK-CAF-Totals")]
      FakCafTotals,
      [RTag("Female-Total")]
      FemaleTotal,
      [RTag("Female-Totals")]
      FemaleTotals,
      [RTag("5..:Finished")]
      Finished,
      [RTag("GeneralSalaryDeclarationDescription")]
      GeneralSalaryDeclarationDescription,
      [RTag("GeneralValidAsOf")]
      GeneralValidAsOf,
      [RTag("Identical")]
      Identical,
      [RTag("Identified")]
      Identified,
      [RTag("Info")]
      Info,
      [RTag("Institution")]
      Institution,
      [RTag("Institutions")]
      Institutions,
      [RTag("InsuranceCompanyName")]
      InsuranceCompanyName,
      [RTag("InsuranceID")]
      InsuranceId,
      [RTag("Key")]
      Key,
      /// <summary>
      /// This keyed list runs to -3 and so holds four entries (IJM, AMC, KTG, KTGAMC), one more
      /// than the lists on AhvAvs, BvgLpp, FakCaf, UvgLaa and UvgzLaac.
      /// </summary>
      [RTag("0:IJM;-1:AMC;-2:KTG;-3:KTGAMC")]
      [RTag("KTG-AMC")]
      KtgAmc,
      [RTag("KTG-AMC-CategoryTotal")]
      KtgAmcCategoryTotal,
      [RTag("KTG-AMC-CategoryTotals")]
      KtgAmcCategoryTotals,
      [RTag("KTG-AMC-MasterTotal")]
      KtgAmcMasterTotal,
      [RTag("KTG-AMC-Salaries")]
      KtgAmcSalaries,
      [RTag("KTG-AMC-Salary")]
      KtgAmcSalary,
      [RTag("KTG-AMC-Totals")]
      KtgAmcTotals,
      [RTag("LeaveEntitlement")]
      LeaveEntitlement,
      [RTag("Link")]
      Link,
      [RTag("Male-Total")]
      MaleTotal,
      [RTag("Male-Totals")]
      MaleTotals,
      [RTag("ManualMutationRequiredFrom")]
      ManualMutationRequiredFrom,
      [RTag("MappedFrom")]
      MappedFrom,
      [RTag("Missing")]
      Missing,
      [RTag("Mutation")]
      Mutation,
      [RTag("Month")]
      Month,
      [RTag("Name")]
      Name,
      [RTag("NBU-BU-ANP-AP-Total")]
      NbuBuAnpApTotal,
      [RTag("New")]
      New,
      [RTag("NoContributionsAvailable")]
      NoContributionsAvailable,
      [RTag("5..:NoneWithReason")]
      NoneWithReason,
      /// <summary>
      /// The NumberOf tags keep every hyphen of the element they count, as in
      /// "NumberOf-AHV-AVS-Salary-Tags". The member name drops the hyphens and recases the parts,
      /// so the attribute text has to be kept character for character when editing.
      /// </summary>
      [RTag("NumberOf-AHV-AVS-Salary-Tags")]
      NumberOfAhvAvsSalaryTags,
      [RTag("NumberOf-BVG-LPP-Salary-Tags")]
      NumberOfBvgLppSalaryTags,
      [RTag("NumberOf-FAK-CAF-Salary-Tags")]
      NumberOfFakCafSalaryTags,
      [RTag("NumberOf-KTG-AMC-Salary-Tags")]
      NumberOfKtgAmcSalaryTags,
      /// <summary>
      /// Of the NumberOf counters, only this one and NumberOfTaxCrossborderSalaryTags carry the
      /// "5..:" prefix, matching the prefixed elements they count.
      /// </summary>
      [RTag("5..:NumberOf-OwnershipRightDetail-Tags")]
      NumberOfOwnershipRightDetailTags,
      [RTag("NumberOf-Person-Tags")]
      NumberOfPersonTags,
      [RTag("NumberOf-StatisticSalary-Tags")]
      NumberOfStatisticSalaryTags,
      [RTag("NumberOf-TaxAnnuity-Tags")]
      NumberOfTaxAnnuityTags,
      [RTag("NumberOf-TaxAtSourceSalary-Tags")]
      NumberOfTaxAtSourceSalaryTags,
      [RTag("5..:NumberOf-TaxCrossborderSalary-Tags")]
      NumberOfTaxCrossborderSalaryTags,
      [RTag("NumberOf-TaxSalary-Tags")]
      NumberOfTaxSalaryTags,
      [RTag("NumberOf-UVG-LAA-Salary-Tags")]
      NumberOfUvgLaaSalaryTags,
      [RTag("NumberOf-UVGZ-LAAC-Salary-Tags")]
      NumberOfUvgzLaacSalaryTags,
      [RTag("NumberOfFemalePersons")]
      NumberOfFemalePersons,
      [RTag("NumberOfMalePersons")]
      NumberOfMalePersons,
      [RTag("Old")]
      Old,
      [RTag("Owner")]
      Owner,
      [RTag("5..:OwnershipRightDetail")]
      OwnershipRightDetail,
      [RTag("Password")]
      Password,
      [RTag("Particulars")]
      Particulars,
      [RTag("PayrollUnit")]
      PayrollUnit,
      [RTag("Period")]
      Period,
      [RTag("Person")]
      Person,
      [RTag("Persons")]
      Persons,
      [RTag("Process")]
      Process,
      [RTag("ProofOfInsurance")]
      ProofOfInsurance,
      [RTag("Reason")]
      Reason,
      [RTag("5..:Reject")]
      Reject,
      [RTag("5..:ResidenceAbroadCountry")]
      ResidenceAbroadCountry,
      [RTag("Reversal")]
      Reversal,
      /// <summary>
      /// The tag text is lowercase "row", while every other tag here starts with an uppercase
      /// letter. The member name Row hides that difference, so a lookup that recased names instead
      /// of reading the attribute would miss it.
      /// </summary>
      [RTag("row")]
      Row,
      [RTag("SalaryCounters")]
      SalaryCounters,
      [RTag("SalaryTotals")]
      SalaryTotals,
      [RTag("Staff")]
      Staff,
      [RTag("StartingSalutation")]
      StartingSalutation,
      /// <summary>
      /// Here the keyed list has only the entries 0 and -1, as on Tax and TaxAtSource below.
      /// </summary>
      [RTag("0:OFS;-1:STATISTIC")]
      [RTag("Statistic")]
      Statistic,
      [RTag("StatisticSalaries")]
      StatisticSalaries,
      [RTag("StatisticSalary")]
      StatisticSalary,
      [RTag("Subject")]
      Subject,
      [RTag("0:ACI;-1:TAX")]
      [RTag("Tax")]
      Tax,
      [RTag("TaxableEarning")]
      TaxableEarning,
      [RTag("TaxAnnuity")]
      TaxAnnuity,
      [RTag("0:IS;-1:TAXATSOURCE")]
      [RTag("TaxAtSource")]
      TaxAtSource,
      [RTag("TaxAtSourceCanton")]
      TaxAtSourceCanton,
      [RTag("TaxAtSourceCategory")]
      TaxAtSourceCategory,
      [RTag("TaxAtSourceCode")]
      TaxAtSourceCode,
      [RTag("TaxAtSourceMunicipalityID")]
      TaxAtSourceMunicipalityId,
      [RTag("TaxAtSourceSalaries")]
      TaxAtSourceSalaries,
      [RTag("TaxAtSourceSalary")]
      TaxAtSourceSalary,
      [RTag("TaxAtSourceTotals")]
      TaxAtSourceTotals,
      /// <summary>
      /// TaxCrossborder and its Salaries, Salary and Totals members all carry the "5..:" prefix, so
      /// the whole group is marked with the number of the second namespace. TaxAtSource and its
      /// members above carry no prefix.
      /// </summary>
      [RTag("5..:TaxCrossborder")]
      TaxCrossborder,
      [RTag("5..:TaxCrossborderSalaries")]
      TaxCrossborderSalaries,
      [RTag("5..:TaxCrossborderSalary")]
      TaxCrossborderSalary,
      [RTag("5..:TaxCrossborderTotals")]
      TaxCrossborderTotals,
      [RTag("TaxSalaries")]
      TaxSalaries,
      [RTag("TaxSalary")]
      TaxSalary,
      [RTag("Text")]
      Text,
      [RTag("ThirdPartyContribution")]
      ThirdPartyContribution,
      [RTag("Total")]
      Total,
      [RTag("Total-AHV-AVS-Incomes")]
      TotalAhvAvsIncomes,
      [RTag("Total-AHV-AVS-Open")]
      TotalAhvAvsOpen,
      [RTag("Total-ALV-AC-Incomes")]
      TotalAlvAcIncomes,
      [RTag("Total-ALV-AC-Open")]
      TotalAlvAcOpen,
      [RTag("Total-ALVZ-ACS-Incomes")]
      TotalAlvzAcsIncomes,
      [RTag("TotalCommission")]
      TotalCommission,
      [RTag("Total-FAK-CAF-PerCanton")]
      TotalFakCafPerCanton,
      [RTag("Total-FAK-CAF-ContributorySalary")]
      TotalFakCafContributorySalary,
      [RTag("Total-FAK-CAF-FamilyIncomeSupplement")]
      TotalFakCafamilyIncomeSupplement,
      [RTag("Total-FLG-LFA-Incomes")]
      TotalFlgLfaIncomes,
      [RTag("TotalMonth")]
      TotalMonth,
      [RTag("TotalTaxableEarning")]
      TotalTaxableEarning,
      [RTag("TotalTaxAtSource")]
      TotalTaxAtSource,
      [RTag("TotalYear")]
      TotalYear,
      /// <summary>
      /// The tag keeps the all-caps "UID-BFS" form while the member is recased. CantonID/CantonId
      /// and InsuranceID/InsuranceId follow the same split between tag text and member name.
      /// </summary>
      [RTag("UID-BFS")]
      UidBfs,
      [RTag("UID-EHRA")]
      UidEhra,
      [RTag("0:LAA;-1:UVG;-2:UVGLAA")]
      [RTag("UVG-LAA")]
      UvgLaa,
      [RTag("UVG-LAA-BranchTotal")]
      UvgLaaBranchTotal,
      [RTag("UVG-LAA-BranchTotals")]
      UvgLaaBranchTotals,
      [RTag("UVG-LAA-MasterTotal")]
      UvgLaaMasterTotal,
      /// <summary>
      /// Like BvgLppInsurance, this Insurance element is prefixed with "5..:", while the other
      /// UVG-LAA tags around it carry none.
      /// </summary>
      [RTag("5..:UVG-LAA-Insurance")]
      UvgLaaInsurance,
      [RTag("UVG-LAA-Salaries")]
      UvgLaaSalaries,
      [RTag("UVG-LAA-Salary")]
      UvgLaaSalary,
      [RTag("UVG-LAA-Totals")]
      UvgLaaTotals,
      /// <summary>
      /// In each keyed list, the entry with the lowest key is the plain tag uppercased with its
      /// hyphens removed. For example, "UVGZ-LAAC" gives "-2:UVGZLAAC", "KTG-AMC" gives "-3:KTGAMC"
      /// and "Statistic" gives "-1:STATISTIC".
      /// </summary>
      [RTag("0:LAAC;-1:UVGZ;-2:UVGZLAAC")]
      [RTag("UVGZ-LAAC")]
      UvgzLaac,
      [RTag("UVGZ-LAAC-CategoryTotal")]
      UvgzLaacCategoryTotal,
      [RTag("UVGZ-LAAC-CategoryTotals")]
      UvgzLaacCategoryTotals,
      [RTag("UVGZ-LAAC-MasterTotal")]
      UvgzLaacMasterTotal,
      [RTag("UVGZ-LAAC-Salaries")]
      UvgzLaacSalaries,
      [RTag("UVGZ-LAAC-Salary")]
      UvgzLaacSalary,
      [RTag("UVGZ-LAAC-Totals")]
      UvgzLaacTotals,
      [RTag("ValidAsOf")]
      ValidAsOf,
      [RTag("Warning")]
      Warning,
      [RTag("Withdrawal")]
      Withdrawal,
      /// <summary>
      /// Last member. Appending new members after it, rather than inserting them, leaves the
      /// integer value of every existing member unchanged.
      /// </summary>
      [RTag("Work")]
      Work,
   }
   /* ▲ */

}
