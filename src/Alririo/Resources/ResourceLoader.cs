using System;
using System.IO;
using System.Reflection;

namespace Alririo.Resources
{
  public static class ResourceLoader
  {
    /// <summary>
    /// The bytes of a resource embedded in the assembly, by its manifest name.
    /// </summary>
    public static byte[] LoadBinary(Assembly assembly, string resourceName)
    {
      using (var stream = assembly.GetManifestResourceStream(resourceName))
      {
        if (stream == null)
        {
          throw new FileNotFoundException($"Resource '{resourceName}' not found in assembly '{assembly.GetName().Name}'.", resourceName);
        }
        using (var buffer = new MemoryStream())
        {
          stream.CopyTo(buffer);
          return buffer.ToArray();
        }
      }
    }
  }
}
