namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Info of an institution (an insurance or tax at source).
  /// </summary>
  public interface IInstitutionInfo : IReceiverInfo
  {
  }
}
