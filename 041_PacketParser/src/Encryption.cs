using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PacketParser
{
    /// <summary>
    /// Symmetric encryption of text with a pass phrase, for values kept in files, environment
    /// variables or sent between client and server. The output is Base64 of a random salt, a
    /// random IV and the AES cipher text; the AES key is derived from the pass phrase and the
    /// salt. A null or empty pass phrase means the default one.
    /// </summary>
    public static class Encryption
    {
        private const string DefaultKey = "ENCRYPTION_KEY_PLACEHOLDER";
        private const int SaltSize = 16;
        private const int IvSize = 16;
        private const int KeySize = 32;
        private const int Iterations = 10000;

        public static string EncryptData(this string data, string key = DefaultKey)
        {
            if (data == null)
                return null;
            var salt = RandomBytes(SaltSize);
            using (var aes = Aes.Create())
            {
                aes.Key = DeriveKey(key, salt);
                aes.GenerateIV();
                using (var ms = new MemoryStream())
                {
                    ms.Write(salt, 0, salt.Length);
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (var cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        var bytes = Encoding.UTF8.GetBytes(data);
                        cs.Write(bytes, 0, bytes.Length);
                    }
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        /// <summary>Reverses EncryptData; a wrong pass phrase or damaged text throws CryptographicException.</summary>
        public static string DecryptString(this string data, string key = DefaultKey)
        {
            if (data == null)
                return null;
            var all = Convert.FromBase64String(data);
            if (all.Length < SaltSize + IvSize)
                throw new CryptographicException("The encrypted text is too short.");
            var salt = new byte[SaltSize];
            var iv = new byte[IvSize];
            Buffer.BlockCopy(all, 0, salt, 0, SaltSize);
            Buffer.BlockCopy(all, SaltSize, iv, 0, IvSize);
            using (var aes = Aes.Create())
            {
                aes.Key = DeriveKey(key, salt);
                aes.IV = iv;
                using (var ms = new MemoryStream())
                {
                    using (var cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write))
                        cs.Write(all, SaltSize + IvSize, all.Length - SaltSize - IvSize);
                    return Encoding.UTF8.GetString(ms.ToArray());
                }
            }
        }

        private static byte[] DeriveKey(string key, byte[] salt)
        {
            using (var kdf = new Rfc2898DeriveBytes(string.IsNullOrEmpty(key) ? DefaultKey : key, salt, Iterations, HashAlgorithmName.SHA256))
                return kdf.GetBytes(KeySize);
        }

        private static byte[] RandomBytes(int count)
        {
            var bytes = new byte[count];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(bytes);
            return bytes;
        }
    }
}
