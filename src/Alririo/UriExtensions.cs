using System;
using System.Collections.Generic;
using System.Linq;

namespace Alririo
{
  public static class UriExtensions
  {
    /// <summary>
    /// The URI with the parameters added to its query string, names and values escaped.
    /// </summary>
    public static Uri AppendParametersToQueryString(this Uri self, IDictionary<string, string> parameters)
    {
      var builder = new UriBuilder(self);
      var query = builder.Query.TrimStart('?');
      var added = (parameters ?? new Dictionary<string, string>())
        .Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? string.Empty));
      builder.Query = string.Join("&", new[] { query }.Where(q => q.Length > 0).Concat(added));
      return builder.Uri;
    }
  }
}
