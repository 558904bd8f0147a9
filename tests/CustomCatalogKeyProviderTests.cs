/*
 * Checks that CustomCatalogKeyProvider picks the gateway API key by build name from the
 * environment variables that TestModule's static constructor sets.
 */
using Xunit;

namespace Torritix.SupportAssist.Client.Agent.CustomCatalogManager.Tests
{
    public class CustomCatalogKeyProviderTests
    {
        [Fact]
        public void GetSatdGatewayApiKey_GivesTheKeyOfTheBuildsEnvironment()
        {
            var keyProvider = new CustomCatalogKeyProvider();

            // TestModule.UatKey is read before the provider call, so TestModule's static
            // constructor has already set the key variables.
            Assert.Equal(TestModule.UatKey, keyProvider.GetSatdGatewayApiKey("sqa"));
            // Contains is used because any one of the comma-joined production keys is accepted.
            Assert.Contains(keyProvider.GetSatdGatewayApiKey("Production"), TestModule.ProdKeys);
            Assert.Equal(TestModule.SitKey, keyProvider.GetSatdGatewayApiKey("Dev"));
            Assert.Equal(TestModule.SitKey, keyProvider.GetSatdGatewayApiKey(null));
        }
    }
}
