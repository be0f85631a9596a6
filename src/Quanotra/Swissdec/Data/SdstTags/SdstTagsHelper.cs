namespace Quanotra.Swissdec.Data.SdstTags
{
    /// <summary>
    /// The service-type tags of the messages, under the names of the message classes.
    /// </summary>
    public static class SdstTagsHelper
    {
        public const SdstTag DeclareSalaryRequest = SdstTag.DeclareSalary;
        public const SdstTag DeclareSalaryResponse = SdstTag.DeclareSalaryResponse;
        public const SdstTag DeclareSalarySyncRequest = SdstTag.DeclareSalarySync;
        public const SdstTag SynchronizeContractResponse = SdstTag.SynchronizeContractResponse;
    }
}
