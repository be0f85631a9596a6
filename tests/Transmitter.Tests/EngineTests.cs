/*
 * Tests the engine's calls that need no declaration, each on its own Application with a distinct
 * local tcp port (47001 to 47004). Ping and CheckInterop go out to the distributor that the "sd"
 * collection fixture starts. Their answers are checked against the request, which the Engine
 * builds itself and returns next to the response. A recorded CheckInterop answer is then
 * re-checked against altered copies of its request. The KLE test opens and closes one cabinet in a
 * temporary folder. The consumer test runs an in-process gRPC server, hands its address to
 * ConnectConsumer, and waits for the port that comes back in CreateDispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Google.Protobuf;
using Grpc.Core;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage.Files;
using Quanotra.Swissdec.Transmitter;
using Xunit;
using CheckInteropBundle = Quanotra.Swissdec.CheckInteropBundle;
using CheckInteropFieldException = Quanotra.Swissdec.CheckInteropFieldException;
using Proto = Quanotra.Swissdec.Consumer.Proto;

namespace Transmitter.Tests
{
    /// <summary>
    /// The Engine calls without a verb (007): ping, interoperability check, KLE cabinets on the
    /// Paul stand-in and the consumer channel, on an application of this process.
    /// </summary>
    [Collection("sd")]
    public class EngineTests
    {
        /// <summary>
        /// One bound for every wait in these tests: Rx Timeout on the engine's observables, and
        /// Task.Delay in the consumer test.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(60);

        [Fact]
        public void PingAndCheckInteropGetTheDistributorsComputedAnswers()
        {
            using (var application = new Application(new Uri("tcp://127.0.0.1:47001/sd")))
            {
                var before = DateTimeOffset.Now;
                // Timeout turns a silent distributor into a TimeoutException instead of a hung
                // test; FirstAsync().Wait() blocks until the first state arrives.
                var state = application.Engine.Ping(Configuration.Stable, 4.0m).Timeout(Wait).FirstAsync().Wait();

                Assert.Equal(ConnectionStatus.Online, state.Status);
                Assert.True(state.IsReady);
                // The server clock is only required to lie within 5 seconds of the local window
                // around the call, which allows for small drift between the two clocks.
                Assert.InRange(state.ServerTime.Value, before.AddSeconds(-5), DateTimeOffset.Now.AddSeconds(5));

                var check = application.Engine.CheckInterop(Configuration.Stable, 4.0m, 12.5m).Timeout(Wait).FirstAsync().Wait();

                Assert.Null(check.Exception);
                // Decimal equality ignores scale, so the 12.5m passed in matches 12.50m.
                Assert.Equal(12.50m, check.Request.SecondOperand);
                // With a first operand of 100, the answer must carry 112.50 here and 87.50 on the
                // next line.
                Assert.Equal(check.Request.FirstOperand + 12.50m, check.Response.AdditionResult);
                Assert.Equal(check.Request.FirstOperand - 12.50m, check.Response.SubtractionResult);
                Assert.Equal(check.Request.UmlautString.ToLowerInvariant(), check.Response.UmlautString);
                Assert.True(check.Response.UmlautStringIsCorrect);
            }
        }

        [Fact]
        public void AnAnswerThatDoesNotFitTheRequestIsRejected()
        {
            using (var application = new Application(new Uri("tcp://127.0.0.1:47002/sd")))
            {
                var check = application.Engine.CheckInterop(Configuration.Stable, 4.0m, 3m).Timeout(Wait).FirstAsync().Wait();
                Assert.Null(check.Exception);
                var asked = check.Request;

                // The same answer to another second operand: both results are wrong.
                var otherOperand = new CheckInteropRequest(ElmVersion.V4, asked.UmlautString, asked.FirstOperand, 4m, asked.SystemDateTime, asked.MonitoringId);
                // The answer was computed for the second operand 3, so checked against 4 both the
                // sum (x+3 against x+4) and the difference fail, giving two field exceptions; the
                // response object is kept as it was.
                var wrong = new CheckInteropBundle(otherOperand, check.Response).ToCheckInteropState();
                Assert.Same(check.Response, wrong.Response);
                Assert.Equal(2, wrong.Exception.InnerExceptions.Count);
                Assert.All(wrong.Exception.InnerExceptions, e => Assert.IsType<CheckInteropFieldException>(e));

                // The same answer to a request sent ten minutes earlier: the clocks do not match.
                var earlier = new CheckInteropRequest(ElmVersion.V4, asked.UmlautString, asked.FirstOperand, asked.SecondOperand, asked.SystemDateTime.AddMinutes(-10), asked.MonitoringId);
                var late = new CheckInteropBundle(earlier, check.Response).ToCheckInteropState();
                // Here the operands still match, so the shifted SystemDateTime is the only
                // failure.
                Assert.IsType<TimeMismatchException>(Assert.Single(late.Exception.InnerExceptions));
            }
        }

        [Fact]
        public void KleCabinetOpensAndClosesThroughTheEngine()
        {
            using (var folder = new TempFolder())
            using (var application = new Application(new Uri("tcp://127.0.0.1:47003/sd")))
            {
                var engine = application.Engine;
                // The folder's using encloses the application's, so the application is disposed
                // first and the cabinet's store outlives it.
                var id = new KleCabinetId("KLE-A", new StoreNodeLocation(folder.Path));

                var cabinet = engine.OpenKleCabinet(id, null, TaskPoolScheduler.Default);

                // Lookup by name returns the instance opened with the full id.
                Assert.Same(cabinet, engine.OpenKleCabinet("KLE-A"));
                // The engine enumerates KLE and ELM cabinets separately; the cast picks which.
                // Only the KLE one exists here.
                Assert.Same(cabinet, Assert.Single((IEnumerable<KleCabinet>) engine));
                Assert.Empty(((IEnumerable<ElmCabinet>) engine).ToArray());
                Assert.NotNull(cabinet.Services.PaulService);

                // Opened twice, it stays until the second close.
                Assert.Same(cabinet, engine.OpenKleCabinet(id, null, TaskPoolScheduler.Default));
                // Two opens need two closes: after the first, the cabinet is still found by name.
                engine.CloseKleCabinet("KLE-A");
                Assert.Same(cabinet, engine.OpenKleCabinet("KLE-A"));

                engine.CloseKleCabinet("KLE-A");
                Assert.Empty(((IEnumerable<KleCabinet>) engine).ToArray());
                // After the last close, a lookup by name throws instead of returning null.
                Assert.Throws<InvalidOperationException>(() => engine.OpenKleCabinet("KLE-A"));
            }
        }

        [Fact]
        public async Task ConnectConsumerCallsTheConsumerWithTheApplicationsPort()
        {
            // TrySetResult, unlike SetResult, does not throw if CreateDispatcher is called more
            // than once.
            var ports = new TaskCompletionSource<int>();
            // Port 0 lets the system pick a free port; the port actually bound is read after
            // Start.
            var server = new Server
            {
                Services = { Consumer(request => ports.TrySetResult(request.TransmitterPort)) },
                Ports = { new ServerPort("127.0.0.1", 0, ServerCredentials.Insecure) },
            };
            server.Start();
            try
            {
                using (var application = new Application(new Uri("tcp://127.0.0.1:47004/sd")))
                {
                    // The consumer is expected to be called back with the application's own port,
                    // 47004 from its Uri.
                    application.Engine.ConnectConsumer(ConsumerInfo.Salaires, new Uri("http://127.0.0.1:" + server.Ports.First().BoundPort));

                    // WhenAny returns whichever task ends first, so a missing call fails the
                    // assertion after Wait instead of awaiting forever.
                    Assert.Same(ports.Task, await Task.WhenAny(ports.Task, Task.Delay(Wait)));
                    Assert.Equal(47004, await ports.Task);
                }
            }
            finally
            {
                // Runs even when an assertion throws, so the server does not keep its port.
                await server.ShutdownAsync();
            }
        }

        /// <summary>
        /// The consumer's CreateDispatcher (the generated types are client-only).
        /// </summary>
        private static ServerServiceDefinition Consumer(Action<Proto.CreateDispatcherRequest> onCreateDispatcher)
        {
            // The service and method names must match what the transmitter's client calls; the
            // marshallers convert with the protobuf ToByteArray and Parser.ParseFrom.
            var method = new Method<Proto.CreateDispatcherRequest, Proto.CreateDispatcherResponse>(
                MethodType.Unary, "quanotra.swissdec.consumer.ConsumerService", "CreateDispatcher",
                Marshallers.Create(m => m.ToByteArray(), Proto.CreateDispatcherRequest.Parser.ParseFrom),
                Marshallers.Create(m => m.ToByteArray(), Proto.CreateDispatcherResponse.Parser.ParseFrom));
            return ServerServiceDefinition.CreateBuilder()
                .AddMethod(method, (request, context) =>
                {
                    // The callback sees the request before the empty response is returned.
                    onCreateDispatcher(request);
                    return Task.FromResult(new Proto.CreateDispatcherResponse());
                })
                .Build();
        }
    }
}
