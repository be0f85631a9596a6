using Alririo.ComponentModel;





namespace Quanotra.Swissdec
{
    /// <summary>
    /// Represents the parameters of the client. For now, only
    /// CresusSalaires is supported.
    /// </summary>
    public enum ClientKind : int
    {
        Unknown = 0,

        [RTag("Crésus Salaires")]
        CresusSalaires = ClientKind.Cresus,

        Cresus = 1,

        /// <summary>
        /// The transmitter's own client settings (no WIPC window).
        /// </summary>
        Internal = ClientKind.Cresus,
    }

    /// <summary>
    /// All the Settings used by the client.
    /// </summary>
    [RTag("..0:(-)")]
    public enum ClientSetting : int
    {
        [RTag("1..:quanotra")]
        MonitoringId = 0,

        [RTag("1..:1034.11")]
        Certificate = 1,

        [RTag("1..:Quanotra SA")]
        CompanyName = 2,

        /// <summary>
        /// Becomes the start of every request id, followed by the tick count.
        /// </summary>
        [RTag("1..:EPSI-")]
        RequestIdPrefix = 3,

        [RTag("1..:4.0")]
        ElmSalaryStandardVersion = 4,

        [RTag("1..:Crésus Salaires")]
        AgentName = 5,

        [RTag("1..:12.0")]
        AgentVersion = 6,
    }
}
