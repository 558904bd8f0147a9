using Torritix.SupportAssist.Client.AgentContracts;
using Torritix.SupportAssist.Client.DomainModel;

namespace Torritix.SupportAssist.Client.Agent.CustomCatalogManager.Interface
{
    /// <summary>
    /// Defines the methods that performs utility operations for Custom Catalog.
    /// </summary>
    public interface ICustomCatalogUtility
    {
        /// <summary>
        /// To set/get the custom catalog folder path
        /// </summary>
        string CustomCatalogFolderPath { get; set; }

        /// <summary>
        /// File Name of Custom Catalog Cab file
        /// </summary>
        string GetCustomCatalogCabFileName();

        /// <summary>
        /// Delete the Custom Catalog Folder
        /// </summary>
        void DeleteCustomCatalogFile();

        /// <summary>
        /// Validation for custom catalog cab  
        /// </summary>
        /// <returns>True if custom catalog file is trusted by TORRITIX.</returns>
        bool ValidateCustomCatalogFile();

        /// <summary>
        /// Check for download required for custom catalog file
        /// </summary>
        /// <param name="centralDataStore">Central Data provider instance</param>
        /// <param name="eScanSource">Source initializing the scan operation.</param>
        /// <returns>true if file download required , false otherwise</returns>
        bool IsCustomCatalogDownloadRequired(ICentralDataStore centralDataStore, EScanSource eScanSource);

        /// <summary>
        /// to invoke custom catalog file download
        /// </summary>
        /// <param name="myAccount">IMyAccount instance</param>
        /// <param name="centralDataStore">Central Data provider instance</param>
        bool InvokeCustomCatalogFileDownload(IMyAccount myAccount, ICentralDataStore centralDataStore);

        /// <summary>
        /// to decompress/uncompress the catalog cab file
        /// </summary>
        /// <param name="cabFilePath">catalog cab file</param>
        /// <returns></returns>
        bool DecompressCatalogCabFile(string cabFilePath);
    }
}
