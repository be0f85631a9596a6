using System;
using System.Collections.Generic;
using System.IO;
using System.Security;

namespace Alririo.IO
{
    public static class DirectoryEx
    {
        /// <summary>
        /// The directory of the running program.
        /// </summary>
        public static string GetExecutingDirectoryName()
        {
            return Path.GetDirectoryName(typeof(DirectoryEx).Assembly.Location);
        }

        /// <summary>
        /// The directory named <paramref name="siblingName"/> beside
        /// <paramref name="directoryName"/> (in the same parent directory).
        /// </summary>
        public static string GetSiblingDirectoryName(string directoryName, string siblingName)
        {
            var parent = Path.GetDirectoryName(DirectoryName.Normalize(directoryName));

            return Path.Combine(parent ?? directoryName, siblingName);
        }

        /// <summary>
        /// The paths of the files below the directory that match the pattern.
        /// </summary>
        public static IEnumerable<string> GetFilePathsBelow(string directoryName, string searchPattern, SearchOption searchOption)
        {
            return Directory.GetFiles(directoryName, searchPattern, searchOption);
        }

        /// <summary>
        /// The paths of the files in the directory; none when it is missing or cannot be read.
        /// </summary>
        public static IEnumerable<string> EnumerateFilesSafe(string directoryName)
        {
            try
            {
                return Directory.GetFiles(directoryName);
            }
            catch (Exception e) when (IsAccessFailure(e))
            {
                return new string[0];
            }
        }

        /// <summary>
        /// The paths of the subdirectories; none when the directory is missing or cannot be read.
        /// </summary>
        public static IEnumerable<string> EnumerateDirectoriesSafe(string directoryName)
        {
            try
            {
                return Directory.GetDirectories(directoryName);
            }
            catch (Exception e) when (IsAccessFailure(e))
            {
                return new string[0];
            }
        }

        internal static bool IsAccessFailure(Exception e)
        {
            return e is IOException || e is UnauthorizedAccessException || e is SecurityException || e is ArgumentException;
        }
    }
}
