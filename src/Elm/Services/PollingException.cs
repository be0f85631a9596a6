using System;
using System.Runtime.Serialization;

namespace Elm.Services
{
	/// <summary>
	/// Represents exceptions which are thrown when polling.
	/// </summary>
	[Serializable]
	public class PollingException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PollingException"/> class.
		/// </summary>
		/// <param name="innerException">The inner exception.</param>
		public PollingException(Exception innerException) : base(String.Empty, innerException)
		{
		}

		/// <summary>
		/// Constructor used when the exception is restored from serialized data.
		/// </summary>
		protected PollingException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
