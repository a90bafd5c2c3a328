/*
 * Encrypts and decrypts short strings so they can travel inside URLs. Text becomes UTF-16 bytes,
 * which are AES-encrypted and written as base64url. The key and IV both come from PBKDF2
 * (Rfc2898DeriveBytes) over EncryptionKey and the UTF-8 bytes of Salt. Decrypt repeats the same
 * derivation, so both properties must hold the same values before either method is called. Any
 * exception is logged and returned as null instead of being thrown.
 */
using Microsoft.AspNetCore.WebUtilities;
using Serilog;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ServerHub.Assistance
{
    public static class EncriptDecriptUrlData
    {
        // The key and salt of the URL data; the start sets them from the settings UrlData:EncryptionKey
        // and UrlData:Salt of appsettings.json.
        public static string EncryptionKey { get; set; }
        public static string Salt { get; set; }

        public static string Encrypt(string clearText)
        {
            try
            {
                // Encoding.Unicode is UTF-16LE, and Decrypt must decode with the same encoding or
                // the text comes back garbled.
                byte[] clearBytes = Encoding.Unicode.GetBytes(clearText);
                using Aes encryptor = Aes.Create();
                byte[] keyBytes = Encoding.UTF8.GetBytes(Salt);

                Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(EncryptionKey, keyBytes);
                // Key and IV are read in turn from one derivation stream: the first 32 bytes are
                // the key (AES-256) and the next 16 are the IV. Decrypt must read them in this
                // same order.
                encryptor.Key = pdb.GetBytes(32);
                encryptor.IV = pdb.GetBytes(16);
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, encryptor.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(clearBytes, 0, clearBytes.Length);
                        // Closing the CryptoStream writes the final padded block into ms; reading
                        // ms before this would lose that block.
                        cs.Close();
                    }
                    clearText = WebEncoders.Base64UrlEncode(ms.ToArray());
                }
                return clearText;
            }
            catch (Exception ex)
            {

                // Only the input length is logged, never the text itself.
                Log.Error(ex, $"data len:{clearText?.Length??0}");
                return null;
            }
        }

        public static string Decrypt(string cipherText)
        {
            try
            {
                // Restores '+' characters that URL query decoding may have turned into spaces.
                cipherText = cipherText.Replace(" ", "+");
                byte[] cipherBytes = WebEncoders.Base64UrlDecode(cipherText);
                using (Aes encryptor = Aes.Create())
                {
                    byte[] keyBytes = Encoding.UTF8.GetBytes(Salt);
                    Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(EncryptionKey, keyBytes);
                    encryptor.Key = pdb.GetBytes(32);
                    encryptor.IV = pdb.GetBytes(16);
                    using (MemoryStream ms = new MemoryStream())
                    {
                        using (CryptoStream cs = new CryptoStream(ms, encryptor.CreateDecryptor(), CryptoStreamMode.Write))
                        {
                            cs.Write(cipherBytes, 0, cipherBytes.Length);
                            cs.Close();
                        }
                        // Decoded as UTF-16 to match the encoding used in Encrypt.
                        cipherText = Encoding.Unicode.GetString(ms.ToArray());
                    }
                }
                return cipherText;
            }
            catch (Exception ex)
            {
                // A wrong key or salt, or altered input, usually fails at padding or decoding and
                // ends here with null.
                Log.Error(ex, "could not decrypt string");
                return null;
            }
        }
    
    
    }
}
