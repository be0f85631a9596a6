/*
 * Wraps the outcome of a check-interop call behind ICheckInteropState, so callers read the same
 * three properties however the call ended. Success takes the request and response from a bundle.
 * Error reads both through the CheckInteropException it holds. Each state's ToString joins its
 * parts with a blank line between them.
 */
namespace Quanotra.Swissdec.Services
{
    using Data;
    using System.Collections.Generic;
    using System;
    using Alririo;

    public static class CheckInteropState
    {
        public static ICheckInteropState Success(CheckInteropBundle bundle)
            => new SuccessState(bundle);

        public static ICheckInteropState Error(CheckInteropException exception)
            => new ErrorState(exception);

        private class SuccessState : ICheckInteropState
        {
            public SuccessState(CheckInteropBundle bundle)
            {
                Request = bundle.Request;
                Response = bundle.Response;
            }

            public CheckInteropRequest Request { get; private set; }
            public CheckInteropResponse Response { get; private set; }
            /// <summary>
            /// A success state never carries an exception.
            /// </summary>
            public CheckInteropException Exception => null;
            
            public override string ToString()
                => string.Join(Environment.NewLine + Environment.NewLine, ToStringAtoms);

            private IEnumerable<string> ToStringAtoms
            {
                get
                {
                    yield return Request.ToString();
                    yield return Response.ToString();
                }
            }
        }

        private class ErrorState : ICheckInteropState
        {
            public ErrorState(CheckInteropException exception)
            {
                Exception = exception;
            }

            /// <summary>
            /// Request and Response are read from the stored exception each time, not kept in
            /// fields of their own.
            /// </summary>
            public CheckInteropRequest Request => Exception.Request;
            public CheckInteropResponse Response => Exception.Response;
            public CheckInteropException Exception { get; private set; }

            public override string ToString()
                => string.Join(Environment.NewLine + Environment.NewLine, ToStringAtoms);

            private IEnumerable<string> ToStringAtoms
            {
                get
                {
                    yield return Request.ToString();
                    
                    // Response is skipped when it is null, while the request is always emitted.
                    if (Response != null) yield return Response.ToString();

                    // The exception's messages are formatted with the "Error: {0}" pattern and
                    // joined one per line.
                    yield return string.Join(Environment.NewLine, Exception.FormatMessages("Error: {0}"));
                }
            }
        }
    }
}
