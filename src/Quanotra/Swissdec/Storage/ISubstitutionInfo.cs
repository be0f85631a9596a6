using Quanotra.Swissdec.Data;
using System;

namespace Quanotra.Swissdec.Storage
{
	/// <summary>
	/// The <c>ISubstitutionInfo</c> interface contains the information related
	/// to the substitution request.
	/// </summary>
	public interface ISubstitutionInfo
	{
		CaseId CaseId
		{
			get;
		}

		string DeclarationId
		{
			get;
		}

		/// <summary>
		/// Id of the predecessor declaration that was in an accepted state.
		/// </summary>
		string PredecessorIdWithAcceptedState
		{
			get;
		}

		DateTimeOffset CreationDate
		{
			get;
		}

		/// <summary>
		/// States which part of the declaration the substitution covers.
		/// </summary>
		SubstitutionDomain SubstitutionDomain
		{
			get;
		}

		SendRequest InitialRequest
		{
			get;
		}

		ServiceResponse InitialResponse
		{
			get;
		}
	}
}
