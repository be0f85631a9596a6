/*
 * Helpers that push events onto a bus in order, including the error-then-release pair for a
 * CommandException, in the same order Command uses for its own errors.
 */
using System.Linq;
using System.Collections.Generic;
using System.Reactive.Linq;

namespace Quanotra.Swissdec.Transmitter
{
	public static class EventBusExtensions
	{
		public static void OnNext(this IEventBus self, CommandException ex)
		{
			self.OnNext (ex.CreateErrorEvents ());
		}

		public static void OnNext(this IEventBus self, IEnumerable<IEvent> events)
		{
			events.ForEach (e => self.OnNext (e));
		}

		private static IEnumerable<IEvent> CreateErrorEvents(this CommandException self)
		{
			yield return new CommandErrorEvent (self);
			yield return new ClientReleasedEvent (self);
		}
	}
}
