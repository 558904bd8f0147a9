/*
 * Downloads the custom catalog cab into a given folder through the REST client and reports whether
 * it worked, along with the server's ETag value, which the caller uses as the file's final name.
 * DownloadCatalogFile reads install, device and sub-client data from the central data store to
 * build the request headers. It picks a gateway API key for the build's environment through
 * GetSatdGatewayApiKey and writes the response body to a fixed CustomCatalog.cab path. Any
 * exception is logged and turned into a failed result instead of being thrown.
 */
using Torritix.SupportAssist.Client.AgentContracts;
using Torritix.SupportAssist.Client.Agent.CustomCatalogManager.Interface;
using Torritix.SupportAssist.Client.DomainModel;
using Torritix.SupportAssist.Client.Logger;
using Torritix.SupportAssist.Client.RestFramework;
using Torritix.SupportAssist.Client.Utilities;
using Torritix.SupportAssist.Client.Utilities.KeyCodeConverters;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Torritix.SupportAssist.Client.Agent.CustomCatalogManager
{
    /// <summary>
    /// The concrete class for CustomCatalogDownloader service
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class CustomCatalogDownloadService : ICustomCatalogDownloadService
    {
        /// <summary>
        /// Set once by the constructor; the download goes through it.
        /// </summary>
        private readonly IRestClient _restClient; //Used for API calls

        // Logger instance
        private readonly ILogger Logger = LogManager.GetLogger(typeof(CustomCatalogDownloadService));

        private const string Apikey = "apikey";
        private const string Authorization = "Authorization";

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomCatalogDownloadService"/>.
        /// </summary>
        /// <param name="restClient">IRestClient object</param>        
        public CustomCatalogDownloadService(IRestClient restClient)
        {
            _restClient = restClient;
        }

        /// <summary>
        /// Method to download the catalog file
        /// </summary>
        /// <param name="url">File path</param>
        /// <param name="downloadLocation">Download location</param>
        /// <param name="jwtToken">JWT token for authentication</param>
        /// <returns>true if file download succeeds, false otherwise</returns>
        public Tuple<bool, string> DownloadCatalogFile(ICentralDataStore centralDataStore, string url, string downloadLocation, string jwtToken)
        {
            try
            {
                Logger.Info("Downloading catalog file");
                // The body always lands under the fixed name CustomCatalog.cab.
                // CustomCatalogUtility later renames it to the ETag value and treats a file still
                // bearing this name as an unfinished download.
                string downloadedFilePath = Path.Combine(downloadLocation, "CustomCatalog.cab");
                Logger.Debug("Downloading File at location : " + downloadedFilePath);

                string catalogFileName = string.Empty;
                // Async store reads are blocked on because this method is synchronous. A null
                // install or device record leaves the matching header values null instead of
                // failing.
                var installDetails = centralDataStore.GetInstallDetailsAsync().ConfigureAwait(false).GetAwaiter().GetResult();
                string environmentType = installDetails?.Build;
                var deviceDetails = centralDataStore.GetDeviceDetailsAsync().ConfigureAwait(false).GetAwaiter().GetResult();
                string serviceTag = deviceDetails?.ServiceTag;
                var eSubClientType = centralDataStore.GetSubClientTypeAsync().GetAsyncResult();
                // The Build value of the install details selects which key set is used.
                var apiKey = GetSatdGatewayApiKey(environmentType);
                Dictionary<string, string> headers = new()
                {
                    { Authorization, "Bearer " + jwtToken },
                    { Apikey, apiKey },
                    {"ClientVersion",installDetails?.Version},
                    {"SubClientType",eSubClientType.ToString()},
                    {"DeviceID",serviceTag}
                };

                var response = _restClient.DownloadContent<string>(url, downloadedFilePath, EHttpRestVerb.GET, headers, string.Empty, out string catalogFileResponseError);
                // The ETag value becomes the final file name. When the ETag is absent, the name
                // stays empty while success can still be true, so the rename step has no usable
                // file name.
                if (response?.ContainsKey("ETag") == true)
                {
                    catalogFileName = response["ETag"];
                }
                Logger.Info("Downloaded file name : " + catalogFileName + " at location : " + downloadLocation);
                // Success depends only on the REST client reporting no error text. For example, a
                // null error with an ETag of "x.cab" yields (true, "x.cab").
                return Tuple.Create(string.IsNullOrEmpty(catalogFileResponseError), catalogFileName);
            }
            catch (Exception ex)
            {
                Logger.Error("Catalog file download failed with exception : " + ex.Message);
                // The caller handles this the same way as a reported download error.
                return Tuple.Create(false, string.Empty);
            }
        }

        /// <summary>
        /// Returns the SATD gateway api key based on the environment type.
        /// </summary>
        /// <param name="environmentType">Environmant Type</param>
        /// <returns>SATD Gateway Key</returns>
        private static string GetSatdGatewayApiKey(string environmentType)
        {
            EEnvironmentType parsedEnvironmentType = EnumUtility<EEnvironmentType>.Parse(environmentType);
            // SQA maps to the UAT key, Production to one of several production keys, and any other
            // parsed value to the SIT key.
            switch (parsedEnvironmentType)
            {
                case EEnvironmentType.SQA:
                    return TorritixServerAccessProvider.Instance.UATSatdTorritixGatewayEApiKey;
                case EEnvironmentType.Production:
                    // GetInt32's upper bound is exclusive, so with three production keys the index
                    // is 0, 1 or 2. An empty key array makes GetInt32 throw, which
                    // DownloadCatalogFile catches and reports as a failed download.
                    int index = RandomNumberGenerator.GetInt32(0, TorritixServerAccessProvider.Instance.PRODSatdTorritixGatewayEApiKey.Length);
                    return TorritixServerAccessProvider.Instance.PRODSatdTorritixGatewayEApiKey[index];
                default:
                    return TorritixServerAccessProvider.Instance.SITSatdTorritixGatewayEApiKey;
            }
        }
    }
}
