/*
 * Names three reasons for an entry category: company entry, canton change or others.
 */
namespace Quanotra.Swissdec.Data
{
  public enum DeclarationCategoryReasonEntry
  {
    EntryCompany,
    CantonChange,
    Others
  }
}
