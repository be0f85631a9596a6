/*
 * Maps an event message severity to the console color used to show it.
 */
using System;

namespace Quanotra.Swissdec.Transmitter
{
    public static class EventMessageKindExtensions
    {
        public static ConsoleColor? ToConsoleColor(this EventMessageKind messageKind)
        {
            switch (messageKind)
            {
                case EventMessageKind.None:
                    return null;
                case EventMessageKind.Info:
                    return ConsoleColor.Cyan;
                case EventMessageKind.Warning:
                    return ConsoleColor.Yellow;
                case EventMessageKind.Error:
                    return ConsoleColor.Red;
                // None yields null, meaning no color is chosen; any value outside the four named
                // members, such as a cast integer 7, throws NotImplementedException.
                default:
                    throw new NotImplementedException();
            }
        }
    }
}
