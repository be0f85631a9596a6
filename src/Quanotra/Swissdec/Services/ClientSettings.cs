using Alririo.ComponentModel;

using Quanotra.Swissdec;

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;

using static Alririo.Diagnostics.TraceMT;
using static Alririo.LinqExtensions;
using static Quanotra.Swissdec.ClientSetting;


namespace Quanotra.Swissdec.Services
{
    /// <summary>
    /// The ClientSettingsRepository represent a collection of ClientSettings.
    /// It is shared by the various services of the application.
    /// 
    /// At this point, the following Kind of Client Settings are implemented:
    /// - ClientKind.CresusSalaires
    /// - ClientKind.Unknown, which is used to probe the communication with
    ///   the Swissdec Gateway
    /// </summary>
    [Export(typeof(IClientSettingsRepository))]
    public class ClientSettingsRepository
        : IClientSettingsRepository
    {
        ///<inheritdoc/>
        public IClientSettings Get(
            ClientKind clientKind = ClientKind.CresusSalaires
        )
        {
            // Settings are created lazily, at most once per kind, and shared by every caller that
            // asks for the same kind until released.
            return repo.GetOrAdd(
                clientKind,
                kind => new ClientSettings(kind)
            );
        }

        ///<inheritdoc/>
        public void Release(IClientSettings settings)
        {
            // Releasing goes by kind, so any IClientSettings of the same kind releases the shared
            // repository entry.
            repo.Release(settings.Kind);
        }

        ///<inheritdoc/>
        public void Dispose()
        {
            WriteLine(">> ClientSettingsRepository.Dispose()");
            // Disposes every settings instance still held, including those callers never released.
            repo.Values.Dispose();
            WriteLine("<< ClientSettingsRepository.Dispose()");
        }

        /// <inheritdoc/>>
        public IEnumerator<IClientSettings> GetEnumerator()
        {
            return repo.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }


        private readonly Alririo.Collections.Repository<ClientKind, IClientSettings> repo =
            new Alririo.Collections.Repository<ClientKind, IClientSettings>();
    }



    /// <summary>
    /// Implementation of the IClientSettings interface.
    /// 
    /// Settings values are read from the ClientSetting tags, according
    /// to the revision given by the ClientKind.
    /// </summary>
    public class ClientSettings
        : IClientSettings
    {
        /// <summary>
        /// Construct a default of IClientSettings.
        /// Values are specified in Swissdec/Data/ClientSettings.cs.
        /// </summary>
        public ClientSettings(ClientKind kind = ClientKind.CresusSalaires)
        {
            Kind = kind;
        }

        ///<inheritdoc/>
        public ClientKind Kind { get; private set; }

        ///<inheritdoc/>
        public string GetMonitoringId(Configuration configuration)
        {
            if (configuration == Configuration.ShowCase)
            {
                return "demo";
            }
            return GetValue(MonitoringId);
        }


        ///<inheritdoc/>
        public string NextRequestId()
        {
            // Request ids come from UTC ticks. If the clock has not moved past the last id, the
            // stored value is bumped by one so that ids keep strictly increasing. For example, two
            // calls within the same tick 638000000000000000 give ...000 and ...001.
            var ticcount = DateTime.UtcNow.Ticks;

            if (ticcount > ticks)
            {
                ticks = ticcount;
            }
            else
            {
                // The stored ticks can run ahead of the clock after a burst of calls, and later
                // ids keep counting from it until the clock catches up.
                ticcount = ++ticks;
            }

            var prefix = GetValue(RequestIdPrefix);
            // Invariant culture keeps the digits free of any locale-specific formatting in the id
            // sent to the gateway.
            var count = ticcount.ToString(CultureInfo.InvariantCulture);

            var id = $"{prefix}{count}";
            WriteLine($"#### ClientSettings.NextRequestId = {id}");

            return id;
        }



        /// <inheritdoc/>
        public void Dispose()
        {
            WriteLine("<< ClientSettings[{0}].Dispose()", Kind);
        }



        /// <summary>
        /// The numeric value of the kind picks which tag revision supplies each setting, so Unknown
        /// (0) and CresusSalaires (1) can yield different values.
        /// </summary>
        private int Revision { get { return (int) Kind; } }

        private string GetValue(ClientSetting setting)
        {
            var tag = RTag.Name(setting, Revision);
            return tag.LocalName;
        }

        private long ticks;
    }
}
