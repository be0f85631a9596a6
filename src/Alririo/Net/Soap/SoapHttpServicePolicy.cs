using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Polly;
using Polly.CircuitBreaker;

namespace Alririo.Net.Soap
{
  /// <summary>
  /// How a SOAP call deals with a service that does not answer: transport errors and the
  /// statuses 408, 429, 502, 503, 504 are retried after 1, 2 and 4 seconds (when retrying is on);
  /// after <see cref="FailuresBeforeBreaking"/> such failures in a row the circuit breaks and
  /// calls fail at once for <see cref="BreakDuration"/>. A SOAP fault (HTTP 500) is an answer,
  /// not a failure. The callbacks get the failed response (null for a transport error), the
  /// exception (null for a failure status) and the delay before the retry or the break duration.
  /// </summary>
  public class SoapHttpServicePolicy
  {
    public const int RetryCount = 3;

    public const int FailuresBeforeBreaking = 4;

    public static readonly TimeSpan BreakDuration = TimeSpan.FromSeconds(30);

    public SoapHttpServicePolicy(Action<HttpResponseMessage, Exception, TimeSpan> onRetry, Action<HttpResponseMessage, Exception, TimeSpan> onBreak, bool retry)
    {
      var breaker = HandleFailures()
        .CircuitBreakerAsync(
          FailuresBeforeBreaking,
          BreakDuration,
          (outcome, duration) => onBreak?.Invoke(outcome.Result, outcome.Exception, duration),
          () => { });

      if (retry)
      {
        var retrying = HandleFailures()
          .WaitAndRetryAsync(
            RetryCount,
            attempt => TimeSpan.FromSeconds(Math.Pow(2, attempt - 1)),
            (outcome, delay, attempt, context) => onRetry?.Invoke(outcome.Result, outcome.Exception, delay));

        policy = Policy.WrapAsync(retrying, breaker);
      }
      else
      {
        policy = breaker;
      }
    }

    public Task<HttpResponseMessage> ExecuteAsync(Func<CancellationToken, Task<HttpResponseMessage>> send, CancellationToken cancellationToken)
    {
      return policy.ExecuteAsync(send, cancellationToken);
    }

    public static bool IsTransient(HttpStatusCode statusCode)
    {
      switch ((int) statusCode)
      {
        case 408:
        case 429:
        case 502:
        case 503:
        case 504:
          return true;
        default:
          return false;
      }
    }

    private static PolicyBuilder<HttpResponseMessage> HandleFailures()
    {
      return Policy<HttpResponseMessage>
        .Handle<HttpRequestException>()
        .Or<TaskCanceledException>()
        .Or<WebException>()
        .OrResult(response => IsTransient(response.StatusCode));
    }

    private readonly IAsyncPolicy<HttpResponseMessage> policy;
  }
}
