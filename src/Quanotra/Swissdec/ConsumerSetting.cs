/*
 * Lists the keys of the consumer settings. Each member carries an RTag attribute that holds a text
 * value for that key.
 */
namespace Quanotra.Swissdec
{
    using Alririo.ComponentModel;

    [RTag("..0:(-)")]
    public enum ConsumerSetting
    {
        [RTag("1..:quanotra")] MonitoringId,
        [RTag("1..:1034.11")] Certificate,
        [RTag("1..:Quanotra SA")] CompanyName,
        [RTag("1..:EPSI-")] RequestIdPrefix,
        [RTag("1..:4.0")] ElmSalaryStandardVersion,
        [RTag("1..:Crésus Salaires")] AgentName,
        [RTag("1..:12.0")] AgentVersion,
    }
}
