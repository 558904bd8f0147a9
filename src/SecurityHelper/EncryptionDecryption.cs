using System;
using System.Security.Cryptography;
using System.Text;

namespace Torritix.SupportAssist.Client.SecurityHelper
{
    /// <summary>
    /// Implements <see cref="IEncryptionDecryption"/> for text that
    /// <c>openssl enc -aes-256-cbc -pbkdf2 -base64 -A -pass pass:KEY</c> writes.
    /// </summary>
    public class EncryptionDecryption : IEncryptionDecryption
    {
        private const int SaltOffset = 8; // after the "Salted__" header
        private const int DataOffset = 16;
        private const int Iterations = 10000;

        /// <inheritdoc/>
        public string DecryptString(string text, string key)
        {
            byte[] data = Convert.FromBase64String(text);
            byte[] keyAndIv = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(key), data.AsSpan(SaltOffset, DataOffset - SaltOffset), Iterations, HashAlgorithmName.SHA256, 48);
            using Aes aes = Aes.Create();
            aes.Key = keyAndIv[..32];
            return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(DataOffset), keyAndIv.AsSpan(32)));
        }
    }
}
