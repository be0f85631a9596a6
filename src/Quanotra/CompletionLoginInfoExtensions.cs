/*
 * Builds the completion address for a login. GetCompletionUri parses the completion URL and, when
 * credentials are present, appends key and password as query parameters. GetCompletionUrl returns
 * the absolute string form of that URI, and gives null when there is no completion info.
 */
using Alririo;
using Quanotra.Swissdec.Data;
using System;
using System.Collections.Generic;

namespace Quanotra
{
    public static class CompletionLoginInfoExtensions
    {
        public static Uri GetCompletionUri(this ICompletionLoginInfo self)
        {
            var completionInfo = self.Completion;

            if (completionInfo != null)
            {
                // The Uri constructor throws if Url is null or is not an absolute URI.
                var uri = new Uri(completionInfo.Url);

                var credentials = self.Credentials;

                if (credentials != null)
                {
                    // With null Credentials the parsed URL is returned unchanged.
                    return uri.AppendParametersToQueryString(new Dictionary<string, string>
                    {
                         { "key", credentials.Key },
                         { "password", credentials.Password },
                    });
                }
                else
                {
                    return uri;
                }
            }
            else
            {
                return null;
            }
        }

        public static string GetCompletionUrl(this ICompletionLoginInfo self)
        {
            var uri = self.GetCompletionUri();

            return uri == null ? null : uri.AbsoluteUri;
        }
    }
}
