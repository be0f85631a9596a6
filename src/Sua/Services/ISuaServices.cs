/*
 * Extends the Swissdec service set with lookup of a Sua service by id.
 */
using Quanotra.Swissdec.Services;

namespace Sua.Services
{
	public interface ISuaServices : ISwissdecServices
	{
		ISuaService GetSuaService(SuaServiceId id);
	}
}
