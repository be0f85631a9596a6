namespace Quanotra.Swissdec
{
    /// <summary>
    /// Marks an exception that already stands for a Swissdec failure, so ToSwissdec() does not
    /// wrap it again.
    /// </summary>
    public interface ISwissdecException
    {
    }
}
