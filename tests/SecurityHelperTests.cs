/*
 * Checks EncryptionDecryption against text written by openssl enc, and CertificateUtility's domain
 * check against a TrustedDomains list held in memory.
 */
using Torritix.SupportAssist.Client.SecurityHelper;
using Microsoft.Extensions.Configuration;
using System.Collections.Generic;
using Xunit;

namespace Torritix.SupportAssist.Client.Agent.CustomCatalogManager.Tests
{
    public class SecurityHelperTests
    {
        [Fact]
        public void DecryptString_ReadsWhatOpensslEncWrites()
        {
            // The key is the same passphrase that was given to openssl with -pbkdf2, so
            // DecryptString must read openssl's salted base64 output.
            Assert.Equal("http://localhost:47213/catalog", new EncryptionDecryption().DecryptString(TestModule.EncryptedGatewayUrl, "test-access-key"));
        }

        [Fact]
        public void ValidateDomain_TrustsTheListedDomainsAndTheirSubdomainsOnly()
        {
            var settings = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string> { ["TrustedDomains:0"] = "example.org" }).Build();
            var certificateUtility = new CertificateUtility(settings);

            // Host matching ignores case, and subdomains of a listed domain are accepted.
            Assert.True(certificateUtility.ValidateDomain("https://EXAMPLE.org/catalog"));
            Assert.True(certificateUtility.ValidateDomain("https://gateway.example.org/catalog"));
            // A host that only ends with the domain's text, without a dot before it, is rejected,
            // as is a relative URL that has no host.
            Assert.False(certificateUtility.ValidateDomain("https://badexample.org/catalog"));
            Assert.False(certificateUtility.ValidateDomain("/catalog"));
        }
    }
}
