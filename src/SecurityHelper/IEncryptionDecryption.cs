namespace Torritix.SupportAssist.Client.SecurityHelper
{
    /// <summary>
    /// Decrypts settings values.
    /// </summary>
    public interface IEncryptionDecryption
    {
        /// <summary>
        /// Decrypts a text.
        /// </summary>
        /// <param name="text">Encrypted text</param>
        /// <param name="key">Key</param>
        /// <returns>Decrypted text</returns>
        string DecryptString(string text, string key);
    }
}
