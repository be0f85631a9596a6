/*
 * Looks up Sua services by id and takes them back through Release.
 */
using System;
using System.Collections.Generic;

namespace Sua.Services
{
	public interface ISuaServiceRepository : IEnumerable<ISuaService>, IDisposable
	{
		ISuaService Get(SuaServiceId id);

		void Release(ISuaService service);
	}
}
