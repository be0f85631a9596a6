/*
 * Creates the two outcomes of an interop check behind ICheckInteropState. A success state copies
 * request and response from the bundle and has a null Exception. An error state reads both through
 * its exception. Text output joins request, response and error messages with a blank line between
 * sections.
 */
using System.Collections.Generic;
using System.Linq;

using Alririo;
using Alririo.Net;
using Quanotra.Swissdec.Services;

namespace Quanotra.Swissdec
{
  public static class CheckInteropState
  {
    public static ICheckInteropState Success(ICheckInteropBundle bundle)
    {
      return new SuccessState(bundle);
    }

    public static ICheckInteropState Error(CheckInteropException exception)
    {
      return new ErrorState(exception);
    }

    /// <summary>
    /// Uses the connection state's text as the message and e as the inner exception; Create leaves
    /// Response null, so this state's text has no response section.
    /// </summary>
    public static ICheckInteropState Error(ICheckInteropRequest request, IConnectionState connectionState, System.Exception e)
    {
      return new ErrorState(CheckInteropException.Create(request, connectionState.ToString(), e));
    }

    class SuccessState : ICheckInteropState
    {
      public SuccessState(ICheckInteropBundle bundle)
      {
        Request = bundle.Request;
        Response = bundle.Response;
      }

      public ICheckInteropRequest Request { get; }
      public ICheckInteropResponse Response { get; }
      public CheckInteropException Exception => null;

      public override string ToString() => string.Join(System.Environment.NewLine + System.Environment.NewLine, ToStringAtoms);

      IEnumerable<string> ToStringAtoms
      {
        get
        {
          yield return Request.ToString();
          yield return Response.ToString();
        }
      }
    }

    class ErrorState : ICheckInteropState
    {
      public ErrorState(CheckInteropException exception)
      {
        Exception = exception;
      }

      public CheckInteropException Exception { get; }
      public ICheckInteropRequest Request => Exception.Request;
      public ICheckInteropResponse Response => Exception.Response;

      public override string ToString() => string.Join(System.Environment.NewLine + System.Environment.NewLine, ToStringAtoms);

      IEnumerable<string> ToStringAtoms
      {
        get
        {
          yield return Request.ToString();

          if (Response != null)
          {
            yield return Response.ToString();
          }

          // The error section lists the exception's formatted messages, one per line.
          yield return string.Join(System.Environment.NewLine, Exception.FormatMessages());
        }
      }
    }

  }

}
