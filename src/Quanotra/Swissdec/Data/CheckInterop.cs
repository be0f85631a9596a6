/*
 * Checks one interoperability round trip, in which a request carries fixed umlaut text and two
 * decimal operands and the response echoes flags, lowercase text, their sum and difference, and
 * its own clock. CheckInteropBundle pairs the two messages; Validate gathers every failed check
 * from ValidateFields and throws them together as one CheckInteropException, or returns the bundle
 * unchanged. Clock drift is judged by TimeMismatchException against a two-minute limit, and the
 * expected values live in CheckInterop.Constants.
 */
using Alririo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reactive;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Reactive.Disposables;
using System.Security.Permissions;
using static System.DateTime;
using static System.Environment;

namespace Quanotra.Swissdec.Data
{
	public struct CheckInteropBundle
	{
		public readonly CheckInteropRequest Request;
		public readonly CheckInteropResponse Response;

		public CheckInteropBundle(CheckInteropRequest request, CheckInteropResponse response)
		{
			this.Request = request;
			this.Response = response;
		}

		/// <summary>
		/// ToArray runs the lazy iterator once, so every failed check is collected before the throw
		/// rather than stopping at the first.
		/// </summary>
		public CheckInteropBundle Validate()
		{
			var exceptions = ValidateFields().ToArray();
			if (exceptions.Any())
				throw new CheckInteropException(this, exceptions);
			return this;
		}

		public override string ToString() => string.Join(NewLine, ToStringAtoms);

		/// <summary>
		/// With a null response no check runs and the bundle counts as valid.
		/// </summary>
		private IEnumerable<Exception> ValidateFields()
		{
			// Locals for null checking: this struct can be changed to a default to
			// break ReSharper's redundant null checking.
			var response = this.Response;
			if (response != null)
			{
				var request = this.Request;
				if (!response.UmlautStringIsCorrect)
					yield return new CheckInteropFieldException($"Invalid request's umlaut string: '{request.UmlautString}'");
				if (!response.FirstOperandIsCorrect)
					yield return new CheckInteropFieldException($"Invalid request's first operand: '{request.FirstOperand}'");
				// The response text must equal the lowercase constant exactly; a case or accent
				// difference fails.
				if (response.UmlautString != CheckInterop.Constants.Response.UmlautString)
					yield return new CheckInteropFieldException($"Invalid response's umlautstring: '{response.UmlautString}'");
				// With the constant operands, 999000000000.00 + 1.00 must equal 999000000001.00
				// and the difference 998999999999.00; decimal equality compares values, so a
				// different scale such as 1.0 still matches.
				if (request.FirstOperand + request.SecondOperand != response.AdditionResult)
					yield return new CheckInteropFieldException($"Invalid response's addition: '{response.AdditionResult}'");
				if (request.FirstOperand - request.SecondOperand != response.SubtractionResult)
					yield return new CheckInteropFieldException($"Invalid response's subtraction: '{response.SubtractionResult}'");
				var dual = new DualTime(request.SystemDateTime, response.SystemDateTime);
				// Duration makes the gap absolute, so the server may be ahead or behind; exactly
				// two minutes passes, because the comparison is strictly greater.
				if (dual.Delay.Duration() > TimeMismatchException.MaximumTimeGap)
					yield return new TimeMismatchException(dual);
			}
		}

		/// <summary>
		/// Response comes before request, and a null side is left out of the joined text.
		/// </summary>
		private IEnumerable<string> ToStringAtoms
		{
			get
			{
				if (this.Response != null)
					yield return $"Response: {this.Response.ToStringInline(160)}";
				if (this.Request != null)
					yield return $"Request: {this.Request.ToStringInline(160)}";
			}
		}
	}

	[Serializable]
// ReSharper disable once InconsistentNaming
	public sealed class CheckInteropException : AggregateException, ISwissdecException
	{
		// CODE /!\ don't forget to update the serialization
		[NonSerialized]
		private readonly CheckInteropRequest request;
		/// <summary>
		/// Both message fields are excluded from serialization and the serialization constructor
		/// does not restore them, so a deserialized copy reports null Request and Response.
		/// </summary>
		[NonSerialized]
		private readonly CheckInteropResponse response;

		/// <summary>
		/// Used when the call fails before any response exists, so Response stays null.
		/// </summary>
		public CheckInteropException(CheckInteropRequest request, Exception innerException)
			: base(new[] { innerException })
		{
			this.request = request;
		}

		public CheckInteropException(CheckInteropBundle bundle, IEnumerable<Exception> innerExceptions)
			: base(innerExceptions)
		{
			this.request = bundle.Request;
			this.response = bundle.Response;
		}

		public CheckInteropRequest Request => this.request;

		public CheckInteropResponse Response => this.response;

        // Constructor needed for serialization when exception propagates from a remoting server to the client.
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
// ReSharper disable once UnusedMember.Local
        private CheckInteropException(SerializationInfo info, StreamingContext context)
            : base(info, context) {}
	}

	[Serializable]
	public sealed class CheckInteropFieldException : Exception
	{
		public CheckInteropFieldException(string message)
			: base(message) {}

		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		private CheckInteropFieldException(SerializationInfo info, StreamingContext context)
			: base(info, context) {}
	}

	[Serializable]
	public sealed class TimeMismatchException : Exception, ISwissdecException, IEquatable<TimeMismatchException>
	{
		/// <summary>
		/// Shared limit used by Validate, GetException and the bundle's own time check.
		/// </summary>
		public static readonly TimeSpan MaximumTimeGap = TimeSpan.FromMinutes(2);
		private readonly DualTime dualTime;

		/// <summary>
		/// Throwing counterpart of GetException; both apply the same strict greater-than test on
		/// the absolute delay.
		/// </summary>
		public static void Validate(DualTime dualTime)
		{
			if (dualTime.Delay.Duration() > MaximumTimeGap)
				throw new TimeMismatchException(dualTime);
		}

		/// <summary>
		/// The exception Validate throws, or null when the clocks are close enough.
		/// </summary>
		public static TimeMismatchException GetException(DualTime dualTime)
		{
			return dualTime.Delay.Duration() > MaximumTimeGap ? new TimeMismatchException(dualTime) : null;
		}

		public TimeMismatchException(DualTime dualTime) : base(dualTime.ToString())
		{
			this.dualTime = dualTime;
		}

		public DateTimeOffset LocalTime => this.dualTime.Local;

		public DateTimeOffset ServerTime => this.dualTime.Server;

		public override int GetHashCode() => this.dualTime.GetHashCode();

		public override bool Equals(object obj) => this.Equals(obj as TimeMismatchException);
		/// <summary>
		/// Two instances are equal when their DualTime values are equal, whatever their messages or
		/// stack traces.
		/// </summary>
		public bool Equals(TimeMismatchException other) => 	other != null && this.dualTime.Equals(other.dualTime);

		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The "time" key must match the one read back in the serialization constructor, or
			// deserialization cannot recover the times.
			info.AddValue("time", this.dualTime);
			base.GetObjectData(info, context);
		}

		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		private TimeMismatchException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			this.dualTime = (DualTime) info.GetValue("time", typeof(DualTime));
		}
	}

	public static class CheckInterop
	{
		public static class Constants
		{
			public static class Request
			{
				public const string UmlautString = "ÄËÖÜÁÉÓÚÀÈÒÙÂÊÔÛ";
				/// <summary>
				/// Read-only statics rather than constants, because decimal literals kept as fields
				/// can be shared by callers building requests.
				/// </summary>
				public static readonly decimal FirstOperand = 999000000000.00m;
				public static readonly decimal SecondOperand = 1.00m;
			}

			public static class Response
			{
				public const string UmlautString = "äëöüáéóúàèòùâêôû";
			}
		}
	}
}
