using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Quanotra.Swissdec.Services
{
    /// <summary>
    /// Entry points by configuration: the standard of the configuration picks the address table.
    /// </summary>
    public static partial class PivServiceAddressRepository
    {
        /// <summary>
        /// The service address of a configuration and standard version; throws
        /// NotImplementedException when the pair has none (e.g. EIV configurations, which send no
        /// request to a service).
        /// </summary>
        public static string GetUrl(Configuration configuration, decimal version)
        {
            switch (configuration.ToStandard())
            {
                case Standard.Elm:
                    return PivServiceAddressRepository.GetElmUrl(configuration, version);
                case Standard.Kle:
                    return PivServiceAddressRepository.GetKleUrl(configuration, version);
                case Standard.Sua:
                    return PivServiceAddressRepository.GetSuaUrl(configuration, version);
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Same as GetUrl(Configuration, decimal) with the X.Y version held in the Description of
        /// the SwissdecVersion member (e.g. V4 is "4.0").
        /// </summary>
        public static string GetUrl(Configuration configuration, SwissdecVersion version)
        {
            var field = typeof(SwissdecVersion).GetField(version.ToString());
            var description = (field == null) ? null : field.GetCustomAttribute<DescriptionAttribute>();

            if (description == null)
            {
                throw new NotImplementedException($"No version number for {version}");
            }

            return PivServiceAddressRepository.GetUrl(configuration, decimal.Parse(description.Description, CultureInfo.InvariantCulture));
        }
    }
}
