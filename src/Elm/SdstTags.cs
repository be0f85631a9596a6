using System.Collections.Generic;
using Alririo;

namespace Elm
{
	/// <summary>
	/// Liste des tags SD/C/ST utilisés de bases pour les appels un envers l'IDS.
	/// </summary>
	public static class SdstTags
	{
		/// <summary>
		/// Retourne la liste des types de service disponibles en requête synchrone (bloquante).
		/// </summary>
		public static IEnumerable<SdsTag> SendServices()
		{
			// The synchronous list is the same as the asynchronous one.
			return SdstTags.SendAsyncServices();
		}

		/// <summary>
		/// Retourne la liste des types de service disponibles en requête asynchrone (non-bloquante).
		/// </summary>
		public static IEnumerable<SdsTag> SendAsyncServices()
		{
			yield return SdsTag.DeclareSalary;
			yield return SdsTag.SynchronizeContract;
		}
	}
}
