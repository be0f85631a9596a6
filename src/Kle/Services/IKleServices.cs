/*
 * Extends the Swissdec service set with a Paul service.
 */
using Quanotra.Swissdec.Services;

namespace Kle.Services
{
	public interface IKleServices : ISwissdecServices
	{
		IPaulService PaulService { get; }
	}
}
