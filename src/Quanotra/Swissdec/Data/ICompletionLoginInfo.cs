/*
 * Groups the access info for completion with the credentials that go with it.
 */
namespace Quanotra.Swissdec.Data
{
  public interface ICompletionLoginInfo
  {
    AccessInfo Completion { get; }
    Credentials Credentials { get; }
  }
}
