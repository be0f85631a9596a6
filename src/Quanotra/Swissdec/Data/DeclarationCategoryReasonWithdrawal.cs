/*
 * Names six reasons for a withdrawal category, among them naturalization and canton change.
 */
namespace Quanotra.Swissdec.Data
{
  public enum DeclarationCategoryReasonWithdrawal
  {
    WithdrawalCompany,
    Naturalization,
    Settled_C,
    Temporary,
    CantonChange,
    Others
  }
}
