/*
 * Two status kinds, Full and Delta, fixed to the explicit values 0 and 1.
 */
namespace Quanotra.Swissdec.Model.Memos
{
	public enum StatusKind
	{
		Full  = 0,
		Delta = 1,
	}
}
