using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Runtime.Remoting;
using System.Text;
using Alririo.Diagnostics;

namespace Alririo
{
  public static class ExceptionExtensions
  {
    /// <summary>
    /// Writes the exception tree to the trace and returns false, so that it can log inside an
    /// exception filter without catching: <c>catch (Exception e) when (e.Trace())</c>.
    /// </summary>
    public static bool Trace(this Exception self)
    {
      if (self != null)
      {
        TraceMT.WriteLine("#### Exception: " + self.FormatTree());
      }
      return false;
    }

    /// <summary>
    /// The exception and all its inner exceptions, depth first, aggregates included.
    /// </summary>
    public static IEnumerable<Exception> Exceptions(this Exception self)
    {
      if (self == null)
      {
        yield break;
      }
      yield return self;
      var inners = self is AggregateException aggregate
        ? aggregate.InnerExceptions.AsEnumerable()
        : self.InnerException == null ? Enumerable.Empty<Exception>() : new[] { self.InnerException };
      foreach (var inner in inners.SelectMany(Exceptions))
      {
        yield return inner;
      }
    }

    /// <summary>
    /// The exceptions that tell something: aggregates are replaced by the exceptions they hold,
    /// an ordinary exception comes with the chain of its inner exceptions.
    /// </summary>
    public static IEnumerable<Exception> FlattenEx(this Exception self)
    {
      return self.Exceptions().Where(e => !(e is AggregateException));
    }

    /// <summary>
    /// The message of each exception of the tree (inner ones included), formatted with
    /// <paramref name="format"/> where {0} stands for the message.
    /// </summary>
    public static IEnumerable<string> FormatMessages(this Exception self, string format = "{0}")
    {
      return self.Exceptions().Select(e => string.Format(format, e.Message));
    }

    /// <summary>
    /// "Type: message".
    /// </summary>
    public static string FormatMessage(this Exception self)
    {
      return self == null ? string.Empty : $"{self.GetType().Name}: {self.Message}";
    }

    /// <summary>
    /// The type and message of each exception of the tree, one per line, inner exceptions
    /// indented below their outer one.
    /// </summary>
    public static string FormatMessageTree(this Exception self)
    {
      var text = new StringBuilder();
      AppendTree(text, self, 0, withStackTrace: false);
      return text.ToString().TrimEnd();
    }

    /// <summary>
    /// Like <see cref="FormatMessageTree"/>, with the stack trace of each exception.
    /// </summary>
    public static string FormatTree(this Exception self)
    {
      var text = new StringBuilder();
      AppendTree(text, self, 0, withStackTrace: true);
      return text.ToString().TrimEnd();
    }

    /// <summary>
    /// Throws the exception again keeping its original stack trace; does nothing for null.
    /// </summary>
    public static void Rethrow(this Exception self)
    {
      if (self != null)
      {
        ExceptionDispatchInfo.Capture(self).Throw();
      }
    }

    /// <summary>
    /// True when the exception tells that a .NET remoting peer cannot be reached or has gone
    /// away (an aggregate counts when one of the exceptions it holds does). Inner exceptions are
    /// not searched: a failed command whose cause was a socket error is no remoting failure.
    /// </summary>
    public static bool IsRemotingException(this Exception self)
    {
      if (self is AggregateException aggregate)
      {
        return aggregate.Flatten().InnerExceptions.Any(IsRemotingException);
      }
      return self is RemotingException || self is SocketException;
    }

    private static void AppendTree(StringBuilder text, Exception exception, int level, bool withStackTrace)
    {
      if (exception == null)
      {
        return;
      }
      var margin = new string(' ', 2 * level);
      text.Append(margin).AppendLine(exception.FormatMessage());
      if (withStackTrace && exception.StackTrace != null)
      {
        foreach (var line in exception.StackTrace.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
        {
          text.Append(margin).Append("  ").AppendLine(line.Trim());
        }
      }
      var inners = exception is AggregateException aggregate
        ? aggregate.InnerExceptions.AsEnumerable()
        : new[] { exception.InnerException };
      foreach (var inner in inners)
      {
        AppendTree(text, inner, level + 1, withStackTrace);
      }
    }
  }
}
