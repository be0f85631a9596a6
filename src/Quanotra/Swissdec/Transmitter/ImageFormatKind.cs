/*
 * Defines three image format values, numbered 0 to 2 in declaration order.
 */
namespace Quanotra.Swissdec.Transmitter
{
    /// <summary/>
    public enum ImageFormatKind
    {
        /// <summary>
        /// As the zero value, Bmp is the default of an unassigned field.
        /// </summary>
        Bmp,
        Gif,
        Png,
    }

}
