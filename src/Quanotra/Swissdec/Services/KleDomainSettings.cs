using Alririo.Json;
using Quanotra.Swissdec.Consumer;
using Newtonsoft.Json;

namespace Quanotra.Swissdec.Services
{
    /// <summary>
    /// The JSON domain of the KLE consumer channel: the channel payloads (ConsumerClientStarted),
    /// the payroll engine's messages and notifications and its company data, written with
    /// lower-case type names, like the ELM domain.
    /// </summary>
    public static class KleDomainSettings
    {
        public static readonly JsonDomainSettings Default =
            new JsonDomainSettingsBuilder
            (
                typeNameOptions: new TypeNameOptions (TypeNameCase.Lower),
                typeFilter: new TypeFilter (false)
                    .IncludeNamespace (typeof (ConsumerClientStarted).Namespace)
                    .IncludeNamespace (typeof (Paul.Messages.Query).Namespace)
                    .IncludeNamespace (typeof (Paul.Domains.Salaires.CompanySummary).Namespace),
                knownAssemblies: AssemblyCollection.Empty
                    .Include (typeof (KleMessage).Assembly)
            )
            .Build
            (
                settings =>
                {
                    settings.Formatting = Formatting.Indented;
                    settings.NullValueHandling = NullValueHandling.Ignore;
                }
            );
    }
}
