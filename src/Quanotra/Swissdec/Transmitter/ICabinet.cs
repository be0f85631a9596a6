using Quanotra.Swissdec.Services;

namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// The <c>ICabinet</c> interface is common to <c>ElmCabinet</c> and <c>KleCabinet</c>.
    /// </summary>
    public interface ICabinet : ICommandTarget
    {
        /// <summary>
        /// Gets the ID.
        /// </summary>
        CabinetId Id { get; }
    }
}
