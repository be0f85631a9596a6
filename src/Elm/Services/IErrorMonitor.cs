/*
 * An exception subject that can also throw on errors, clear them, or remove one.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;

namespace Elm.Services
{
	public interface IErrorMonitor : ISubject<Exception>, IDisposable
	{
		void ThrowOnError();

		IEnumerable<Exception> Clear();

		bool Remove(Exception e);
	}
}
