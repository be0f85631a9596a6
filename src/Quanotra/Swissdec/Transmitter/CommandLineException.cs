using System;
using System.Reactive.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;

using Alririo;
using Alririo.IO;

namespace Quanotra.Swissdec.Transmitter
{
	/// <summary>
	/// Serializable, but the options are marked NonSerialized, so Options is null on an instance
	/// that was deserialized.
	/// </summary>
	[Serializable]
	public sealed class CommandLineException : Exception
	{
		/// <summary>
		/// The message is built by the options' parsing-error formatter, so options must not be
		/// null.
		/// </summary>
		public CommandLineException(ICommandOptions options, string message) : base(options.CreateParsingErrorMessage(message))
		{
			this.options = options;
		}

		/// <summary>
		/// Only the inner exception's message is formatted; the inner exception itself is kept as
		/// InnerException.
		/// </summary>
		public CommandLineException(ICommandOptions options, Exception innerException) : base(options.CreateParsingErrorMessage(innerException.Message), innerException)
		{
			this.options = options;
		}

		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		private CommandLineException(SerializationInfo info, StreamingContext context) : base(info, context)
		{ }

		public ICommandOptions Options
		{
			get
			{
				return this.options;
			}
		}

		[NonSerialized]
		private readonly ICommandOptions options;
	}

	public static class ICommandOptionsExtensions
	{
		/// <summary>
		/// Null stays null. An empty path means the default directory, or the working directory
		/// when none is given. An existing directory gets
		/// "&lt;defaultFileName&gt;&lt;extension&gt;", by default the command verb plus
		/// ".json". Otherwise the path is made absolute and gets the default extension when it has
		/// none.
		/// </summary>
		public static string GetFilePath(this ICommandOptions self, string filePath, string defaultDirectory = null, string defaultFileName = null, string extension = null)
		{			
			if (filePath == null)
			{
				return null;
			}

			defaultFileName  = defaultFileName  ?? self.CommandVerb;
			extension = extension ?? ".json";

			if (filePath.Length == 0)
			{
				filePath = self.EnsureDirectoryName(defaultDirectory);
			}

			// Checked before resolving, so a relative directory name is tested against the
			// process's current directory, not CurrentWorkingDirectory.
			if (System.IO.Directory.Exists(filePath))
			{
				return new System.IO.DirectoryInfo(PathEx.GetFullPath(DirectoryName.Normalize(filePath, true), self.CurrentWorkingDirectory)).GetSubpath(defaultFileName + extension);
			}

			filePath = PathEx.GetFullPath(filePath, self.CurrentWorkingDirectory);

			if (string.IsNullOrEmpty(System.IO.Path.GetExtension(filePath)))
			{
				filePath += extension;
			}

			return filePath;
		}

		public static string EnsureDirectoryName(this ICommandOptions self, string defaultDirectory)
		{
			return 
				string.IsNullOrEmpty(defaultDirectory) ? 
				self.CurrentWorkingDirectory : 
				defaultDirectory;
		}
	}
}
