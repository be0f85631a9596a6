namespace Quanotra.Swissdec.Data.SdcTags
{
    /// <summary>
    /// The container tags of the status messages, under the names the messages read them by.
    /// </summary>
    public static class SdcTagsHelper
    {
        public const SdcTag JobFinished = SdcTag.JobFinished;
        public const SdcTag PlausibilityState = SdcTag.PlausibilityState;
    }
}
