/*
 * Describes one notification by its quality level, a decimal code and a text.
 */
namespace Quanotra.Swissdec.Data
{
  public interface INotification : ISwissdecData
  {
    QualityLevel QualityLevel { get; }
    decimal DescriptionCode { get; }
    string Description { get; }
  }
}
