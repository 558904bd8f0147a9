using Torritix.SupportAssist.Client.AgentContracts;
using System;

namespace Torritix.SupportAssist.Client.Agent.CustomCatalogManager.Interface
{
    /// <summary>
    /// Interface to define the CustomCatalogDownload service
    /// </summary>
    public interface ICustomCatalogDownloadService
    {
        /// <summary>
        /// Downloads the catalog file.
        /// </summary>
        /// <param name="url">URL to download catalog file.</param>
        /// <param name="downloadLocation">Catalog file download directory</param>
        /// <param name="jwtToken">JSON Web token</param>
        /// <returns></returns>
        Tuple<bool, string> DownloadCatalogFile(ICentralDataStore centralDataStore, string url, string downloadLocation, string jwtToken);
    }
}
