/*
 * Options for merging cabinets, adding only whether the source is deleted.
 */
namespace Quanotra.Swissdec.Transmitter
{
	public interface ICabinetMergeOptions
		: ICabinetCommandOptions, IStatusCommandOptions
	{
		bool DeleteSource
		{
			get;
		}
	}
}
