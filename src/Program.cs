using Torritix.SupportAssist.Client.AgentContracts;
using Torritix.SupportAssist.Client.DomainModel;
using Torritix.SupportAssist.Client.RestFramework;
using Torritix.SupportAssist.Client.SecurityHelper;
using Microsoft.Extensions.Configuration;
using System;
using System.IO;

namespace Torritix.SupportAssist.Client.Agent.CustomCatalogManager
{
    /// <summary>
    /// Processes the custom catalog as before a driver scan and prints the outcome.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Usage: CustomCatalogManager SCAN_SOURCE [SETTINGS_FILE]; the settings default to appsettings.json beside the program.
        /// </summary>
        /// <param name="args">Scan source, a name of <see cref="EScanSource"/>, and the settings file</param>
        /// <returns>0 once processed, 2 for a wrong scan source</returns>
        public static int Main(string[] args)
        {
            if (args.Length == 0 || !Enum.TryParse(args[0], true, out EScanSource scanSource) || !Enum.IsDefined(scanSource))
            {
                Console.Error.WriteLine("Usage: CustomCatalogManager SCAN_SOURCE [SETTINGS_FILE]; SCAN_SOURCE is one of: " + string.Join(", ", Enum.GetNames<EScanSource>()));
                return 2;
            }
            string settingsFile = args.Length > 1 ? Path.GetFullPath(args[1]) : Path.Combine(AppContext.BaseDirectory, "appsettings.json");
            IConfigurationRoot settings = new ConfigurationBuilder().AddJsonFile(settingsFile).Build();

            var centralDataStore = new CentralDataStore(settings);
            var customCatalogDownloadService = new CustomCatalogDownloadService(new RestClient());
            var customCatalogUtility = new CustomCatalogUtility(new CertificateUtility(settings), new EncryptionDecryption(), new CustomCatalogKeyProvider(), settings, customCatalogDownloadService);
            var customCatalogHandler = new CustomCatalogHandler(customCatalogUtility);

            Console.WriteLine(customCatalogHandler.ProcessCustomCatalog(new SettingsAccount(settings), centralDataStore, scanSource));
            Console.WriteLine(customCatalogHandler.GetCustomCatalogUri(centralDataStore)?.ToString() ?? "No custom catalog cab");
            return 0;
        }
    }
}
