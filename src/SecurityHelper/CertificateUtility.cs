using Torritix.SupportAssist.Client.Logger;
using Microsoft.Extensions.Configuration;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace Torritix.SupportAssist.Client.SecurityHelper
{
    /// <summary>
    /// Implements <see cref="ICertificateUtility"/> with the trusted roots and domains that the settings name.
    /// </summary>
    public class CertificateUtility : ICertificateUtility
    {
        private readonly IConfiguration configuration;
        private readonly ILogger Logger = LogManager.GetLogger(typeof(CertificateUtility));

        /// <summary>
        /// Initializes a new instance of <see cref="CertificateUtility"/> class.
        /// </summary>
        /// <param name="_configuration">Settings with TrustedRootCertificates (a PEM file of the trusted roots) and TrustedDomains (a list)</param>
        public CertificateUtility(IConfiguration _configuration)
        {
            configuration = _configuration;
        }

        /// <summary>
        /// Verifies the file's Authenticode signature against the trusted roots by handing on to osslsigncode.
        /// </summary>
        /// <param name="filePath">File to validate</param>
        /// <returns>true when the signature verifies and chains to a trusted root</returns>
        public bool ValidateFileCertificate(string filePath)
        {
            var startInfo = new ProcessStartInfo("osslsigncode", new[] { "verify", "-CAfile", configuration["TrustedRootCertificates"], "-in", filePath })
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            try
            {
                using Process process = Process.Start(startInfo);
                var errorOutput = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    Logger.Error($"Signature of {filePath} not verified : {output}{errorOutput.Result}");
                }
                return process.ExitCode == 0;
            }
            catch (Win32Exception ex)
            {
                Logger.Error("osslsigncode could not be started : " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Checks that the URL is absolute and its host is a trusted domain or under one.
        /// </summary>
        /// <param name="url">URL to validate</param>
        /// <returns>true when the URL's host is trusted</returns>
        public bool ValidateDomain(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
            {
                return false;
            }
            string[] trustedDomains = configuration.GetSection("TrustedDomains").Get<string[]>() ?? Array.Empty<string>();
            return trustedDomains.Any(domain => uri.Host.Equals(domain, StringComparison.OrdinalIgnoreCase)
                || uri.Host.EndsWith("." + domain, StringComparison.OrdinalIgnoreCase));
        }
    }
}
