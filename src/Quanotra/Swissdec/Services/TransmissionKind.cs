namespace Quanotra.Swissdec.Services
{
    /// <summary>
    /// The two kinds of transmission; only Eiv has addresses here.
    /// </summary>
    public enum TransmissionKind
    {
        Piv,

        /// <summary>
        /// EIV Service
        /// </summary>
        Eiv,
    }
}
