/*
 * Maps each listed request type to a delegate that builds the matching response from an XDocument.
 * Callers take the shared Default instance, call Factory with a request type and invoke the
 * returned delegate on the reply document.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    [Obsolete ("Do not use anymore")]
    public class ResponseFactoryProvider
    {
        private static readonly ResponseFactoryProvider s_default = new ResponseFactoryProvider ();

        public static ResponseFactoryProvider Default
        {
            get
            {
                return ResponseFactoryProvider.s_default;
            }
        }

        public Func<XDocument, Response> Factory<TRequest> () where TRequest : Request
        {
            // The lookup is by exact type, so a Request subtype missing from the table, including
            // a subclass of a listed type, throws KeyNotFoundException.
            return this.factories[typeof (TRequest)];
        }

        /// <summary>
        /// Filled once per instance and never changed afterwards.
        /// </summary>
        private readonly Dictionary<Type, Func<XDocument, Response>> factories = new Dictionary<Type, Func<XDocument, Response>>
		{
			{typeof (DeclareSalaryRequest), x => new DeclareSalaryResponse (x)},
			{typeof (DeclareSalarySyncRequest), x => new DeclareSalarySyncResponse (x)},
			{typeof (GetStatusFromDeclareSalaryRequest), x => new GetStatusFromDeclareSalaryResponse (x)},
			{typeof (GetStatusFromSynchronizeContractRequest), x => new GetStatusFromSynchronizeContractResponse (x)},
			{typeof (GetResultFromDeclareSalaryRequest), x => new GetResultFromDeclareSalaryResponse (x)},
			{typeof (GetResultFromSynchronizeContractRequest), x => new GetResultFromSynchronizeContractResponse (x)},
			{typeof (SynchronizeContractRequest), x => new SynchronizeContractResponse (x)},
			{typeof (SynchronizeContractSyncRequest), x => new SynchronizeContractSyncResponse (x)}
		};
    }
}
