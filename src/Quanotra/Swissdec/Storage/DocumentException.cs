/*
 * Exception that carries the IDocument it concerns as its context along with the inner exception,
 * and can be serialized.
 */
using Alririo;
using System;
using System.Runtime.Serialization;

namespace Quanotra.Swissdec.Storage
{
	[Serializable]
	public sealed class DocumentException : ContextException<IDocument>
	{
		public DocumentException(IDocument context, Exception innerException)
			: base(context, innerException)
		{ }

		/// <summary>
		/// Used only when the exception is deserialized; it hands the stored state to the base
		/// class.
		/// </summary>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
		DocumentException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
	}
}
