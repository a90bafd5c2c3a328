/*
 * Stores string settings under two HKEY_CURRENT_USER subkeys and converts strings to and from
 * Base64 ciphertext. The cipher key for both directions comes from the MD5 hash of a fixed
 * passphrase field. Encryption uses TripleDES with ECB and PKCS7, so EncryptData and DecryptString
 * must keep identical settings to round-trip. On failure EncryptData returns "", while
 * DecryptString returns null, or "" for empty input.
 */
using Microsoft.Win32;
using Serilog;
using System;
using System.Security.Cryptography;
using System.Text;

namespace ScaleUi_CSharp.Services
{
    public class RegistryService
    {
        private readonly ILogger logger ;
        /// <summary>
        /// Both cipher methods hash this into the key. Changing it means text stored earlier no
        /// longer decrypts to its original value.
        /// </summary>
        private string pass = "<encryption-passphrase>";
        public RegistryService()
        {
            logger = Serilog.Log.Logger;
        }

        public string Read(string key)
        {
            // GetValue gives null when the subkey is missing and the "" default when the value
            // name is missing. The ?? "" means callers never receive null.
            return Registry.GetValue(@"HKEY_CURRENT_USER\Software\Telvebex_Scale", key, "")?.ToString() ?? "";

        }

        public void Write(string key, string value)
        {
            // SetValue creates the subkey if it is absent and stores the value as a string.
            Registry.SetValue(@"HKEY_CURRENT_USER\Software\Telvebex_Scale", key, value);

        }

        /// <summary>
        /// Same as Write but under a different subkey, so keys written here are read back only by
        /// Read_Telvebex.
        /// </summary>
        public void Write_Telvebex(string key, string value)
        {
            Registry.SetValue(@"HKEY_CURRENT_USER\Software\Telvebex", key, value);

        }

        public string Read_Telvebex(string key)
        {
            return Registry.GetValue(@"HKEY_CURRENT_USER\Software\Telvebex", key, "")?.ToString() ?? "";

        }
        #region Enc Dec

        public string EncryptData(string message)

        {

            try
            {

            
                UTF8Encoding utf8Encoding = new UTF8Encoding();

                MD5CryptoServiceProvider hashProvider = new MD5CryptoServiceProvider();

                // MD5 yields 16 bytes, which TripleDES accepts as a two-part key.
                byte[] tdesKey = hashProvider.ComputeHash(utf8Encoding.GetBytes(pass));

                // ECB uses no IV, so nothing besides the ciphertext needs storing. Equal inputs
                // always give equal output.
                TripleDESCryptoServiceProvider tdesProvider = new TripleDESCryptoServiceProvider

                {

                    Key = tdesKey,

                    Mode = CipherMode.ECB,

                    Padding = PaddingMode.PKCS7

                };

                byte[] dataToEncrypt = utf8Encoding.GetBytes(message);

                byte[] results;

                try

                {

                    // PKCS7 pads to 8-byte blocks. A 5-byte message becomes 8 bytes, which is 12
                    // Base64 characters, and a 13-byte message becomes 16 bytes, which is 24
                    // characters.
                    results = tdesProvider.CreateEncryptor().TransformFinalBlock(dataToEncrypt, 0, dataToEncrypt.Length);

                }

                finally

                {

                    // Runs even when the transform throws, so the key material is cleared on both
                    // paths.
                    tdesProvider.Clear();

                    hashProvider.Clear();

                }

                return Convert.ToBase64String(results);
            }
            catch (Exception ex)
            
            {
                logger?.Error(ex, "");
                // The failure is logged and an empty string returned.
                return "";

            }

        }

        public string DecryptString(string message)
        {

            try

            {
                // Null or empty input returns "" before any cipher work.
                if (string.IsNullOrEmpty(message)) return "";
                UTF8Encoding utf8Encoding = new UTF8Encoding();

                MD5CryptoServiceProvider hashProvider = new MD5CryptoServiceProvider();

                byte[] tdesKey = hashProvider.ComputeHash(utf8Encoding.GetBytes(pass));

                TripleDESCryptoServiceProvider tdesProvider = new TripleDESCryptoServiceProvider

                {

                    Key = tdesKey,

                    Mode = CipherMode.ECB,

                    Padding = PaddingMode.PKCS7

                };

                // Text that is not valid Base64 throws FormatException here, which the catch turns
                // into a null return.
                byte[] dataToDecrypt = Convert.FromBase64String(message);

                byte[] results;

                try

                {

                    // A wrong key or corrupted data usually fails the padding check and ends in
                    // the catch.
                    results = tdesProvider.CreateDecryptor().TransformFinalBlock(dataToDecrypt, 0, dataToDecrypt.Length);

                }

                finally

                {

                    tdesProvider.Clear();

                    hashProvider.Clear();

                }

                return utf8Encoding.GetString(results);

            }

            catch (Exception ex)

            {
                logger?.Error(ex, "");
            }

            // Reached only after an exception, so callers must handle null separately from "".
            return null;

        }

        #endregion
    }
}
