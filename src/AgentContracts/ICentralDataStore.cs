using Torritix.SupportAssist.Client.DomainModel;
using System.Threading.Tasks;

namespace Torritix.SupportAssist.Client.AgentContracts
{
    /// <summary>
    /// The agent's store of install, device and catalog data.
    /// </summary>
    public interface ICentralDataStore
    {
        /// <summary>
        /// Gets the install details.
        /// </summary>
        Task<InstallDetails> GetInstallDetailsAsync();

        /// <summary>
        /// Gets the device details.
        /// </summary>
        Task<DeviceDetails> GetDeviceDetailsAsync();

        /// <summary>
        /// Gets the sub client type.
        /// </summary>
        Task<ESubClientType> GetSubClientTypeAsync();

        /// <summary>
        /// Gets the custom catalog details, null when there are none.
        /// </summary>
        Task<CustomCatalogDetails> GetCustomCatalogDetailsAsync();
    }
}
