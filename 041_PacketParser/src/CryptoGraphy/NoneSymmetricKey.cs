using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

namespace PacketParser.CryptoGraphy
{
    /// <summary>
    /// RSA helpers that use XML-format keys.
    /// </summary>
    public static class NoneSymmetricKey
    {
        /// <summary>
        /// رمز نگاری یک رشته و تبدیل کردن به بیس 64
        /// </summary>
        public static string EncryptDataToBase64(string data, string publicKey)
        {
            var dataBytes = Encoding.UTF8.GetBytes(data);
            // Encryption uses OAEP padding (true), matching the decryption below.
            using (var p = new RSACryptoServiceProvider(2048))
            {
                try
                {
                    p.FromXmlString(publicKey);
                    return Convert.ToBase64String(p.Encrypt(dataBytes, true));
                }
                finally
                {
                    // Keeps the imported key out of the machine key container.
                    p.PersistKeyInCsp = false;
                }
            }
        }

        /// <summary>
        /// رمزگشایی اب بیس64
        /// </summary>
        public static string DecriptData(string base64data, string privateKey)
        {
            // Invalid base64 throws FormatException here; nothing is caught in this method.
            var data = Convert.FromBase64String(base64data);
            RSACryptoServiceProvider reader = new RSACryptoServiceProvider();
            var pr = new StringReader(privateKey);
            var xs = new XmlSerializer(typeof(RSAParameters));
            RSAParameters a = (RSAParameters)xs.Deserialize(pr);

            reader.ImportParameters(a);
            var resultBytes = reader.Decrypt(data, true);
            // The result is decoded as UTF-8, matching the encoding used for encryption.
            var result = Encoding.UTF8.GetString(resultBytes);
            return result;
        }
    }
}
