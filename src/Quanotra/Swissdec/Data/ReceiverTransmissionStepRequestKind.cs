namespace Quanotra.Swissdec.Data
{
    /// <summary>
    /// Bounds of a receiver's transmission step, by the request kind it is at (in the order of
    /// <see cref="RequestKind"/>).
    /// </summary>
    public static class ReceiverTransmissionStepRequestKind
    {
        /// <summary>
        /// Any step that has not asked for its result yet.
        /// </summary>
        public const RequestKind Any = RequestKind.GetStatus;
    }
}
