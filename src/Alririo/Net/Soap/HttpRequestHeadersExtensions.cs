using System.Net.Http.Headers;

namespace Alririo.Net.Soap
{
  public static class HttpRequestHeadersExtensions
  {
    /// <summary>
    /// Accepts the given media type (with its charset); nothing is added for null.
    /// </summary>
    public static void AddQualityMediaType(this HttpRequestHeaders self, MediaTypeHeaderValue mediaType)
    {
      if (mediaType == null)
      {
        return;
      }
      self.Accept.Add(new MediaTypeWithQualityHeaderValue(mediaType.MediaType) { CharSet = mediaType.CharSet });
    }
  }
}
