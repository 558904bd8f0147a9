using Torritix.SupportAssist.Client.AgentContracts;
using Torritix.SupportAssist.Client.RestFramework;
using Torritix.SupportAssist.Client.SecurityHelper;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Torritix.SupportAssist.Client.Agent.CustomCatalogManager.Tests
{
    /// <summary>
    /// Joins the module's classes as the program does, over a settings file of a test's own.
    /// </summary>
    internal sealed class TestModule
    {
        public static readonly string SitKey = "sit-key";
        public static readonly string UatKey = "uat-key";
        public static readonly string[] ProdKeys = { "prod-key-1", "prod-key-2", "prod-key-3" };

        /// <summary>
        /// Where the encrypted gateway URL of the settings points
        /// </summary>
        public static readonly string GatewayPrefix = "http://localhost:47213/";

        /// <summary>
        /// http://localhost:47213/catalog, made by: openssl enc -aes-256-cbc -pbkdf2 -base64 -A -pass pass:test-access-key
        /// </summary>
        public static readonly string EncryptedGatewayUrl = "U2FsdGVkX1/4PEIAl1sgp5ukJy/+Qz1DL10Fo4kzTUTguDWNO3H3/AwQm7ETGRCV";

        static TestModule()
        {
            Environment.SetEnvironmentVariable("TORRITIX_ACCESS_PROVIDER_KEY", "test-access-key");
            Environment.SetEnvironmentVariable("TORRITIX_SIT_GATEWAY_APIKEY", SitKey);
            Environment.SetEnvironmentVariable("TORRITIX_UAT_GATEWAY_APIKEY", UatKey);
            Environment.SetEnvironmentVariable("TORRITIX_PROD_GATEWAY_APIKEYS", string.Join(",", ProdKeys));
        }

        public CentralDataStore DataStore { get; }

        public SettingsAccount Account { get; }

        public CustomCatalogDownloadService DownloadService { get; }

        public CustomCatalogUtility Utility { get; }

        public CustomCatalogHandler Handler { get; }

        /// <summary>
        /// The custom catalog folder under a fresh program data folder
        /// </summary>
        public string Folder { get; }

        /// <summary>
        /// The settings, written as the program's settings file
        /// </summary>
        public string SettingsFile { get; }

        /// <summary>
        /// Builds the module; a pair in <paramref name="overrides"/> replaces a default setting, or removes it when its value is null.
        /// </summary>
        public TestModule(params (string Key, string Value)[] overrides)
        {
            string programDataDir = Directory.CreateTempSubdirectory("customcatalog").FullName;
            Folder = Path.Combine(programDataDir, "CustomCatalog");
            var settings = new Dictionary<string, string>
            {
                ["InstallDetails:Build"] = "SIT",
                ["InstallDetails:Version"] = "5.2.0",
                ["InstallDetails:ProgramDataDir"] = programDataDir,
                ["DeviceDetails:ServiceTag"] = "TAG1234",
                ["SubClientType"] = "Commercial",
                ["CustomCatalogDetails:DCRMEnabled"] = "true",
                ["CustomCatalogDetails:CatalogID"] = "OrgCatalog",
                ["CustomCatalogDetails:CatalogRevision"] = "2",
                ["AccessToken"] = "test-token",
                ["SATDCustomCatalogDownloadUrl"] = EncryptedGatewayUrl,
                ["TrustedDomains:0"] = "localhost",
                ["TrustedRootCertificates"] = DataPath("root.pem"),
            };
            foreach (var (key, value) in overrides)
            {
                if (value == null)
                {
                    settings.Remove(key);
                }
                else
                {
                    settings[key] = value;
                }
            }
            SettingsFile = Path.Combine(programDataDir, "appsettings.json");
            File.WriteAllText(SettingsFile, JsonSerializer.Serialize(settings));
            IConfigurationRoot configuration = new ConfigurationBuilder().AddJsonFile(SettingsFile).Build();

            DataStore = new CentralDataStore(configuration);
            Account = new SettingsAccount(configuration);
            DownloadService = new CustomCatalogDownloadService(new RestClient());
            Utility = new CustomCatalogUtility(new CertificateUtility(configuration), new EncryptionDecryption(), new CustomCatalogKeyProvider(), configuration, DownloadService);
            Utility.CustomCatalogFolderPath = Folder;
            Handler = new CustomCatalogHandler(Utility);
        }

        public static string DataPath(params string[] parts)
        {
            return Path.Combine(AppContext.BaseDirectory, "data", Path.Combine(parts));
        }

        /// <summary>
        /// Puts a file into the custom catalog folder.
        /// </summary>
        public string PutFile(string name)
        {
            Directory.CreateDirectory(Folder);
            string path = Path.Combine(Folder, name);
            File.Copy(DataPath("2", "OrgCatalog.cab"), path);
            return path;
        }
    }
}
