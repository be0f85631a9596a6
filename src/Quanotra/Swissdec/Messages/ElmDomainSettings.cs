/*
 * Sets up the JSON domain for Elm messages and memos. The builder admits types from the namespaces
 * of StoreMemo and ElmMessage, and draws them from the assemblies of ElmMessage, StoreMemo and
 * PingMemo. Default builds one shared settings instance from it that indents its output.
 */
using Alririo.Json;
using Alririo.Reflection;
using Quanotra.Swissdec.Consumer;
using Quanotra.Swissdec.Model.Memos;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Quanotra.Swissdec.Messages
{
	public class ElmDomainBuilder :
		JsonDomainSettingsBuilder
	{
		public ElmDomainBuilder()
			: base
			(
				typeNameOptions: new TypeNameOptions
				(
					TypeNameCase.Lower,
					new string[]
					{
						"Memo",
						"Message",
					}
				),
				typeFilter: new TypeFilter(false)
					.IncludeNamespace(typeof(StoreMemo).Namespace)
					.IncludeNamespace(typeof(ElmMessage).Namespace),
				knownAssemblies: AssemblyCollection.Empty
					.Include(typeof(ElmMessage).Assembly)
					.Include(typeof(StoreMemo).Assembly)
					.Include(typeof(PingMemo).Assembly)
				)
		{
		}
	}

	public static class ElmDomainSettings
	{
		public static readonly JsonDomainSettings Default =
			new ElmDomainBuilder()
			.Build
			(
				settings =>
				{
					settings.Formatting = Formatting.Indented;
					// Null members are left out of the JSON instead of being written as null.
					settings.NullValueHandling = NullValueHandling.Ignore;
				}
			);
	}
}
