/*
 * Swissdec services extended with a single IPaulService through PaulService.
 */
using System.Reactive;
using System.Reactive.Linq;

namespace Quanotra.Swissdec.Services
{
	public interface IKleServices : ISwissdecServices
	{
		IPaulService PaulService { get; }
	}
}
