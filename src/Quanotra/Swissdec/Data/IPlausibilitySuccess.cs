/*
 * Describes a successful plausibility status that also carries completion login info, the
 * addressee context, its notifications and the finished-process quittance.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IPlausibilitySuccess : IPlausibilityStatus, ISuccess, ICompletionLoginInfo
  {
    AddresseeContext AddresseeContext { get; }
    SuccessNotifications Notifications { get; }
    ITaxQuittance ProcessFinished { get; }
  }
}
