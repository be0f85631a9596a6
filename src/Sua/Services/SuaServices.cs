/*
 * Specializes the Swissdec service container for SUA. The constructor passes every argument to the
 * base, using the Sua1DebugNext case settings when none are supplied.
 */
using System;
using System.Reactive;
using System.Reactive.Concurrency;

using Alririo.Collections;
using Alririo.Diagnostics;
using Alririo.Linq;
using Alririo.Reactive;
using Alririo.Reactive.Linq;

using Quanotra.Swissdec;
using Quanotra.Swissdec.Messages;
using Quanotra.Swissdec.Services;

using Kle.Data;


using Sua.Data;



namespace Sua.Services
{
	public class SuaServices
		: SwissdecServices
		, ISuaServices
	{
		/// <summary>
		/// Only defaultCaseSettings gets a fallback here; a null scheduler or service URI reaches
		/// the base unchanged.
		/// </summary>
		public SuaServices(ISwissdecServicesRepositories repositories, IScheduler scheduler = null, CaseSettings defaultCaseSettings = null, ConsumerKind consumerKind = ConsumerKind.Salaires, Uri consumerServiceUri = null)
			: base(repositories, scheduler, defaultCaseSettings ?? CaseSettings.Sua1DebugNext, consumerKind, consumerServiceUri)
		{ }


		public ISuaService GetSuaService(SuaServiceId id)
		{
			throw new NotImplementedException();
		}
	}
}
