namespace Torritix.SupportAssist.Client.SecurityHelper
{
    /// <summary>
    /// Checks signatures and domains.
    /// </summary>
    public interface ICertificateUtility
    {
        /// <summary>
        /// Validates the signature of a file.
        /// </summary>
        /// <param name="filePath">File to validate</param>
        /// <returns>true when the signature verifies and chains to a trusted root</returns>
        bool ValidateFileCertificate(string filePath);

        /// <summary>
        /// Validates the domain of a URL.
        /// </summary>
        /// <param name="url">URL to validate</param>
        /// <returns>true when the URL's host is a trusted domain</returns>
        bool ValidateDomain(string url);
    }
}
