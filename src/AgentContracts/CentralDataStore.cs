using Torritix.SupportAssist.Client.DomainModel;
using Torritix.SupportAssist.Client.Utilities;
using Microsoft.Extensions.Configuration;
using System.Threading.Tasks;

namespace Torritix.SupportAssist.Client.AgentContracts
{
    /// <summary>
    /// Implements <see cref="ICentralDataStore"/> over the program's settings.
    /// </summary>
    public class CentralDataStore : ICentralDataStore
    {
        private readonly IConfiguration configuration;

        /// <summary>
        /// Initializes a new instance of <see cref="CentralDataStore"/> class.
        /// </summary>
        /// <param name="_configuration">Settings holding the sections InstallDetails, DeviceDetails, CustomCatalogDetails and the value SubClientType</param>
        public CentralDataStore(IConfiguration _configuration)
        {
            configuration = _configuration;
        }

        /// <inheritdoc/>
        public Task<InstallDetails> GetInstallDetailsAsync()
        {
            return Task.FromResult(configuration.GetSection("InstallDetails").Get<InstallDetails>());
        }

        /// <inheritdoc/>
        public Task<DeviceDetails> GetDeviceDetailsAsync()
        {
            return Task.FromResult(configuration.GetSection("DeviceDetails").Get<DeviceDetails>());
        }

        /// <inheritdoc/>
        public Task<ESubClientType> GetSubClientTypeAsync()
        {
            return Task.FromResult(EnumUtility<ESubClientType>.Parse(configuration["SubClientType"]));
        }

        /// <inheritdoc/>
        public Task<CustomCatalogDetails> GetCustomCatalogDetailsAsync()
        {
            // An absent section gives null, which counts as the mode being off.
            return Task.FromResult(configuration.GetSection("CustomCatalogDetails").Get<CustomCatalogDetails>());
        }
    }
}
