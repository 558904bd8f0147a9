/*
 * Exercises CustomCatalogUtility on a module over a fresh temporary folder: when a catalog
 * download is needed, unpacking a cab into that folder, and clearing the folder's files.
 */
using Torritix.SupportAssist.Client.DomainModel;
using System.IO;
using Xunit;

namespace Torritix.SupportAssist.Client.Agent.CustomCatalogManager.Tests
{
    public class CustomCatalogUtilityTests
    {
        [Fact]
        public void IsCustomCatalogDownloadRequired_DownloadsForTechDirectAStaleCabOrAnEmptyFolder()
        {
            // The folder does not exist yet, so a User scan needs a download.
            var module = new TestModule();
            Assert.True(module.Utility.IsCustomCatalogDownloadRequired(module.DataStore, EScanSource.User));

            // A cab that still has the name CustomCatalog.cab counts as stale and still needs a
            // download.
            module.PutFile("CustomCatalog.cab");
            Assert.True(module.Utility.IsCustomCatalogDownloadRequired(module.DataStore, EScanSource.User));

            // After the rename to 3f9a.cab, a TechDirect scan still downloads, while a User scan
            // reuses that cab, as the next test shows.
            File.Move(Path.Combine(module.Folder, "CustomCatalog.cab"), Path.Combine(module.Folder, "3f9a.cab"));
            Assert.True(module.Utility.IsCustomCatalogDownloadRequired(module.DataStore, EScanSource.TechDirect));
        }

        [Fact]
        public void IsCustomCatalogDownloadRequired_ReusesARenamedCabAndNeedsCatalogIdAndRevision()
        {
            var renamed = new TestModule();
            renamed.PutFile("3f9a.cab");
            Assert.False(renamed.Utility.IsCustomCatalogDownloadRequired(renamed.DataStore, EScanSource.User));

            // With the catalog ID missing, or the revision empty, no download is needed even
            // though the folder is empty.
            var noId = new TestModule(("CustomCatalogDetails:CatalogID", null));
            Assert.False(noId.Utility.IsCustomCatalogDownloadRequired(noId.DataStore, EScanSource.User));

            var noRevision = new TestModule(("CustomCatalogDetails:CatalogRevision", ""));
            Assert.False(noRevision.Utility.IsCustomCatalogDownloadRequired(noRevision.DataStore, EScanSource.User));
        }

        [Fact]
        public void DecompressCatalogCabFile_UnpacksTheCabKeepingItsFolders()
        {
            var module = new TestModule();
            string cab = module.PutFile("3f9a.cab");

            Assert.True(module.Utility.DecompressCatalogCabFile(cab));

            // The cab's entry appears at Catalog/CatalogPC.xml under the folder, so folders inside
            // the cab are kept when it is unpacked.
            Assert.Contains("DRV01", File.ReadAllText(Path.Combine(module.Folder, "Catalog", "CatalogPC.xml")));
            // A cab path that does not exist gives false.
            Assert.False(module.Utility.DecompressCatalogCabFile(Path.Combine(module.Folder, "missing.cab")));
        }

        [Fact]
        public void DeleteCustomCatalogFile_RemovesTheFilesAndKeepsTheFolder()
        {
            var module = new TestModule();
            module.PutFile("3f9a.cab");

            module.Utility.DeleteCustomCatalogFile();

            // Only the files are deleted; the folder itself remains.
            Assert.True(Directory.Exists(module.Folder));
            Assert.Empty(Directory.GetFiles(module.Folder));
        }
    }
}
