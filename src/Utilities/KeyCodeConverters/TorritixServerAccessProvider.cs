using System;

namespace Torritix.SupportAssist.Client.Utilities.KeyCodeConverters
{
    /// <summary>
    /// Gives the keys for the server access, each read from an environment variable.
    /// </summary>
    public class TorritixServerAccessProvider
    {
        /// <summary>
        /// The single instance
        /// </summary>
        public static TorritixServerAccessProvider Instance { get; } = new TorritixServerAccessProvider();

        /// <summary>
        /// Key that decrypts the configured download URL
        /// </summary>
        public static string AccessProviderKey => Environment.GetEnvironmentVariable("TORRITIX_ACCESS_PROVIDER_KEY");

        /// <summary>
        /// Gateway API key of the SIT environment
        /// </summary>
        public string SITSatdTorritixGatewayEApiKey => Environment.GetEnvironmentVariable("TORRITIX_SIT_GATEWAY_APIKEY");

        /// <summary>
        /// Gateway API key of the UAT environment
        /// </summary>
        public string UATSatdTorritixGatewayEApiKey => Environment.GetEnvironmentVariable("TORRITIX_UAT_GATEWAY_APIKEY");

        /// <summary>
        /// Gateway API keys of the Production environment, comma-separated in the variable
        /// </summary>
        public string[] PRODSatdTorritixGatewayEApiKey => (Environment.GetEnvironmentVariable("TORRITIX_PROD_GATEWAY_APIKEYS") ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

        private TorritixServerAccessProvider()
        {
        }
    }
}
