using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Alririo
{
  /// <summary>
  /// An exception tied to the thing (<see cref="Context"/>) it happened with. The context is not
  /// serialized; its text is kept in the message.
  /// </summary>
  [Serializable]
  public abstract class ContextException<TContext> : Exception
  {
    protected ContextException(TContext context, Exception innerException)
      : this(context, FormatMessage(context, innerException), innerException)
    {
    }

    protected ContextException(TContext context, string message, Exception innerException)
      : base(message, innerException)
    {
      this.context = context;
    }

    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    protected ContextException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    public TContext Context => context;

    private static string FormatMessage(TContext context, Exception innerException)
    {
      return innerException == null
        ? $"{context}"
        : $"{context}: {innerException.Message}";
    }

    [NonSerialized]
    private readonly TContext context;
  }
}
