/*
 * Names the reasons a mutation category can give, such as civil state, residence or church tax.
 */
namespace Quanotra.Swissdec.Data
{
  public enum DeclarationCategoryReasonMutation
  {
    Civilstate,
    PartnerWork,
    Sideline,
    PartnerWorkIT,
    Residence,
    ChildrenDeduction,
    ChurchTax,
    ActivityRate,
    Others
  }
}
