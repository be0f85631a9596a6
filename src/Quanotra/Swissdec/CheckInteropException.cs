/*
 * Collects the findings of an interop check, or wraps a single failure, together with the request.
 * When built from a bundle it also holds the response. Create picks one of four private
 * constructors by which of message and innerException are null, so exceptions made that way have a
 * request but no response. The ISwissdecException marker lets ToSwissdec pass it through
 * unchanged.
 */
using System.Collections.Generic;

namespace Quanotra.Swissdec
{
  [System.Serializable]
  public sealed class CheckInteropException : System.AggregateException, ISwissdecException
  {
    /// <summary>
    /// For example, a message with no inner exception takes the message-only constructor, and
    /// passing neither gives an exception with no message or inner exception of its own.
    /// </summary>
    public static CheckInteropException Create(ICheckInteropRequest request, string message = null, System.Exception innerException = null)
    {
      if (innerException != null)
      {
        if (message != null)
        {
          return new CheckInteropException(request, message, innerException);
        }
        else
        {
          return new CheckInteropException(request, innerException);
        }
      }
      else
      {
        if (message != null)
        {
          return new CheckInteropException(request, message);
        }
        else
        {
          return new CheckInteropException(request);
        }
      }
    }

    public CheckInteropException(ICheckInteropBundle bundle, IEnumerable<System.Exception> innerExceptions)
      : base(innerExceptions)
    {
      this.Request = bundle.Request;
      this.Response = bundle.Response;
    }

    CheckInteropException(ICheckInteropRequest request)
    {
      this.Request = request;
    }

    CheckInteropException(ICheckInteropRequest request, System.Exception innerException)
      : base(new[] { innerException })
    {
      this.Request = request;
    }

    CheckInteropException(ICheckInteropRequest request, string message)
      : base(message)
    {
      this.Request = request;
    }

    CheckInteropException(ICheckInteropRequest request, string message, System.Exception innerException)
      : base(message, innerException)
    {
      this.Request = request;
    }

    public ICheckInteropRequest Request { get; }

    public ICheckInteropResponse Response { get; }

    public override string Message => base.Message;
  }
}
