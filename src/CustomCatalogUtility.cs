/*
 * Manages the custom catalog cab on disk: finding it, downloading it, checking its signature and
 * removing it, all within CustomCatalogFolderPath, which callers must set first.
 * InvokeCustomCatalogFileDownload fetches a token and calls DownloadCustomCatalogCabFile. That
 * method clears the folder, decrypts the configured base URL, checks its domain, has
 * ICustomCatalogDownloadService write CustomCatalog.cab, and then renames that file to the
 * returned ETag value. IsCustomCatalogDownloadRequired relies on that naming: a cab still called
 * CustomCatalog.cab counts as unfinished. ValidateCustomCatalogFile deletes the folder's files
 * whenever the signature check does not pass.
 */
using Torritix.SupportAssist.Client.AgentContracts;
using Torritix.SupportAssist.Client.Agent.CustomCatalogManager.Interface;
using Torritix.SupportAssist.Client.DomainModel;
using Torritix.SupportAssist.Client.DomainModel.DriverUpdate;
using Torritix.SupportAssist.Client.Logger;
using Torritix.SupportAssist.Client.SecurityHelper;
using Torritix.SupportAssist.Client.Utilities;
using Torritix.SupportAssist.Client.Utilities.CabLib;
using Microsoft.Extensions.Configuration;
using System;
using System.IO;
using System.Linq;
using System.Runtime.Versioning;

namespace Torritix.SupportAssist.Client.Agent.CustomCatalogManager
{
    /// <summary>
    /// Class that contains the utility methods/Properties to handle the Custom Catalog file in SA
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class CustomCatalogUtility : ICustomCatalogUtility
    {
        // Logger instance
        private readonly ILogger Logger = LogManager.GetLogger(typeof(CustomCatalogUtility));

        private readonly ICertificateUtility certificateUtility;
        private readonly IEncryptionDecryption encryptionDecryption;
        private readonly IConfigurationRoot configurationRoot;
        /// <summary>
        /// Provides the key used to decrypt the configured download URL.
        /// </summary>
        private readonly ICustomCatalogKeyProvider customCatalogKeyProvider;
        /// <summary>
        /// Performs the HTTP download and returns success plus the ETag-based file name.
        /// </summary>
        private readonly ICustomCatalogDownloadService customCatalogDownloadService;

        /// <summary>
        /// To set/get the custom catalog folder path
        /// </summary>
        public string CustomCatalogFolderPath { get; set; }

        /// <summary>
        /// Assigned from configuration in DownloadCustomCatalogCabFile and read by
        /// GetCustomCatalogDownloadUrl, so the URL can only be built after that assignment.
        /// </summary>
        private string SATDCustomCatalogDownloadUrl { get; set; }

        /// <summary> 
        /// Initializes a new instance of <see cref="CustomCatalogUtility"/> class.
        /// </summary>
        /// <param name="_certificateUtility">Object that has implementation of <see cref="ICertificateUtility"/> </param>
        /// <param name="_encryptionDecryption">Object that has implementation of <see cref="IEncryptionDecryption"/></param>
        public CustomCatalogUtility(ICertificateUtility _certificateUtility,
                                    IEncryptionDecryption _encryptionDecryption,
                                    ICustomCatalogKeyProvider _customCatalogKeyProvider,
                                    IConfigurationRoot _configurationRoot,
                                    ICustomCatalogDownloadService _customCatalogDownloadService)
        {
            certificateUtility = _certificateUtility;
            encryptionDecryption = _encryptionDecryption;
            customCatalogKeyProvider = _customCatalogKeyProvider;
            configurationRoot = _configurationRoot;
            customCatalogDownloadService = _customCatalogDownloadService;
        }

        /// <summary>
        /// Gets the cab file name for the Custom Catalog
        /// </summary>
        public string GetCustomCatalogCabFileName()
        {
            try
            {
                // Directory.Exists returns false for a null or missing path, so an unset folder
                // path yields an empty result rather than an exception.
                if (!Directory.Exists(CustomCatalogFolderPath))
                {
                    Logger.Info(CustomCatalogFolderPath + " does not exist.");
                    return string.Empty;
                }

                // Only *.cab files count. When several exist, the first one DirectoryUtility
                // returns is used, and its full path, not just its name, is returned.
                var files = DirectoryUtility.GetFileInfos(CustomCatalogFolderPath, "*.cab").ToArray();
                if (files != null && files.Length > 0)
                {
                    return files.FirstOrDefault().FullName;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Exception at GetCustomCatalogFileName : " + ex.Message);
            }
            // An empty string stands for a missing folder, no cab, or any exception alike.
            return string.Empty;
        }

        /// <summary>
        /// Delete the Custom Catalog Folder
        /// </summary>
        public void DeleteCustomCatalogFile()
        {
            try
            {
                if (!Directory.Exists(CustomCatalogFolderPath))
                {
                    return;
                }

                // A missing folder is treated as nothing to delete; failures while clearing are
                // only logged.
                DirectoryUtility.DeleteFilesInDirectory(CustomCatalogFolderPath);
            }
            catch (Exception ex)
            {
                Logger.Error("Exception at DeleteCustomCatalogFile : " + ex.Message);
            }
        }

        /// <summary>
        /// Validation for custom catalog cab  
        /// </summary>
        /// <returns><see cref="bool"/> true for validation success, false for failure</returns>
        public bool ValidateCustomCatalogFile()
        {
            bool validationStatus = false;
            try
            {
                var customCatalogCabFilePath = GetCustomCatalogCabFileName();
                if (!string.IsNullOrEmpty(customCatalogCabFilePath))
                {
                    Logger.Info($"Proceeding for signature verification of : {customCatalogCabFilePath}.");
                    // Only this certificate check can set the result to true; a missing file or
                    // any exception leaves it false.
                    validationStatus = certificateUtility.ValidateFileCertificate(customCatalogCabFilePath);
                }
                else
                {
                    Logger.Info("Catalog file not found for verification");
                }
            }
            catch (Exception ex)
            {
                Logger.Info("Exception at PerformFileSignatureValidationTasks : " + ex.Message);
            }
            finally
            {
                // Runs on every false outcome, including an exception, so a cab that fails or
                // skips the check is deleted. Errors during that deletion are only logged.
                if (!validationStatus)
                {
                    DeleteCustomCatalogFile();
                }
            }
            return validationStatus;
        }

        /// <summary>
        /// Check for download required for custom catalog file
        /// </summary>
        /// <param name="centralDataStore">Central Data provider instance</param>
        /// <param name="eScanSource">Source initializing the scan operation.</param>
        /// <returns>true if file download required , false otherwise</returns>
        public bool IsCustomCatalogDownloadRequired(ICentralDataStore centralDataStore, EScanSource eScanSource)
        {
            // A scan started from TechDirect always downloads, whatever is already on disk.
            if (eScanSource.Equals(EScanSource.TechDirect))
            {
                Logger.Info("Scan source is TechDirect. So customcatalog file download will continue");
                return true;
            }

            var catalogCabFilePath = GetCustomCatalogCabFileName();
            var fileName = Path.GetFileName(catalogCabFilePath);

            // CustomCatalog.cab is the temporary name the download service writes before the
            // rename, so a file still named this way means an earlier download never got its final
            // name. Path.GetFileName of an empty path returns an empty string, which does not
            // match.
            if (fileName is not null && fileName.EqualsIgnoreCase("CustomCatalog.cab"))
            {
                Logger.Info("Older CustomCatalog cab file already present in the location. So customcatalog file download will continue after deleting the previous instance.");
                return true;
            }

            // Any other cab name means a catalog that was already downloaded and renamed. For
            // example, a folder holding only "rev7.cab" returns false here.
            if (!string.IsNullOrEmpty(catalogCabFilePath))
            {
                Logger.Info($"Custom catalog file already available in the location. Hence further download is not required");
                return false;
            }
            var customCatalogDetails = centralDataStore.GetCustomCatalogDetailsAsync().ConfigureAwait(false).GetAwaiter().GetResult();
            // With no cab at all, a download is needed only when both values are present, because
            // the download URL is built from them.
            if (!string.IsNullOrEmpty(customCatalogDetails?.CatalogID) && !string.IsNullOrEmpty(customCatalogDetails?.CatalogRevision))
            {
                return true;
            }
            Logger.Info("Either catalogID or catalogRevision value in CustomCatalogDetails table is empty");
            return false;
        }

        /// <summary>
        /// to invoke custom catalog file download
        /// </summary>
        /// <param name="myAccount">IMyAccount instance</param>
        /// <param name="centralDataStore">Central Data provider instance</param>
        public bool InvokeCustomCatalogFileDownload(IMyAccount myAccount, ICentralDataStore centralDataStore)
        {
            bool isDownloadSuccess = false;

            try
            {
                Logger.Info("InvokeCustomCatalogFileDownload");

                // The folder is cleared before the token is fetched, so even an attempt that fails
                // later has already removed the previous catalog.
                DirectoryUtility.DeleteFilesInDirectory(CustomCatalogFolderPath);

                var customCatalogDetails = centralDataStore.GetCustomCatalogDetailsAsync().ConfigureAwait(false).GetAwaiter().GetResult();
                string catalogId = customCatalogDetails?.CatalogID;
                string catalogRevision = customCatalogDetails?.CatalogRevision;

                Logger.Info("Proceeding to download CustomCatalog file");

                // Blocks on the async token call; a blank token ends the attempt with false before
                // any request is made.
                string jwtToken = myAccount.GetAccessTokenAsync().ConfigureAwait(false).GetAwaiter().GetResult();
                if (string.IsNullOrWhiteSpace(jwtToken))
                {
                    Logger.Info("JWT token is null/empty.");
                    return false;
                }

                // The download path passed here is the same folder that
                // RenameDownloadedCatalogFile searches, so the newly written file can be found and
                // renamed.
                isDownloadSuccess = DownloadCustomCatalogCabFile(centralDataStore, catalogId, catalogRevision, jwtToken, CustomCatalogFolderPath);

            }
            catch (Exception ex)
            {
                Logger.Error("Exception in InvokeCustomCatalogFileDownload " + ex.Message);
            }
            return isDownloadSuccess;
        }

        /// <summary>
        /// to decompress/uncompress the catalog cab file
        /// </summary>
        /// <param name="cabFilePath">catalog cab file</param>
        /// <returns></returns>
        public bool DecompressCatalogCabFile(string cabFilePath)
        {
            // Extracts into the catalog folder itself; unlike the other methods, exceptions are
            // not caught here.
            var cabExtractor = new CabExtractor(cabFilePath);
            return cabExtractor.ExtractCabFilesWithPath(CustomCatalogFolderPath);
        }

        /// <summary>
        /// To download the CustomCatalog cab file
        /// </summary>
        /// <param name="centralDataStore">Data interface</param>
        /// <param name="catalogID">Catalog Id</param>
        /// <param name="catalogRevision">Catalog Revision</param>
        /// <param name="jwtToken">JWT token</param>
        /// <param name="downloadPath">Download Path</param>
        /// <returns>true if file download succeeds, false otherwise</returns>
        public bool DownloadCustomCatalogCabFile(ICentralDataStore centralDataStore, string catalogID, string catalogRevision, string jwtToken, string downloadPath)
        {
            Logger.Info(">> DownloadCustomCatalogCabFile");
            var resultStatus = false;
            try
            {
                // Both values form the URL path, so either being empty stops the method before any
                // configuration or network work.
                if (string.IsNullOrEmpty(catalogID) || string.IsNullOrEmpty(catalogRevision))
                {
                    Logger.Info("Either Catalog Id or catalog revision is null/empty");
                    return resultStatus;
                }
                // The base URL is stored encrypted in configuration and decrypted with the
                // provider's access key. It is kept in the property for
                // GetCustomCatalogDownloadUrl.
                SATDCustomCatalogDownloadUrl = encryptionDecryption.DecryptString(configurationRoot["SATDCustomCatalogDownloadUrl"], customCatalogKeyProvider.GetAccessProviderKey());
                // A URL whose domain fails this check is never requested.
                if (!certificateUtility.ValidateDomain(SATDCustomCatalogDownloadUrl))
                {
                    Logger.Error("Invalid Domain");
                    return resultStatus;
                }
                // Cleared right before writing, so the first-cab lookup during the rename finds
                // the new file and not an older one.
                DirectoryUtility.DeleteFilesInDirectory(downloadPath);
                string customCatalogDownloadUrl = GetCustomCatalogDownloadUrl(catalogID, catalogRevision);
                var (isDownloadSuccess, fileName) = customCatalogDownloadService.DownloadCatalogFile(centralDataStore, customCatalogDownloadUrl, downloadPath, jwtToken);
                Logger.Info($"Download status of custom catalog file : {isDownloadSuccess}");
                // On failure the temporary file, if any, is left under its fixed name, which makes
                // IsCustomCatalogDownloadRequired ask for another download later.
                if (!isDownloadSuccess)
                {
                    return resultStatus;
                }
                // Overall success also requires the renamed file to exist.
                resultStatus = RenameDownloadedCatalogFile(fileName);
            }
            catch (Exception ex)
            {
                Logger.Error("Error in DownloadCustomCatalogCabFile :" + ex.Message);
            }
            return resultStatus;
        }

        /// <summary>
        /// To get the download Url to download custom catalog file
        /// </summary>
        /// <param name="catalogID">Catalog Id</param>
        /// <param name="catalogRevision">Catalog Revision</param>
        /// <returns><see cref="string"/></returns>
        private string GetCustomCatalogDownloadUrl(string catalogID, string catalogRevision)
        {
            // For example, base B, revision 7 and id 42 give B/download/7/42; the revision comes
            // before the id.
            return $"{SATDCustomCatalogDownloadUrl}/download/{catalogRevision}/{catalogID}";
        }

        /// <summary>
        /// To rename the downloaded custom catalog file
        /// </summary>
        /// <param name="newCatalogFileName">New catalog file Name</param>
        /// <returns>true if rename succeeds, false otherwise</returns>
        private bool RenameDownloadedCatalogFile(string newCatalogFileName)
        {
            try
            {
                // The folder was just cleared, so the first cab here is the freshly written
                // CustomCatalog.cab.
                string customCatalogFilePath = GetCustomCatalogCabFileName();
                // The ETag value is used exactly as the file name, so later *.cab lookups find the
                // file only if that value ends in .cab. An empty value combines to the folder path
                // itself.
                string newCustomCatalogFilePath = Path.Combine(CustomCatalogFolderPath, newCatalogFileName);
                if (File.Exists(customCatalogFilePath))
                {
                    // Overwrite is allowed, so an existing file with the target name is replaced.
                    File.Move(customCatalogFilePath, newCustomCatalogFilePath, true);
                }
                // This checks the target rather than the move, so a target file that already
                // existed also counts as success.
                return File.Exists(newCustomCatalogFilePath);

            }
            catch (Exception ex)
            {
                Logger.Error("Exception at RenameDownloadedCatalogFile : " + ex.Message);
            }
            return false;
        }
    }
}
