#if !(WINDOWS_PHONE || SILVERLIGHT || NETSTANDARD1_0)

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Not intended to be used directly by user code.
    /// </summary>
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}

#endif
