using System;
using System.Collections.Generic;
using System.Linq;
using Alririo;

namespace Quanotra.Swissdec
{
    /// <summary>La structure DualTime associe une heure locale et l'heure du server.</summary>
    public struct DualTime : System.IEquatable<DualTime>
    {
        public DualTime(System.DateTimeOffset local, System.DateTimeOffset server)
        {
            this.Local = local;
            this.Server = server;
        }

        public System.DateTimeOffset Local { get; }
        public System.DateTimeOffset Server { get; }
        /// <summary>
        /// Positive when the server clock is ahead of the local one, e.g. local 10:00:00.000 and
        /// server 10:00:01.250 give +1.25 s.
        /// </summary>
        public System.TimeSpan Delay => this.Server - this.Local;

        /// <summary>Retourne la représentation textuelle des informations d'heure.</summary>
        /// <returns>Chaîne de caractères.</returns>
        public override string ToString()
        {
            // Items are joined in a fixed order: Local, Server, Delay.
            return string.Join(", ", this.ToStringAtoms);
        }

        private IEnumerable<string> ToStringAtoms
        {
            get
            {
                yield return $"Local: {this.Local.ToStringFullDateTimeWithMilliseconds()}";
                yield return $"Server: {this.Server.ToStringFullDateTimeWithMilliseconds()}";
                yield return $"Delay: {this.Delay.Format()}";
            }
        }

        /// <summary>Retourne le ou exclusif des codes de hachage des temps.</summary>
        public override int GetHashCode()
        {
            // This stays consistent with Equals because DateTimeOffset hashes by instant too. The
            // XOR gives swapped pairs the same hash, and any pair whose two times are the same
            // instant hashes to 0.
            return this.Local.GetHashCode() ^ this.Server.GetHashCode();
        }

        /// <summary>Détermine si un objet est égal à ce DualTime.</summary>
        /// <param name="obj">Objet à comparer avec ce DualTime.</param>
        /// <returns>True s'il est égal; false si ce n'est pas le cas.</returns>
        public override bool Equals(object obj)
        {
            return obj is DualTime && this.Equals((DualTime) obj);
        }

        /// <summary>Détermine si un DualTime est égal à ce DualTime.</summary>
        /// <param name="other">DualTime à comparer avec ce DualTime.</param>
        /// <returns>True s'il est égal; false si ce n'est pas le cas.</returns>
        public bool Equals(DualTime other)
        {
            // DateTimeOffset equality compares instants, so pairs with different offsets but the
            // same UTC moments are equal.
            return this.Server == other.Server && this.Local == other.Local;
        }
    }
}
