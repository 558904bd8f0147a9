/*
 * Drives the catalog download and validation path against CatalogGateway served at
 * TestModule.GatewayPrefix. Each test starts a gateway over a folder of cabs and builds a
 * TestModule from settings overrides. It then checks the retry code, what is left in the module's
 * folder and the request lines the gateway logged.
 */
using Torritix.SupportAssist.Client.DomainModel;
using Torritix.SupportAssist.Client.DomainModel.DriverUpdate;
using Torritix.SupportAssist.Stubs;
using System;
using System.IO;
using System.Security.Cryptography;
using Xunit;

namespace Torritix.SupportAssist.Client.Agent.CustomCatalogManager.Tests
{
    /// <summary>
    /// The download and validation path against the gateway stand-in.
    /// </summary>
    public class CatalogDownloadTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this log holds only the current test's
        /// requests.
        /// </summary>
        private readonly StringWriter gatewayLog = new StringWriter();

        /// <summary>
        /// Disposing the returned gateway closes its listener and frees the prefix for the next
        /// one.
        /// </summary>
        private CatalogGateway Serve(string folder)
        {
            return new CatalogGateway(folder, TestModule.GatewayPrefix, gatewayLog);
        }

        [Fact]
        public void Main_DownloadsAValidCabAndPrintsTheRetryCodeAndTheCabsUri()
        {
            var module = new TestModule();
            // Main prints to Console.Out, so output is captured here and restored in finally even
            // when an assertion fails.
            TextWriter standardOutput = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                using (Serve(TestModule.DataPath()))
                {
                    Assert.Equal(0, Program.Main(new[] { "User", module.SettingsFile }));
                }
                // "Nightly" is no EScanSource name, so Main returns 2 before reading settings; it
                // runs with no gateway up and adds nothing to output.
                Assert.Equal(2, Program.Main(new[] { "Nightly", module.SettingsFile }));
            }
            finally
            {
                Console.SetOut(standardOutput);
            }

            // The folder must end up with exactly one file, named by the gateway's ETag: the
            // SHA-256 hex of the served bytes plus ".cab".
            string etag = Convert.ToHexStringLower(SHA256.HashData(File.ReadAllBytes(TestModule.DataPath("2", "OrgCatalog.cab")))) + ".cab";
            string cab = Path.Combine(module.Folder, etag);
            Assert.Equal(new[] { cab }, Directory.GetFiles(module.Folder));
            // Expected output: the retry code, then that cab's file URI.
            Assert.Equal($"CompletedUsingCustomCatalog{Environment.NewLine}{new Uri(cab)}{Environment.NewLine}", output.ToString());
        }

        [Fact]
        public void ProcessCustomCatalog_ExitsAndEmptiesTheFolderWhenTheServedCabIsAltered()
        {
            string served = Directory.CreateTempSubdirectory("gateway").FullName;
            Directory.CreateDirectory(Path.Combine(served, "2"));
            byte[] cab = File.ReadAllBytes(TestModule.DataPath("2", "OrgCatalog.cab"));
            // Flips the lowest bit of the first byte of "DRV01", so the served cab keeps its size
            // but its bytes differ.
            cab[cab.AsSpan().IndexOf("DRV01"u8)] ^= 1;
            File.WriteAllBytes(Path.Combine(served, "2", "OrgCatalog.cab"), cab);
            var module = new TestModule();

            using (Serve(served))
            {
                Assert.Equal(CustomCatalogRetryCodes.Exit, module.Handler.ProcessCustomCatalog(module.Account, module.DataStore, EScanSource.User));
            }

            // An altered cab must leave the folder empty, not holding the rejected download.
            Assert.Empty(Directory.GetFiles(module.Folder));
        }

        [Fact]
        public void ProcessCustomCatalog_RetriesWithoutTokenTrustedDomainOrServedCatalog()
        {
            using var gateway = Serve(TestModule.DataPath());

            // A token of a single space counts as no token.
            var blankToken = new TestModule(("AccessToken", " "));
            Assert.Equal(CustomCatalogRetryCodes.Retry, blankToken.Handler.ProcessCustomCatalog(blankToken.Account, blankToken.DataStore, EScanSource.User));
            // Replacing the first trusted domain takes the gateway's host out of the trusted list.
            var untrusted = new TestModule(("TrustedDomains:0", "gateway.example.org"));
            Assert.Equal(CustomCatalogRetryCodes.Retry, untrusted.Handler.ProcessCustomCatalog(untrusted.Account, untrusted.DataStore, EScanSource.User));
            // An empty log shows both cases were stopped before any request was sent.
            Assert.Equal(string.Empty, gatewayLog.ToString());

            var notServed = new TestModule(("CustomCatalogDetails:CatalogID", "Unknown"));
            Assert.Equal(CustomCatalogRetryCodes.Retry, notServed.Handler.ProcessCustomCatalog(notServed.Account, notServed.DataStore, EScanSource.User));
            // An unknown catalog still reaches the gateway, under revision then id, and its 404
            // gives Retry.
            Assert.Contains("GET /catalog/download/2/Unknown", gatewayLog.ToString());
        }

        [Fact]
        public void DownloadCatalogFile_SendsTheTokenAndTheEnvironmentsApiKey()
        {
            // The SQA build must send the UAT gateway key, as the log line below shows.
            var module = new TestModule(("InstallDetails:Build", "SQA"));
            using (Serve(TestModule.DataPath()))
            {
                var (downloaded, fileName) = module.DownloadService.DownloadCatalogFile(module.DataStore, TestModule.GatewayPrefix + "catalog/download/2/OrgCatalog", module.Folder, "test-token");
                Assert.True(downloaded);
                Assert.EndsWith(".cab", fileName);
            }

            Assert.Contains($"apikey={TestModule.UatKey} DeviceID=TAG1234 ClientVersion=5.2.0 SubClientType=Commercial", gatewayLog.ToString());
            // The download is saved as CustomCatalog.cab in the folder.
            Assert.True(File.Exists(Path.Combine(module.Folder, "CustomCatalog.cab")));
        }
    }
}
