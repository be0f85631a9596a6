// Stand-in for the Swissdec distributor (not Swissdec software): the completion, where the
// company looks at what an insurance received and releases it.

using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace Stubs.Distributor
{
  /// <summary>
  /// The completion pages at http://localhost:PORT/completion/&lt;declaration id&gt;/&lt;domain&gt;,
  /// the Completion/Url of the job state of a receiver with a completion. The transmitter adds
  /// the receiver's credentials as ?key=…&amp;password=… (002 CompletionLoginInfoExtensions).
  /// GET shows the receiver, the persons of the declaration with salaries for it and a release
  /// button; POST to the same address (the button, or e.g. `curl -d release=1 URL`) releases the data,
  /// after which GetResult answers Success for it.
  /// </summary>
  internal sealed class CompletionPortal
  {
    public const string PathPrefix = "/completion/";

    public CompletionPortal(JobStore store, int port)
    {
      this.store = store;
      this.baseUrl = string.Format(CultureInfo.InvariantCulture, "http://localhost:{0}", port);
    }

    public bool Serves(HttpListenerRequest request)
    {
      return request.Url.AbsolutePath.StartsWith(PathPrefix, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The completion address of a receiver, without its credentials.
    /// </summary>
    public string UrlOf(Receiver receiver)
    {
      return baseUrl + PathOf(receiver);
    }

    public void Handle(HttpListenerContext context)
    {
      var request = context.Request;
      int status;
      string title, body;

      try
      {
        var receiver = Find(request, out status, out title);
        if (receiver == null)
        {
          body = Html(title);
        }
        else if (request.HttpMethod == "POST" && request.ContentLength64 < 0)
        {
          // A POST without Content-Length: Mono's listener has answered 411 already.
          return;
        }
        else if (request.HttpMethod == "POST")
        {
          if (DateTime.Now > receiver.CompletionExpiry)
          {
            status = 410;
            title = "The completion of " + receiver.Name + " has expired.";
            body = Html(title);
          }
          else
          {
            var first = receiver.Release();
            Log.Write("completion: {0} of job {1} {2}", receiver, receiver.Job.Key, first ? "released" : "was released before");
            status = 200;
            title = "Released";
            body = Page(receiver, request.Url.PathAndQuery);
          }
        }
        else if (request.HttpMethod == "GET")
        {
          Log.Write("completion: {0} of job {1} opened", receiver, receiver.Job.Key);
          status = 200;
          title = "Completion";
          body = Page(receiver, request.Url.PathAndQuery);
        }
        else
        {
          status = 405;
          body = Html("Only GET and POST are served.");
        }
      }
      catch (Exception e)
      {
        status = 500;
        body = Html("The stand-in failed: " + e.Message);
      }

      try
      {
        var bytes = new UTF8Encoding(false).GetBytes(body);
        context.Response.StatusCode = status;
        context.Response.ContentType = "text/html; charset=utf-8";
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
      }
      catch (Exception e)
      {
        Log.Write("{0}: the page could not be sent: {1}", request.Url.AbsolutePath, e);
        context.Response.Abort();
      }
    }

    /// <summary>
    /// The receiver the request's key names, if its password and the address match.
    /// </summary>
    private Receiver Find(HttpListenerRequest request, out int status, out string problem)
    {
      var query = (request.Url.Query ?? "").TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
        .Select(pair => pair.Split(new[] { '=' }, 2))
        .ToLookup(pair => Uri.UnescapeDataString(pair[0]), pair => pair.Length > 1 ? Uri.UnescapeDataString(pair[1].Replace('+', ' ')) : "");
      var key = query["key"].FirstOrDefault();
      var password = query["password"].FirstOrDefault();

      if (key == null || password == null)
      {
        status = 401;
        problem = "The completion needs the key and password of the receiver (?key=…&password=…).";
        return null;
      }
      var receiver = store.FindReceiver(key.Trim());
      if (receiver == null || !receiver.NeedsCompletion || receiver.Password != password.Trim()
        || !string.Equals(PathOf(receiver), request.Url.AbsolutePath, StringComparison.OrdinalIgnoreCase))
      {
        status = 403;
        problem = "Unknown completion or wrong credentials.";
        return null;
      }
      status = 200;
      problem = null;
      return receiver;
    }

    private static string PathOf(Receiver receiver)
    {
      return PathPrefix + receiver.Job.DeclarationId + "/" + receiver.Domain + "/" + Uri.EscapeDataString((receiver.InstitutionId ?? "").TrimStart('#'));
    }

    /// <summary>
    /// The receiver, its state, the persons with salaries for it and, before the release, the
    /// release button (a form posting to the same address).
    /// </summary>
    private static string Page(Receiver receiver, string pathAndQuery)
    {
      var job = receiver.Job;
      var ns = job.Ns;
      var persons = job.Persons.Where(p => receiver.SalariesOf(p).Any()).ToList();
      var released = receiver.ReleasedAt;

      var html = new XElement("html",
        new XElement("head", new XElement("title", "Completion (stand-in) - " + receiver.Name)),
        new XElement("body",
          new XElement("h1", "Completion (stand-in): " + receiver.Name),
          new XElement("p", $"Declaration {job.DeclarationId}, receiver {receiver}, {persons.Count} person(s)."),
          new XElement("table",
            new XElement("tr", new XElement("th", "Employee number"), new XElement("th", "Lastname"), new XElement("th", "Firstname"), new XElement("th", "Salaries")),
            persons.Select(person =>
            {
              var particulars = person.Element(ns.Sd + "Particulars");
              return new XElement("tr",
                new XElement("td", (string) particulars?.Element(ns.Sd + "EmployeeNumber")),
                new XElement("td", (string) particulars?.Element(ns.Sd + "Lastname")),
                new XElement("td", (string) particulars?.Element(ns.Sd + "Firstname")),
                new XElement("td", receiver.SalariesOf(person).Count()));
            })),
          released == null
            ? (object) new XElement("form", new XAttribute("method", "post"), new XAttribute("action", pathAndQuery),
                new XElement("p", $"Open until {receiver.CompletionExpiry.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture)}."),
                new XElement("input", new XAttribute("type", "hidden"), new XAttribute("name", "release"), new XAttribute("value", "1")),
                new XElement("button", new XAttribute("type", "submit"), "Release"))
            : new XElement("p", new XAttribute("id", "released"), $"Released {released.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)}.")));

      return "<!DOCTYPE html>\n" + html.ToString();
    }

    private static string Html(string text)
    {
      return "<!DOCTYPE html>\n" + new XElement("html", new XElement("body", new XElement("p", text))).ToString();
    }

    private readonly JobStore store;
    private readonly string baseUrl;
  }
}
