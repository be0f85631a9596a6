/*
 * Holds one interop check request with its response and judges the pair. ToCheckInteropState runs
 * every field check. No findings give a success state, while any findings are gathered into one
 * CheckInteropException carried by an error state.
 */
using System.Linq;
using System.Collections.Generic;
using Alririo;
using Quanotra.Swissdec.Data;

namespace Quanotra.Swissdec
{
  public struct CheckInteropBundle : ICheckInteropBundle
  {
    public CheckInteropBundle(ICheckInteropRequest request, ICheckInteropResponse response)
    {
      Request = request;
      Response = response;
    }

    public ICheckInteropRequest Request { get; }
    public ICheckInteropResponse Response { get; }

    public ICheckInteropState ToCheckInteropState()
    {
      // Materialized once so the lazy checks run a single time and the same findings are both
      // tested and handed to the exception.
      var exceptions = ValidateResponseFields().ToArray();

      if (exceptions.Any() == false)
      {
        return CheckInteropState.Success(this);
      }
      else
      {
        return CheckInteropState.Error(new CheckInteropException(this, exceptions));
      }
    }

    public override string ToString() => string.Join(System.Environment.NewLine, ToStringAtoms);

    /// <summary>
    /// The response line comes first, then the request line; each is left out when null.
    /// </summary>
    IEnumerable<string> ToStringAtoms
    {
      get
      {
        if (Response != null)
        {
          yield return $"Response: {Response.ToStringInline()}";
        }

        if (Request != null)
        {
          yield return $"Request: {Request.ToStringInline()}";
        }
      }
    }

    /// <summary>
    /// Yields one exception per failed check instead of stopping at the first, and a null response
    /// yields none. For operands 7 and 3, the response must report 10 and 4.
    /// </summary>
    IEnumerable<System.Exception> ValidateResponseFields()
    {
      var response = Response;

      if (response != null)
      {
        var request = Request;

        if (response.UmlautStringIsCorrect == false)
        {
          yield return new CheckInteropFieldException($"Invalid request's umlaut string: '{request.UmlautString}'");
        }

        if (response.FirstOperandIsCorrect == false)
        {
          yield return new CheckInteropFieldException($"Invalid request's first operand: '{request.FirstOperand}'");
        }

        // The response must echo this fixed string of accented vowels exactly.
        if (response.UmlautString != "äëöüáéóúàèòùâêôû")
        {
          yield return new CheckInteropFieldException($"Invalid response's umlautstring: '{response.UmlautString}'");
        }

        if (request.FirstOperand + request.SecondOperand != response.AdditionResult)
        {
          yield return new CheckInteropFieldException($"Invalid response's addition: '{response.AdditionResult}'");
        }

        if (request.FirstOperand - request.SecondOperand != response.SubtractionResult)
        {
          yield return new CheckInteropFieldException($"Invalid response's subtraction: '{response.SubtractionResult}'");
        }

        // The request and response system times are checked together, and a non-null result is
        // reported as a finding.
        var timeMismatchException = TimeMismatchException.GetException(new DualTime(request.SystemDateTime, response.SystemDateTime));

        if (timeMismatchException != null)
        {
          yield return timeMismatchException;
        }
      }
    }
  }
}
