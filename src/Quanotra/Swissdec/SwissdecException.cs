/*
 * Marks exceptions as Swissdec errors. ToSwissdec returns an exception that already carries
 * ISwissdecException unchanged, and wraps any other in SwissdecException, which reuses the inner
 * message.
 */
namespace Quanotra.Swissdec
{
  public class SwissdecException : System.Exception, ISwissdecException
  {
    public SwissdecException(System.Exception innerException)
      : base(innerException.Message, innerException)
    {
    }
  }

  public static class SwissdecExceptionExtensions
  {
    public static System.Exception ToSwissdec(this System.Exception exception)
    {
      if (exception is ISwissdecException)
      {
        return exception;
      }
      else
      {
        return new SwissdecException(exception);
      }
    }
  }
}
