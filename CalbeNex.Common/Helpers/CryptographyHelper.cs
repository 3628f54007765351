using System;
using System.Security.Cryptography;
using System.Text;
using CalbeNex.Common;

// In the namespace its callers name; it stands in this part because its key is a setting.
namespace CalbeNex.Utilities
{
    /// <summary>
    /// AES (CBC, PKCS7) for customised field values that travel to the server. The key is the
    /// CryptographyKey setting; each value gets a fresh IV, appended after the cipher text, and
    /// the whole is Base64.
    /// </summary>
    public static class CryptographyHelper
    {
        private const int IVLength = 16;

        public static string EncryptStringIncludeIV(string plainText)
        {
            // Callers pass fields the selected option leaves unset (null), e.g. the alien number of a citizen.
            if (plainText == null)
                return null;
            using (Aes aes = CreateAes())
            {
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(plainText);
                byte[] cipher;
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                }
                byte[] value = new byte[cipher.Length + IVLength];
                Buffer.BlockCopy(cipher, 0, value, 0, cipher.Length);
                Buffer.BlockCopy(aes.IV, 0, value, cipher.Length, IVLength);
                return Convert.ToBase64String(value);
            }
        }

        public static string DecryptStringIVAppended(string cipherText)
        {
            byte[] value = Convert.FromBase64String(cipherText);
            using (Aes aes = CreateAes())
            {
                byte[] iv = new byte[IVLength];
                Buffer.BlockCopy(value, value.Length - IVLength, iv, 0, IVLength);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(value, 0, value.Length - IVLength));
                }
            }
        }

        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = Convert.FromBase64String(TelnotraSettings.CryptographyKey);
            return aes;
        }
    }
}
