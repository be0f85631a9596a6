/*
 * Reports one failed field check of an interop request or response; ValidateResponseFields
 * collects several of these into a CheckInteropException.
 */
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Quanotra.Swissdec
{
  [System.Serializable]
  public sealed class CheckInteropFieldException : System.Exception
  {
    public CheckInteropFieldException(string message)
      : base(message)
    {
    }

    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    CheckInteropFieldException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
}
