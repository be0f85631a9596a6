/*
 * Wraps a deserialized CheckInteroperabilityResponse so that callers read it through
 * ICheckInteropResponse. The constructor rejects a null Data, and each property reads Data on
 * every access.
 */
using System;

namespace Quanotra.Swissdec.Services.Common
{
    /// <summary>
    /// A CheckInteroperabilityResponse element seen as <see cref="ICheckInteropResponse"/>.
    /// </summary>
    public class ControlCheckInteropResponse : ICheckInteropResponse
    {
        public ControlCheckInteropResponse(CheckInteroperabilityResponseType data)
        {
            Data = data ?? throw new ArgumentNullException (nameof (data));
        }

        public CheckInteroperabilityResponseType Data { get; }

        /// <summary>
        /// This compiles only because UserAgentType implements IUserAgent, since C# allows no
        /// user-defined conversion to an interface.
        /// </summary>
        public IUserAgent UserAgent => Data.UserAgent;
        public bool UmlautStringIsCorrect => Data.UmlautStringIsCorrect;
        public bool FirstOperandIsCorrect => Data.FirstOperandIsCorrect;
        public string UmlautString => Data.UmlautString;
        public decimal AdditionResult => Data.AdditionResult;
        public decimal SubtractionResult => Data.SubtractionResult;
        public DateTime SystemDateTime => Data.SystemDateTime;
    }
}
