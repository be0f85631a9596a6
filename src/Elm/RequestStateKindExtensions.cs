/*
 * Classifies request states as pollable and maps each one to a request kind, using fixed state
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elm
{
	public static class RequestStateKindExtensions
	{
		public static bool IsPollable(this RequestStateKind self)
		{
			return PollableStates.Contains(self);
		}


		public static bool InPollingScope(this RequestStateKind self)
		{
			// Compares by enum order against ValidityPlausibilityChecking, the first pollable
			// state, so any state declared after it counts as in scope.
			return self >= PollableStates.First();
		}

		public static string FullName(this RequestStateKind self)
		{
			// Prefixes the state with its request kind; for example, Pending gives
			// "GetStatus.Pending".
			return $"{self.GetRequestKind()}.{self}";
		}


		public static RequestKind GetRequestKind(this RequestStateKind self)
		{
			// The status list is checked before the result list, and a state in neither list maps
			// to Send.
			if (GetStatusStates.Contains(self))
			{
				return RequestKind.GetStatus;
			}

			if (GetResultStates.Contains (self))
			{
				return RequestKind.GetResult;
			}

			return RequestKind.Send;
		}


		static IEnumerable<RequestStateKind> PollableStates
		{
			get
			{
				yield return RequestStateKind.ValidityPlausibilityChecking;
				yield return RequestStateKind.Pending;
				yield return RequestStateKind.NotSupported;
				yield return RequestStateKind.CompletionReleaseIsMissing;
				yield return RequestStateKind.Processing;
			}
		}

		static IEnumerable<RequestStateKind> GetStatusStates
		{
			get
			{
				yield return RequestStateKind.ValidityPlausibilityChecking;
				yield return RequestStateKind.Pending;
				yield return RequestStateKind.JobFinished;
			}
		}

		static IEnumerable<RequestStateKind> GetResultStates
		{
			get
			{
				yield return RequestStateKind.NotSupported;
				yield return RequestStateKind.CompletionReleaseIsMissing;
				yield return RequestStateKind.Processing;
				yield return RequestStateKind.Error;
				yield return RequestStateKind.Success;
			}
		}
	}
}
