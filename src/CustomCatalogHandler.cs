/*
 * Decides, before a scan, whether the custom catalog is used, prepares it, and returns a
 * CustomCatalogRetryCodes value for the caller to act on. ProcessCustomCatalog first points the
 * shared ICustomCatalogUtility at the feature folder under the install's ProgramData directory. It
 * then checks the mode flag, downloads when the utility says a download is needed, and validates
 * the cab it finds. GetCustomCatalogUri uses the same utility, so it relies on that folder path
 * having been set beforehand, as ProcessCustomCatalog does. Both entry points log exceptions and
 * return a fallback value rather than throw.
 */
using Torritix.SupportAssist.Client.AgentContracts;
using Torritix.SupportAssist.Client.Agent.CustomCatalogManager.Interface;
using Torritix.SupportAssist.Client.DomainModel;
using Torritix.SupportAssist.Client.DomainModel.DriverUpdate;
using Torritix.SupportAssist.Client.Logger;
using System;
using System.Runtime.Versioning;

namespace Torritix.SupportAssist.Client.Agent.CustomCatalogManager
{
    /// <summary>
    /// Class handles the custom catalog related operation.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class CustomCatalogHandler : ICustomCatalogHandler
    {
        /// <summary>
        /// Keeps the folder path as state; every file check made through it uses whatever path was
        /// last assigned.
        /// </summary>
        private readonly ICustomCatalogUtility customCatalogUtility;
        private readonly ILogger Logger = LogManager.GetLogger(typeof(CustomCatalogHandler));

        /// <summary>
        /// Initializes an instance of <see cref="CustomCatalogHandler"/> class.
        /// <param name="_customCatalogUtility">Object that implements <see cref="ICustomCatalogUtility"/> interface.</param>
        /// </summary>
        public CustomCatalogHandler(ICustomCatalogUtility _customCatalogUtility)
        {
            customCatalogUtility = _customCatalogUtility;
        }

        /// <summary>
        /// To process Custom catalog.
        /// </summary>
        /// <param name="myAccount">Object that implemented <see cref="IMyAccount"/> interface</param>
        /// <param name="centralDataStore">Object that implemented <see cref="ICentralDataStore"/> interface</param>
        /// <param name="eScanSource">Source initializing the scan operation.</param>
        /// <returns><see cref="CustomCatalogRetryCodes"/></returns>
        public CustomCatalogRetryCodes ProcessCustomCatalog(IMyAccount myAccount, ICentralDataStore centralDataStore, EScanSource eScanSource)
        {
            try
            {
                var installDetails = centralDataStore.GetInstallDetailsAsync().ConfigureAwait(false).GetAwaiter().GetResult();
                string programDataDir = installDetails?.ProgramDataDir;

                // Must run before any other utility call, since the cab lookup, deletion and
                // download all work inside this folder.
                customCatalogUtility.CustomCatalogFolderPath = FolderPath.GetFolderPath(EFeaurePath.CustomCatalog, programDataDir);

                // With the mode off, nothing is downloaded or checked, and the scan goes ahead
                // with the default catalog.
                if (!IsCustomCatalogModeEnabled(centralDataStore))
                {
                    Logger.Info("IsCustomCatalogModeEnabled status is false");
                    return CustomCatalogRetryCodes.CompletedUsingDefaultCatalog;
                }

                // The utility decides from the scan source, any cab already in the folder, and the
                // stored catalog id and revision.
                if (customCatalogUtility.IsCustomCatalogDownloadRequired(centralDataStore, eScanSource))
                {
                    Logger.Info("Conditions matched for custom catalog download");

                    // A failed download returns Retry at once, and the cab lookup and signature
                    // check below are skipped.
                    if (!customCatalogUtility.InvokeCustomCatalogFileDownload(myAccount, centralDataStore))
                    {
                        Logger.Info("Custom Catalog file download failed.");
                        return CustomCatalogRetryCodes.Retry;
                    }
                }

                // Reached after a successful download or when no download was needed. If there is
                // still no cab, for example because CatalogID or CatalogRevision is empty, the
                // process ends with Completion rather than an error.
                if (string.IsNullOrEmpty(customCatalogUtility.GetCustomCatalogCabFileName()))
                {
                    Logger.Info("Catalog cab file not found.");
                    return CustomCatalogRetryCodes.Completion;
                }

                // A failed signature check also clears the folder inside
                // ValidateCustomCatalogFile, so the next run starts without that cab.
                if (!customCatalogUtility.ValidateCustomCatalogFile())
                {
                    Logger.Info("Custom Catalog file validation failed. Hence exiting scan.");
                    return CustomCatalogRetryCodes.Exit;
                }
                return CustomCatalogRetryCodes.CompletedUsingCustomCatalog;

            }
            catch (Exception ex)
            {
                Logger.Error("Exception at ProcessCustomCatalog : " + ex.Message);
                // Exceptions from the store reads or the folder path lookup end here as Failed.
                return CustomCatalogRetryCodes.Failed;
            }
        }

        /// <summary>
        /// Checks whether DCRM is Enabled by User.
        /// </summary>
        /// <param name="centralDataStore">Object that implemented <see cref="ICentralDataStore"/> interface</param>
        public bool IsCustomCatalogModeEnabled(ICentralDataStore centralDataStore)
        {
            // Blocks on the async store read; a missing record counts as the mode being off.
            CustomCatalogDetails customCatalogDetails = centralDataStore.GetCustomCatalogDetailsAsync().ConfigureAwait(false).GetAwaiter().GetResult();

            if (customCatalogDetails == null)
            {
                return false;
            }
            return customCatalogDetails.DCRMEnabled;
        }

        /// <summary>
        /// Provides the Uri of the Custom Catalog Cab file
        /// </summary>
        /// <param name="centralDataStore">Object that implemented <see cref="ICentralDataStore"/> interface</param>
        /// <returns>Uri of the cab file, null if not available.</returns>
        public Uri GetCustomCatalogUri(ICentralDataStore centralDataStore)
        {
            // Stays null when the mode is off, no cab exists, or anything below throws.
            Uri customCatalogCabUri = null;
            try
            {
                if (IsCustomCatalogModeEnabled(centralDataStore))
                {
                    // This is a full path, not a bare name, so new Uri turns it into a file URI.
                    var catalogPath = customCatalogUtility.GetCustomCatalogCabFileName();

                    if (!string.IsNullOrWhiteSpace(catalogPath))
                    {
                        Logger.Info($"Custom catalog cab path : {catalogPath}");
                        // A path that Uri can't parse throws; the catch logs it and null is
                        // returned.
                        customCatalogCabUri = new Uri(catalogPath);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Exception while fetching Custom Catalog Uri : " + ex.Message);
            }
            return customCatalogCabUri;
        }
    }
}
