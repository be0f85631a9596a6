/*
 * Holds the identifying strings of the calling software and one standard version per service
 * domain, and turns them into an IUserAgent for a given configuration. GetUserAgent picks the
 * version that matches the configuration's service domain and wraps this instance in a private
 * adapter that forwards the identifying strings. Equality, hashing and the operators compare all
 * eight values, so two instances built from equal arguments act as the same dictionary key.
 */
using System;
using System.Collections.Generic;

namespace Quanotra.Swissdec.Services
{
    /// <summary>
    /// Definition of the consumer information used to build the user agent for Swissdec.Services
    /// </summary>
    public class ConsumerInfo : IEquatable<ConsumerInfo>
    {
        /// <summary>
        /// Arguments are stored without checks, so null strings are kept and later compared and
        /// hashed as null.
        /// </summary>
        public ConsumerInfo(
            ConsumerKind consumerKind,
            string producer,
            string name,
            string version,
            string certificate,
            decimal elmVersion,
            decimal kleVersion,
            decimal suaVersion
        )
        {
            this.ConsumerKind = consumerKind;
            this.Producer = producer;
            this.Name = name;
            this.Version = version;
            this.Certificate = certificate;
            this.ElmVersion = elmVersion;
            this.KleVersion = kleVersion;
            this.SuaVersion = suaVersion;
        }

        /// <summary>
        /// Shared instance whose values all sit behind get-only properties, so callers can use it
        /// without copying.
        /// </summary>
        public static readonly ConsumerInfo Default = new ConsumerInfo(
            consumerKind: ConsumerKind.BusinessSoftware,
            producer: "Quanotra SA",
            name: "Crésus Salaires",
            version: "13.0",
            certificate: "1034.11",
            elmVersion: 4.0M,
            kleVersion: 1.0M,
            suaVersion: 1.0M
        );

        public ConsumerKind ConsumerKind { get; }

        public string Producer { get; }

        public string Name { get; }

        public string Version { get; }

        public string Certificate { get; }

        /// <summary>
        /// ElmVersion, KleVersion and SuaVersion become the StandardVersion of the agent that
        /// GetUserAgent builds for the Elm, Kle and Sua domains, in that order. Any other domain
        /// throws NotImplementedException.
        /// </summary>
        public decimal ElmVersion { get; }

        public decimal KleVersion { get; }

        public decimal SuaVersion { get; }

        /// <summary>
        /// Picks the correct user agent instance based on the domain for a given Swissdec configuration.
        /// </summary>
        public IUserAgent GetUserAgent(Configuration configuration) =>
            configuration switch
            {
                var _ when configuration.ToServiceDomain() == ServiceDomain.Elm => new UserAgent(
                    this,
                    standardVersion: this.ElmVersion
                ),
                var _ when configuration.ToServiceDomain() == ServiceDomain.Kle => new UserAgent(
                    this,
                    standardVersion: this.KleVersion
                ),
                var _ when configuration.ToServiceDomain() == ServiceDomain.Sua => new UserAgent(
                    this,
                    standardVersion: this.SuaVersion
                ),
                _ => throw new NotImplementedException()
            };

        /// <summary>
        /// Internal wrapper for the consumer info that implements the IUserAgent interface
        /// </summary>
        private class UserAgent : IUserAgent
        {
            /// <summary>
            /// Keeps a reference instead of copying the strings. The getters read through on each
            /// access, and because the wrapped values cannot change, they return the same results
            /// every time.
            /// </summary>
            public UserAgent(ConsumerInfo consumerInfo, decimal standardVersion)
            {
                this.consumerInfo = consumerInfo;
                this.StandardVersion = standardVersion;
            }

            private readonly ConsumerInfo consumerInfo;

            public string Producer => this.consumerInfo.Producer;

            public string Name => this.consumerInfo.Name;

            public string Version => this.consumerInfo.Version;

            public string Certificate => this.consumerInfo.Certificate;

            /// <summary>
            /// This is the only value that differs between agents built from one ConsumerInfo.
            /// </summary>
            public decimal StandardVersion { get; }
        }

        public override bool Equals(object obj)
        {
            // `as` yields null for any other type, so comparing with a non-ConsumerInfo object
            // returns false.
            return Equals(obj as ConsumerInfo);
        }

        public bool Equals(ConsumerInfo other)
        {
            // `other != null` goes through the overloaded operator to EqualityComparer, which
            // returns false when only one side is null without calling back here, so there is no
            // recursion. Strings compare ordinally and case-sensitively, and decimals compare by
            // value, so 4.0M equals 4M.
            return other != null
                && this.ConsumerKind == other.ConsumerKind
                && this.Producer == other.Producer
                && this.Name == other.Name
                && this.Version == other.Version
                && this.Certificate == other.Certificate
                && this.ElmVersion == other.ElmVersion
                && this.KleVersion == other.KleVersion
                && this.SuaVersion == other.SuaVersion;
        }

        public override int GetHashCode()
        {
            // Each step multiplies and adds, and wraps on overflow in the default unchecked
            // context. A null string contributes 0. Equal decimals such as 4.0M and 4M give the
            // same hash, which keeps this consistent with Equals.
            var hashCode = -1039840104;
            hashCode = hashCode * -1521134295 + EqualityComparer<ConsumerKind>.Default.GetHashCode(this.ConsumerKind);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.Producer);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.Name);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.Version);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.Certificate);
            hashCode = hashCode * -1521134295 + this.ElmVersion.GetHashCode();
            hashCode = hashCode * -1521134295 + this.KleVersion.GetHashCode();
            hashCode = hashCode * -1521134295 + this.SuaVersion.GetHashCode();
            return hashCode;
        }

        public static bool operator ==(ConsumerInfo left, ConsumerInfo right)
        {
            // EqualityComparer returns true when both sides are null and false when only one is
            // null; otherwise it calls Equals(ConsumerInfo).
            return EqualityComparer<ConsumerInfo>.Default.Equals(left, right);
        }

        public static bool operator !=(ConsumerInfo left, ConsumerInfo right)
        {
            return !(left == right);
        }
    }
}
