namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// An institution as far as the addressees need it: its reference id.
  /// </summary>
  public interface IInstitution : IReceiverReferenceEntity
  {
  }
}
