/*
 * Maps the element names of three XML vocabularies to enum members through RTag attributes, one
 * enum each for the SD, SDC and SDS completion job documents. Each enum also carries two
 * type-level RTag entries keyed "4:" and "5:", matching the ElmVersion values V4=4 and V5=5, each
 * paired with a schema namespace string. Some member tags carry a "..5:" or "5..:" prefix that
 * ties the tag to a range of versions, and StandardVersion uses two such attributes to give one
 * member two element names.
 */
namespace Elm
{
  using System.ComponentModel;
  using Alririo.ComponentModel;

  /// <summary>
  /// Enumerates all XML element tags used within the completion job parameter SD document
  /// for all ELM versions. The enum id values denote the source order.
  /// </summary>
  [RTag("4:http:://www.swissdec.ch/schema/sd/20130514/SalaryDeclaration")]
  [RTag("5:http:://www.swissdec.ch/schema/common/20200220/Common")]
  public enum CSdTag
  {
    /// <summary>
    /// Members take implicit values from 0 in declaration order, so inserting or moving a member
    /// shifts the numeric ids of every member after it, and the summary relies on these ids to give
    /// the source order.
    /// </summary>
    [RTag("ActivityRate")]
    ActivityRate,

    [RTag("Address")]
    Address,

    [RTag("AddressExtended")]
    AddressExtended,

    /// <summary>
    /// This is one of three members (with DegreeOfRelationship and SingleParent) limited by a
    /// "..5:" prefix, so its tag is not valid across all versions.
    /// </summary>
    [RTag("..5:AgriculturalEmployee")]
    AgriculturalEmployee,

    /// <summary>
    /// The tag text is kept exactly as the schema spells it, hyphens and case included, while the
    /// member name is a PascalCase C# identifier, which cannot contain hyphens.
    /// </summary>
    [RTag("BUR-REE-Number")]
    BurReeNumber,

    [RTag("Canton")]
    Canton,

    [RTag("City")]
    City,

    [RTag("CivilStatus")]
    CivilStatus,

    [RTag("CompanyDescription")]
    CompanyDescription,

    [RTag("CompanyWorkingTime")]
    CompanyWorkingTime,

    [RTag("ComplementaryLine")]
    ComplementaryLine,

    [RTag("Country")]
    Country,

    [RTag("DateOfBirth")]
    DateOfBirth,

    [RTag("..5:DegreeOfRelationship")]
    DegreeOfRelationship,

    [RTag("Description")]
    Description,

    [RTag("DescriptionCode")]
    DescriptionCode,

    [RTag("EmailAddress")]
    EmailAddress,

    [RTag("EmployeeNumber")]
    EmployeeNumber,

    [RTag("EntryDate")]
    EntryDate,

    [RTag("Firstname")]
    FirstName,

    /// <summary>
    /// This tag and "until" are written in lower case, unlike the other tags in this enum, so
    /// lookups must keep the exact spelling.
    /// </summary>
    [RTag("from")]
    From,

    [RTag("HR-RC-Name")]
    HrRcName,

    [RTag("InHouseID")]
    InHouseId,

    [RTag("LanguageCode")]
    LanguageCode,

    [RTag("Lastname")]
    LastName,

    [RTag("Locality")]
    Locality,

    /// <summary>
    /// This member and Steady, Uid and Unsteady use the "5..:" prefix, the opposite range to the
    /// "..5:" members.
    /// </summary>
    [RTag("5..:MobilePhoneNumber")]
    MobilePhoneNumber,

    [RTag("MunicipalityID")]
    MunicipalityId,

    [RTag("Name")]
    Name,

    [RTag("Nationality")]
    Nationality,

    [RTag("Notification")]
    Notification,

    [RTag("PhoneNumber")]
    PhoneNumber,

    [RTag("Postbox")]
    Postbox,

    [RTag("QualityLevel")]
    QualityLevel,

    [RTag("ResidenceCanton")]
    ResidenceCanton,

    [RTag("ResidenceCategory")]
    ResidenceCategory,

    [RTag("Sex")]
    Sex,

    [RTag("..5:SingleParent")]
    SingleParent,

    [RTag("Social-InsuranceIdentification")]
    SocialInsuranceIdentification,

    [RTag("Status")]
    Status,

    [RTag("5..:Steady")]
    Steady,

    [RTag("Street")]
    Street,

    [RTag("SV-AS-Number")]
    SvAsNumber,

    [RTag("5..:UID")] 
    Uid,

    [RTag("UID-BFS")]
    UidBfs,

    [RTag("Unknown")]
    Unknown,

    [RTag("5..:Unsteady")]
    Unsteady,

    [RTag("until")]
    Until,

    [RTag("ValidAsOf")]
    ValidAsOf,

    [RTag("WeeklyHours")]
    WeeklyHours,

    [RTag("WeeklyLessons")]
    WeeklyLessons,

    [RTag("WeeklyHoursAndLessons")]
    WeeklyHoursAndLessons,

    [RTag("WithdrawalDate")]
    WithdrawalDate,

    [RTag("WorkingTime")]
    WorkingTime,

    [RTag("Workplace")]
    Workplace,

    [RTag("ZIP-Code")]
    ZipCode
  }

  /// <summary>
  /// Enumerates all XML element tags used within the completion job parameter SDC document
  /// for all ELM versions. The enum id values denote the source order.
  /// </summary>
  [RTag("4:http:://www.swissdec.ch/schema/sd/20130514/SalaryDeclarationContainer")]
  [RTag("5:http:://www.swissdec.ch/schema/common/20200220/Common")]
  public enum CSdcTag
  {
    /// <summary>
    /// Member names such as Description, Name and QualityLevel repeat the ones in CSdTag, but each
    /// enum is a separate type, so equal names or equal numeric values do not link members across
    /// the two enums.
    /// </summary>
    [RTag("Certificate")]
    Certificate,

    [RTag("CompanyName")]
    CompanyName,

    [RTag("Description")]
    Description,

    [RTag("DescriptionCode")]
    DescriptionCode,

    [RTag("ExpiryDate")]
    ExpiryDate,

    [RTag("Key")]
    Key,

    [RTag("LanguageCode")]
    LanguageCode,

    [RTag("MonitoringID")]
    MonitoringId,

    [RTag("Name")]
    Name,
    
    [RTag("Notification")]
    Notification,

    [RTag("Password")]
    Password,

    [RTag("Producer")]
    Producer,

    [RTag("QualityLevel")]
    QualityLevel,

    [RTag("RequestID")]
    RequestId,

    /// <remarks>
    /// In ELM V4 it was called 'ELM-SalaryStandardVersion'.
    /// </remarks>
    [RTag("..5:ELM-SalaryStandardVersion")]
    [RTag("5..:StandardVersion")]
    StandardVersion,

    /// <summary>
    /// Because StandardVersion has two attributes but stays a single member, the members after it
    /// keep consecutive ids.
    /// </summary>
    [RTag("TransmissionDate")]
    TransmissionDate,

    [RTag("Url")]
    Url,

    [RTag("UserAgent")]
    UserAgent,

    [RTag("Version")]
    Version
  }

  /// <summary>
  /// Enumerates all XML element tags used within the completion job parameter SDS document
  /// for all ELM versions. The enum id values denote the source order.
  /// </summary>
  [RTag("4:http:://www.swissdec.ch/schema/sd/20130514/SalaryDeclarationServiceTypes")]
  [RTag("5:http:://www.swissdec.ch/schema/common/20200220/Common")]
  public enum CSdsTag
  {
    /// <summary>
    /// The SDS tags come in value and check pairs, such as FirstOperand with FirstOperandIsCorrect
    /// and UmlautString with UmlautStringIsCorrect, and this enum adds no version prefixes to any
    /// tag.
    /// </summary>
    [RTag("AdditionResult")]
    AdditionResult,

    [RTag("FirstOperand")]
    FirstOperand,

    [RTag("FirstOperandIsCorrect")]
    FirstOperandIsCorrect,

    [RTag("MonitoringID")]
    MonitoringId,

    [RTag("SecondOperand")]
    SecondOperand,

    [RTag("SubtractionResult")]
    SubtractionResult,
    
    [RTag("SystemDateTime")]
    SystemDateTime,

    [RTag("UmlautString")]
    UmlautString,

    [RTag("UmlautStringIsCorrect")]
    UmlautStringIsCorrect
  }
}
