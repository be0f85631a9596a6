namespace Quanotra.Swissdec.Model
{
	/// <summary>
	/// A bundle that still has its request to send; the next requests a response schedules come
	/// as request bundles (a terminal bundle ends the chain).
	/// </summary>
	public interface IRequestBundle : IBundle
	{
	}
}
