/*
 * An exception subject that also offers ThrowOnError, a Clear that returns exceptions, and a
 * Remove that reports success as a bool.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;

namespace Quanotra.Swissdec.Services
{
	public interface IErrorMonitor : ISubject<Exception>, IDisposable
	{
		void				ThrowOnError();

		IEnumerable<Exception> Clear();

		bool				Remove(Exception e);
	}
}
