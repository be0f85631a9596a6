namespace Quanotra.Swissdec.Services.Common
{
    /// <summary>
    /// The Swissdec common schema of 2018-09-01 that the KLE (IncidentDeclaration 20180901) and
    /// SUA (OrganizationAuthentication 20190301) service types share: their Ping and
    /// CheckInteroperability elements are of its types, and its elements are qualified.
    /// </summary>
    public static class CommonXsd
    {
        public const string Namespace = "http://www.swissdec.ch/schema/common/20180901/Common";
    }
}
