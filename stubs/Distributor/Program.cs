// Stand-in for the Swissdec distributor (not Swissdec software): a local web service that answers
// the transmitter's requests on this machine, for tests. See README.md beside this file.

using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace Stubs.Distributor
{
  /// <summary>
  /// Starts the stand-in: listens on http://localhost:PORT/ until stdin closes (unless
  /// --no-stdin) or the process gets SIGTERM. /completion/… are the completion pages
  /// (<see cref="CompletionPortal"/>), every other address the SOAP services.
  ///
  ///   mono Distributor.exe [--port PORT] [--certificates FOLDER] [--no-stdin]
  ///
  /// PORT defaults to 8731 (the port of the project's Resources.resx addresses); FOLDER holds
  /// the test keys made by stubs/certificates/make-test-certificates.sh: server.p12 (the
  /// stand-in's key) and client.crt (the transmitter's certificate, the only signer accepted;
  /// without it any signer whose signature verifies is accepted).
  /// </summary>
  internal static class Program
  {
    public const int DefaultPort = 8731;

    /// <summary>
    /// The password of the test key files (the same literal the transmitter passes).
    /// </summary>
    private const string TestCertificatePassword = "<TEST_CERTIFICATE_PASSWORD>";

    private static volatile bool stopping;

    private static int Main(string[] args)
    {
      var port = DefaultPort;
      var certificates = Path.Combine("stubs", "certificates", "generated");
      var watchStdin = true;

      for (var i = 0; i < args.Length; i++)
      {
        switch (args[i])
        {
          case "-p":
          case "--port":
            port = int.Parse(args[++i], CultureInfo.InvariantCulture);
            break;
          case "-c":
          case "--certificates":
            certificates = args[++i];
            break;
          case "--no-stdin":
            watchStdin = false;
            break;
          default:
            if (!int.TryParse(args[i], NumberStyles.None, CultureInfo.InvariantCulture, out port))
            {
              Console.Error.WriteLine("usage: Distributor.exe [--port PORT] [--certificates FOLDER] [--no-stdin]");
              return 2;
            }
            break;
        }
      }

      var serverCertificate = new X509Certificate2(Path.Combine(certificates, "server.p12"), TestCertificatePassword, X509KeyStorageFlags.Exportable);
      var clientPath = Path.Combine(certificates, "client.crt");
      var clientCertificates = File.Exists(clientPath) ? new[] { new X509Certificate2(clientPath) } : null;

      var listener = new HttpListener();
      listener.Prefixes.Add(string.Format(CultureInfo.InvariantCulture, "http://localhost:{0}/", port));
      listener.Start();

      var store = new JobStore();
      var completion = new CompletionPortal(store, port);
      var endpoint = new SoapEndpoint(new ElmService(store, completion), serverCertificate, clientCertificates);
      Log.Write("Swissdec distributor stand-in listening on http://localhost:{0}/ (server key {1})", port, serverCertificate.Subject);

      if (watchStdin)
      {
        new Thread(() =>
        {
          while (Console.In.ReadLine() != null)
          {
          }
          Log.Write("stdin closed, stopping");
          stopping = true;
          listener.Close();
        }) { IsBackground = true }.Start();
      }

      while (true)
      {
        HttpListenerContext context;
        try
        {
          context = listener.GetContext();
        }
        catch (Exception) when (stopping)
        {
          return 0;
        }
        if (completion.Serves(context.Request))
        {
          ThreadPool.QueueUserWorkItem(_ => completion.Handle(context));
        }
        else
        {
          ThreadPool.QueueUserWorkItem(_ => endpoint.Handle(context));
        }
      }
    }
  }

  /// <summary>
  /// One line per event on stdout.
  /// </summary>
  internal static class Log
  {
    public static void Write(string format, params object[] args)
    {
      var line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " " + string.Format(CultureInfo.InvariantCulture, format, args);
      lock (typeof(Log))
      {
        Console.Out.WriteLine(line);
        Console.Out.Flush();
      }
    }
  }
}
