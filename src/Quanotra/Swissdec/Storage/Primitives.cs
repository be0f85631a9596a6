using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Alririo.Collections;

using Quanotra.Swissdec.Storage;

namespace Quanotra.Swissdec.Storage
{
	public struct StoreName : IEquatable<StoreName>, IComparable<StoreName>, IComparable
	{
		public static readonly StoreName Empty = new StoreName(string.Empty);

		/// <summary>
		/// Null is stored as the empty string, so Value and ToString never return null.
		/// </summary>
		public StoreName(string name)
		{
			this.name = name ?? string.Empty;
		}

		/// <summary>
		/// Gets the value of this instance as a <see cref="String"/>.
		/// </summary>
		/// <value>The value.</value>
		public string Value => name;

		readonly string name;

		/// <summary>
		/// Returns a <see cref="String" /> that represents the current <see cref="StoreName"/>.
		/// </summary>
		/// <returns>A <see cref="String" /> that represents the current <see cref="StoreName"/>.</returns>
		public override string ToString() => name;

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
		/// </returns>
		public override int GetHashCode() => Comparer.GetHashCode(name);

		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj) => Equals((StoreName) obj);

		/// <summary>
		/// This compares a struct with null through the implicit string conversion. Equality
		/// follows the naming service's comparer, not ordinal comparison.
		/// </summary>
		public bool Equals(StoreName other) => (string) other != null && Comparer.Equals(name, other.name);

		public int CompareTo(object obj) => CompareTo((StoreName) obj);

		public int CompareTo(StoreName other)
		{
			// Like Equals, this relies on the implicit string conversion and == with a string
			// value.
			if ((string) other == default(string))
			{
				return 1;
			}

			return Comparer.Compare(name, other.name);
		}

		public static bool operator ==(StoreName left, StoreName right) => EqualityComparer<StoreName>.Default.Equals(left, right);

		public static bool operator !=(StoreName left, StoreName right) => !(left == right);

		public static implicit operator String(StoreName source) => source.name;

		public static StoreName Combine(StoreName parentName, StoreName childName)
			=> (string) StoreNamingServiceRepository.NamingService.Combine(parentName, childName);

		/// <summary>
		/// Comparison and hashing both go through the current naming service, so they change if
		/// that service's comparer changes.
		/// </summary>
		public static StringComparer Comparer => StoreNamingServiceRepository.NamingService.NameComparer;

		public static implicit operator StoreName(string source) => new StoreName(source);
	}

	public class StoreReceiverId : IEquatable<StoreReceiverId>, IComparable<StoreReceiverId>
	{
		/// <summary>
		/// Parse returns null for an empty value, so Null is a null reference and not an instance.
		/// </summary>
		public static readonly StoreReceiverId Null = Parse(string.Empty);

		public static bool operator ==(StoreReceiverId id1, StoreReceiverId id2) => Object.Equals(id1, id2);
		public static bool operator !=(StoreReceiverId id1, StoreReceiverId id2) => !Object.Equals(id1, id2);

		/// <summary>
		/// Strips separators and file-name-invalid characters first. An input that is blank after
		/// filtering yields null, so callers must check the result.
		/// </summary>
		public static StoreReceiverId Parse(string value)
		{
			value = FilterInvalidChars(value);

			if (string.IsNullOrWhiteSpace(value) == false)
			{
				return new StoreReceiverId(value);
			}

			return null;
		}

		/// <summary>
		/// Filters again, so an instance never holds a filtered character even if it is built
		/// directly.
		/// </summary>
		private StoreReceiverId(string value)
		{
			this.alias = FilterInvalidChars(value);
		}

		readonly string alias;

		public string Alias => this.alias;

		public override String ToString() => this.alias;

		public override int GetHashCode()
		{
			// Hashing uses the same invariant ignore-case comparer as Equals, so ids differing
			// only in case hash alike.
			return StringComparer.InvariantCultureIgnoreCase.GetHashCode(this.Alias);
		}

		public sealed override bool Equals(object obj)
		{
			return this.Equals(obj as StoreReceiverId);
		}

		public bool Equals(StoreReceiverId other)
		{
			if (Object.ReferenceEquals(this, other))
			{
				return true;
			}

			if (Object.ReferenceEquals(other, null))
			{
				return false;
			}

			return StringComparer.InvariantCultureIgnoreCase.Equals(this.Alias, other.Alias);
		}

		public int CompareTo(StoreReceiverId other)
		{
			if (Object.ReferenceEquals(this, other))
			{
				return 0;
			}

			if (Object.ReferenceEquals(other, null))
			{
				return 1;
			}

			return string.Compare(this.Alias, other.Alias, StringComparison.InvariantCultureIgnoreCase);
		}

		/// <summary>
		/// Removes underscore, hash, hyphen, dot, space and every invalid file-name character, so
		/// 'AB-12.x' becomes 'AB12x'. A null value throws inside Regex.Replace.
		/// </summary>
		private static string FilterInvalidChars(string value)
		{
			var invalidFileNameChars = $"_#-. {new string(Path.GetInvalidFileNameChars())}";
			var filterRegex = $"[{Regex.Escape(invalidFileNameChars)}]";

			return Regex.Replace(value, filterRegex, string.Empty);
		}

	}
}
