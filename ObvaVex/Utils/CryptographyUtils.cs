/*
 * Symmetric encryption of texts with a password (AES-256 in CBC mode; key and IV are derived from
 * the password with PBKDF2, so the same text and password always give the same base64 cipher).
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ObvaVex.Utils
{
    public static class CryptographyUtils
    {
        private const string Characters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        private static readonly byte[] Salt = Encoding.UTF8.GetBytes("ObvaVex.Utils.CryptographyUtils");

        /// <summary>
        /// Generates a random password of letters and digits
        /// </summary>
        public static string GenerateRandomPassword(int length)
        {
            byte[] bytes = new byte[length];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(bytes);
            var password = new StringBuilder(length);
            foreach (byte value in bytes)
                password.Append(Characters[value % Characters.Length]);
            return password.ToString();
        }
        /// <summary>
        /// Encrypts a text
        /// </summary>
        /// <returns>The base64 cipher; null on failure</returns>
        public static string AesEncrypt(string text, string password)
        {
            try
            {
                using (Aes aes = Create(password))
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    byte[] plain = Encoding.UTF8.GetBytes(text);
                    return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
                }
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Decrypts a text encrypted by <see cref="AesEncrypt"/>; throws with a wrong password
        /// </summary>
        public static string AesDecrypt(string cipher, string password)
        {
            using (Aes aes = Create(password))
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                byte[] data = Convert.FromBase64String(cipher);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        private static Aes Create(string password)
        {
            Aes aes = Aes.Create();
            using (var derive = new Rfc2898DeriveBytes(password, Salt, 1000))
            {
                aes.Key = derive.GetBytes(32);
                aes.IV = derive.GetBytes(16);
            }
            return aes;
        }
    }
}
