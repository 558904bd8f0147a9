/*
 * Checks through a TestModule, whose settings file lives in a fresh temporary folder, how
 * CustomCatalogHandler.ProcessCustomCatalog chooses its result code from the custom catalog
 * settings.
 */
using Torritix.SupportAssist.Client.DomainModel;
using Torritix.SupportAssist.Client.DomainModel.DriverUpdate;
using System.IO;
using Xunit;

namespace Torritix.SupportAssist.Client.Agent.CustomCatalogManager.Tests
{
    public class CustomCatalogHandlerTests
    {
        [Fact]
        public void ProcessCustomCatalog_WithTheModeOffKeepsTheDefaultCatalogAndTheFolder()
        {
            // With the mode setting false, a TechDirect scan falls back to the default catalog,
            // the existing cab is left in place and no catalog URI is given.
            var modeOff = new TestModule(("CustomCatalogDetails:DCRMEnabled", "false"));
            string cab = modeOff.PutFile("CustomCatalog.cab");

            Assert.Equal(CustomCatalogRetryCodes.CompletedUsingDefaultCatalog, modeOff.Handler.ProcessCustomCatalog(null, modeOff.DataStore, EScanSource.TechDirect));
            Assert.True(File.Exists(cab));
            Assert.Null(modeOff.Handler.GetCustomCatalogUri(modeOff.DataStore));

            // Removing the mode, ID and revision settings together also gives the default catalog,
            // here for a User scan.
            var noDetails = new TestModule(("CustomCatalogDetails:DCRMEnabled", null), ("CustomCatalogDetails:CatalogID", null), ("CustomCatalogDetails:CatalogRevision", null));
            Assert.Equal(CustomCatalogRetryCodes.CompletedUsingDefaultCatalog, noDetails.Handler.ProcessCustomCatalog(null, noDetails.DataStore, EScanSource.User));
        }

        [Fact]
        public void ProcessCustomCatalog_WithNothingToDownloadAndNoCabCompletes()
        {
            // Only the catalog ID is removed, so the mode stays true and the folder is never
            // created; the result is Completion, not the default-catalog code.
            var module = new TestModule(("CustomCatalogDetails:CatalogID", null));

            Assert.Equal(CustomCatalogRetryCodes.Completion, module.Handler.ProcessCustomCatalog(null, module.DataStore, EScanSource.User));
        }
    }
}
