/*
 * Tells a target that the application is about to exit, then makes it exit.
 */
using Alririo;

using Alririo.Diagnostics;
using Alririo.Reactive;

using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Quanotra.Swissdec.Transmitter
{
    public class ApplicationExitCommand : Command
    {
        public ApplicationExitCommand(IApplicationExitOptions options, Guid applicationId)
            : base(options: options, id: applicationId)
        {
        }

        protected override void DoExecute(ICommandTarget target)
        {
            try
            {
                // Raising the event inside try, with Exit in finally, means the application still
                // exits even if a handler of the exiting event throws.
                RaiseEvent(target, new ApplicationExitingEvent(this));
            }
            finally
            {
                (target as IApplication).Exit();
            }
        }
    }
}
