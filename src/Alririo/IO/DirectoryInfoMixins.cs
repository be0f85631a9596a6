using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Alririo.IO
{
    /// <summary>
    /// Directory operations that create what is missing and leave what exists.
    /// Name rules of the created entries: indexed = prefix + index + suffix (index in decimal,
    /// without leading zeros, the first is 1, then one more than the highest index found);
    /// time-stamped = prefix + ticks + suffix (UTC ticks, the next free value);
    /// GUID "D" = the new GUID in its "D" form (xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx).
    /// With escaped = true, prefix and suffix are regular expressions (literal text escaped with
    /// Regex.Escape); indexes are extracted by matching them, and created names use them
    /// unescaped.
    /// </summary>
    public static class DirectoryInfoMixins
    {
        /// <summary>
        /// The subdirectory, created when it is missing.
        /// </summary>
        public static DirectoryInfo CreateSubdirectorySafe(this DirectoryInfo self, string name)
        {
            var subdirectory = self.GetSubdirectory(name);

            subdirectory.Create();
            subdirectory.Refresh();

            return subdirectory;
        }

        /// <summary>
        /// The file, created empty (with this directory) when it is missing; an existing file is
        /// kept as it is.
        /// </summary>
        public static FileInfo CreateFileSafe(this DirectoryInfo self, string name)
        {
            self.Create();

            var path = self.GetSubpath(name);

            using (new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
            {
            }

            return new FileInfo(path);
        }

        public static FileInfo CreateIndexedFile(this DirectoryInfo self, out int index, string prefix = null, string suffix = null, bool escaped = false)
        {
            var first = NextIndex(self.ExtractFileIndexes(prefix, suffix, escaped));

            return CreateFile(self, IndexedNames(prefix, suffix, escaped, first), out index);
        }

        public static FileInfo CreateIndexedFile(this DirectoryInfo self, string prefix = null, string suffix = null, bool escaped = false)
        {
            return self.CreateIndexedFile(out _, prefix, suffix, escaped);
        }

        public static DirectoryInfo CreateIndexedSubdirectory(this DirectoryInfo self, out int index, string prefix = null, string suffix = null, bool escaped = false)
        {
            var first = NextIndex(ExtractIndexes(self.EnumerateDirectoriesSafe().Select(d => d.Name), prefix, suffix, escaped));

            return CreateSubdirectory(self, IndexedNames(prefix, suffix, escaped, first), out index);
        }

        public static DirectoryInfo CreateIndexedSubdirectory(this DirectoryInfo self, string prefix = null, string suffix = null, bool escaped = false)
        {
            return self.CreateIndexedSubdirectory(out _, prefix, suffix, escaped);
        }

        public static FileInfo CreateTimeStampedFile(this DirectoryInfo self, out long ticks, string prefix = null, string suffix = null)
        {
            return CreateFile(self, TimeStampedNames(prefix, suffix), out ticks);
        }

        public static FileInfo CreateTimeStampedFile(this DirectoryInfo self, string prefix = null, string suffix = null)
        {
            return self.CreateTimeStampedFile(out _, prefix, suffix);
        }

        public static DirectoryInfo CreateTimeStampedSubdirectory(this DirectoryInfo self, out long ticks, string prefix = null, string suffix = null)
        {
            return CreateSubdirectory(self, TimeStampedNames(prefix, suffix), out ticks);
        }

        public static DirectoryInfo CreateTimeStampedSubdirectory(this DirectoryInfo self, string prefix = null, string suffix = null)
        {
            return self.CreateTimeStampedSubdirectory(out _, prefix, suffix);
        }

        public static FileInfo CreateGuidDFile(this DirectoryInfo self, out Guid guid)
        {
            return CreateFile(self, GuidDNames(), out guid);
        }

        public static FileInfo CreateGuidDFile(this DirectoryInfo self)
        {
            return self.CreateGuidDFile(out _);
        }

        public static DirectoryInfo CreateGuidDSubdirectory(this DirectoryInfo self, out Guid guid)
        {
            return CreateSubdirectory(self, GuidDNames(), out guid);
        }

        public static DirectoryInfo CreateGuidDSubdirectory(this DirectoryInfo self)
        {
            return self.CreateGuidDSubdirectory(out _);
        }

        /// <summary>
        /// The indexes of the files named prefix + index + suffix, under the same rules as
        /// <see cref="CreateIndexedFile(DirectoryInfo, out int, string, string, bool)"/>.
        /// </summary>
        public static IEnumerable<int> ExtractFileIndexes(this DirectoryInfo self, string prefix = null, string suffix = null, bool escaped = false)
        {
            return ExtractIndexes(self.EnumerateFilesSafe().Select(f => f.Name), prefix, suffix, escaped);
        }

        /// <summary>
        /// The subdirectory (it need not exist).
        /// </summary>
        public static DirectoryInfo GetSubdirectory(this DirectoryInfo self, string name)
        {
            return new DirectoryInfo(self.GetSubpath(name));
        }

        public static string GetSubpath(this DirectoryInfo self, string name)
        {
            return Path.Combine(self.FullName, name);
        }

        /// <summary>
        /// Removes the empty subdirectories, at any depth; files and this directory stay.
        /// </summary>
        public static DirectoryInfo Clean(this DirectoryInfo self)
        {
            foreach (var subdirectory in self.EnumerateDirectoriesSafe())
            {
                RemoveIfEmpty(subdirectory);
            }

            return new DirectoryInfo(self.FullName);
        }

        /// <summary>
        /// Copies the files and subdirectories into <paramref name="target"/>, creating it. A file
        /// that exists in the target is replaced only with <paramref name="overwrite"/>, and kept
        /// otherwise.
        /// </summary>
        public static DirectoryInfo CopySafe(this DirectoryInfo self, string target, bool overwrite)
        {
            var targetInfo = new DirectoryInfo(target);

            targetInfo.Create();

            foreach (var file in self.EnumerateFilesSafe())
            {
                var targetPath = targetInfo.GetSubpath(file.Name);

                if (overwrite || !File.Exists(targetPath))
                {
                    file.CopyTo(targetPath, overwrite);
                }
            }

            foreach (var subdirectory in self.EnumerateDirectoriesSafe())
            {
                subdirectory.CopySafe(targetInfo.GetSubpath(subdirectory.Name), overwrite);
            }

            return new DirectoryInfo(targetInfo.FullName);
        }

        /// <summary>
        /// Moves the directory to <paramref name="target"/>, creating the parent of the target.
        /// When the target exists, the content is moved into it; a file that exists there is
        /// replaced with <paramref name="overwrite"/> and is an <see cref="IOException"/>
        /// otherwise. A missing source moves nothing. Returns the target.
        /// </summary>
        public static DirectoryInfo MoveSafe(this DirectoryInfo self, DirectoryInfo target, bool overwrite)
        {
            var source = new DirectoryInfo(self.FullName);
            var result = new DirectoryInfo(target.FullName);

            if (!source.Exists || DirectoryInfoComparer.PathComparer.Equals(DirectoryName.Normalize(source.FullName), DirectoryName.Normalize(result.FullName)))
            {
                return result;
            }

            if (!result.Exists)
            {
                result.Parent?.Create();
                Directory.Move(source.FullName, result.FullName);
            }
            else
            {
                foreach (var file in source.EnumerateFilesSafe())
                {
                    file.MoveSafe(result.GetSubpath(file.Name), overwrite);
                }

                foreach (var subdirectory in source.EnumerateDirectoriesSafe())
                {
                    subdirectory.MoveSafe(result.GetSubdirectory(subdirectory.Name), overwrite);
                }

                source.Delete(false);
            }

            return new DirectoryInfo(result.FullName);
        }

        /// <summary>
        /// Deletes the directory with all its content when it exists.
        /// </summary>
        public static DirectoryInfo DeleteSafe(this DirectoryInfo self)
        {
            try
            {
                if (Directory.Exists(self.FullName))
                {
                    Directory.Delete(self.FullName, true);
                }
            }
            catch (DirectoryNotFoundException)
            {
            }

            return new DirectoryInfo(self.FullName);
        }

        /// <summary>
        /// The files of the directory; none when it is missing or cannot be read.
        /// </summary>
        public static IEnumerable<FileInfo> EnumerateFilesSafe(this DirectoryInfo self)
        {
            try
            {
                return self.GetFiles();
            }
            catch (Exception e) when (DirectoryEx.IsAccessFailure(e))
            {
                return new FileInfo[0];
            }
        }

        /// <summary>
        /// The subdirectories; none when the directory is missing or cannot be read.
        /// </summary>
        public static IEnumerable<DirectoryInfo> EnumerateDirectoriesSafe(this DirectoryInfo self)
        {
            try
            {
                return self.GetDirectories();
            }
            catch (Exception e) when (DirectoryEx.IsAccessFailure(e))
            {
                return new DirectoryInfo[0];
            }
        }

        private static int NextIndex(IEnumerable<int> indexes)
        {
            var existing = indexes.ToArray();

            return existing.Length == 0 ? 1 : existing.Max() + 1;
        }

        private static IEnumerable<int> ExtractIndexes(IEnumerable<string> names, string prefix, string suffix, bool escaped)
        {
            var pattern = new Regex
            (
                "^" + Pattern(prefix, escaped) + "(?<index>[0-9]+)" + Pattern(suffix, escaped) + "$",
                RegexOptions.CultureInvariant
            );

            foreach (var name in names)
            {
                var match = pattern.Match(name);

                if (match.Success && int.TryParse(match.Groups["index"].Value, NumberStyles.None, CultureInfo.InvariantCulture, out var index))
                {
                    yield return index;
                }
            }
        }

        private static string Pattern(string text, bool escaped)
        {
            text = text ?? string.Empty;

            return escaped ? text : Regex.Escape(text);
        }

        private static string Literal(string text, bool escaped)
        {
            text = text ?? string.Empty;

            return escaped ? Regex.Unescape(text) : text;
        }

        private static IEnumerable<KeyValuePair<string, int>> IndexedNames(string prefix, string suffix, bool escaped, int first)
        {
            for (var index = first; ; index++)
            {
                yield return new KeyValuePair<string, int>(Literal(prefix, escaped) + index.ToString(CultureInfo.InvariantCulture) + Literal(suffix, escaped), index);
            }
        }

        private static IEnumerable<KeyValuePair<string, long>> TimeStampedNames(string prefix, string suffix)
        {
            for (var ticks = DateTime.UtcNow.Ticks; ; ticks++)
            {
                yield return new KeyValuePair<string, long>((prefix ?? string.Empty) + ticks.ToString(CultureInfo.InvariantCulture) + (suffix ?? string.Empty), ticks);
            }
        }

        private static IEnumerable<KeyValuePair<string, Guid>> GuidDNames()
        {
            while (true)
            {
                var guid = Guid.NewGuid();

                yield return new KeyValuePair<string, Guid>(guid.ToString("D"), guid);
            }
        }

        /// <summary>
        /// Creates the first candidate that names no existing entry.
        /// </summary>
        private static FileInfo CreateFile<TKey>(DirectoryInfo self, IEnumerable<KeyValuePair<string, TKey>> candidates, out TKey key)
        {
            self.Create();

            foreach (var candidate in candidates)
            {
                var path = self.GetSubpath(candidate.Key);

                if (File.Exists(path) || Directory.Exists(path))
                {
                    continue;
                }

                try
                {
                    using (new FileStream(path, FileMode.CreateNew, FileAccess.Write, FileShare.ReadWrite))
                    {
                    }
                }
                catch (IOException) when (File.Exists(path) || Directory.Exists(path))
                {
                    continue;
                }

                key = candidate.Value;

                return new FileInfo(path);
            }

            throw new InvalidOperationException();
        }

        private static DirectoryInfo CreateSubdirectory<TKey>(DirectoryInfo self, IEnumerable<KeyValuePair<string, TKey>> candidates, out TKey key)
        {
            foreach (var candidate in candidates)
            {
                var path = self.GetSubpath(candidate.Key);

                if (File.Exists(path) || Directory.Exists(path))
                {
                    continue;
                }

                Directory.CreateDirectory(path);
                key = candidate.Value;

                return new DirectoryInfo(path);
            }

            throw new InvalidOperationException();
        }

        private static void RemoveIfEmpty(DirectoryInfo directory)
        {
            foreach (var subdirectory in directory.EnumerateDirectoriesSafe())
            {
                RemoveIfEmpty(subdirectory);
            }

            try
            {
                if (!directory.EnumerateFileSystemInfos().Any())
                {
                    directory.Delete(false);
                }
            }
            catch (Exception e) when (DirectoryEx.IsAccessFailure(e))
            {
            }
        }
    }
}
