/*
 * Supplies the access provider key, which CustomCatalogUtility uses to decrypt the configured
 * download URL, and a gateway API key chosen by environment.
 */
using Torritix.SupportAssist.Client.Agent.CustomCatalogManager.Interface;
using Torritix.SupportAssist.Client.DomainModel;
using Torritix.SupportAssist.Client.Utilities;
using Torritix.SupportAssist.Client.Utilities.KeyCodeConverters;
using System;
using System.Runtime.Versioning;
using System.Security.Cryptography;

namespace Torritix.SupportAssist.Client.Agent.CustomCatalogManager
{
    /// <summary>
    /// Implements <see cref="ICustomCatalogKeyProvider"/>
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class CustomCatalogKeyProvider : ICustomCatalogKeyProvider
    {
        /// <summary>
        /// To retrive the access provider key
        /// </summary>
        public string GetAccessProviderKey()
        {
            // Read from a static member, so every call returns the same value.
            return TorritixServerAccessProvider.AccessProviderKey;
        }

        /// <summary>
        /// To get the SATD Torritix Gateway API Key
        /// </summary>
        /// <param name="environmentType">Environment Type</param>
        /// <returns></returns>
        public string GetSatdGatewayApiKey(string environmentType)
        {
            // Same mapping as CustomCatalogDownloadService uses: SQA gives the UAT key, Production
            // a random entry of the production key array, and anything else the SIT key.
            EEnvironmentType parsedEnvironmentType = EnumUtility<EEnvironmentType>.Parse(environmentType);
            switch (parsedEnvironmentType)
            {
                case EEnvironmentType.SQA:
                    return TorritixServerAccessProvider.Instance.UATSatdTorritixGatewayEApiKey;
                case EEnvironmentType.Production:
                    // The upper bound is exclusive, so with two keys the index is 0 or 1. An empty
                    // array makes GetInt32 throw, and this method does not catch it.
                    var index = RandomNumberGenerator.GetInt32(0, TorritixServerAccessProvider.Instance.PRODSatdTorritixGatewayEApiKey.Length);
                    return TorritixServerAccessProvider.Instance.PRODSatdTorritixGatewayEApiKey[index];
                default:
                    return TorritixServerAccessProvider.Instance.SITSatdTorritixGatewayEApiKey;
            }
        }
    }
}
