/*
 * Classifies request kinds and numbers repeated status or result steps.
 */
using System;

namespace Elm
{
    public static class StepKindExtensions
    {
        public static bool IsInitial(this RequestKind self)
        {
            return self == RequestKind.Send || self == RequestKind.Export;
        }


        public static bool IsSingle(this RequestKind self)
        {
            return self == RequestKind.Send || self == RequestKind.Export;
        }


        public static bool IsMultiple(this RequestKind self)
        {
            return self == RequestKind.GetStatus || self == RequestKind.GetResult;
        }


        public static bool IsReceiverSpecific(this RequestKind self)
        {
            return self == RequestKind.GetResult;
        }


        public static int? GetStepIndex(this RequestKind self, Func<RequestKind?> getPrevious, Func<int?> getPreviousIndex)
		{
			// Only GetStatus and GetResult are numbered. A run of the same kind counts up from the
			// previous index, so GetStatus after a GetStatus at index 2 gives 3. Any other
			// predecessor restarts at 1, and other kinds get null.
			if (self.IsMultiple())
			{
				var previous = getPrevious();

				if (previous != null && self == previous.Value)
				{
					var previousIndex = getPreviousIndex();
					return previousIndex.Value + 1;
				}
				else
				{
					return 1;
				}
			}

			return null;
		}
	}
}
