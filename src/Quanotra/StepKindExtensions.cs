/*
 * Groups request kinds into single steps (Send, Export) and repeatable steps (GetStatus,
 * GetResult), and numbers the repeated steps.
 */
using System;

namespace Quanotra
{
    public static class StepKindExtensions
    {
        public static bool IsInitial(this Swissdec.RequestKind self)
        {
            return self == Swissdec.RequestKind.Send || self == Swissdec.RequestKind.Export;
        }

        public static bool IsSingle(this Swissdec.RequestKind self)
        {
            return self == Swissdec.RequestKind.Send || self == Swissdec.RequestKind.Export;
        }

        public static bool IsMultiple(this Swissdec.RequestKind self)
        {
            return self == Swissdec.RequestKind.GetStatus || self == Swissdec.RequestKind.GetResult;
        }

        public static bool IsReceiverSpecific(this Swissdec.RequestKind self)
        {
            return self == Swissdec.RequestKind.GetResult;
        }

        /// <summary>
        /// For a repeatable kind, continues the previous index when the previous step has the same
        /// kind and otherwise starts at 1. For example, GetStatus after GetStatus at index 2 gives
        /// 3, and GetStatus after Send gives 1. Other kinds return null without calling either
        /// delegate, and getPreviousIndex is called only on a match, where it must return a value.
        /// </summary>
        public static int? GetStepIndex(this Swissdec.RequestKind self, Func<Swissdec.RequestKind?> getPrevious, Func<int?> getPreviousIndex)
        {
            if (self.IsMultiple())
            {
                var previous = getPrevious();
                return previous == self ? getPreviousIndex().Value + 1 : 1;
            }
            return null;
        }
    }
}
