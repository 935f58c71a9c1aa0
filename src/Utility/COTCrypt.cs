/*
 * Encrypts and decrypts strings with Rijndael, returning and accepting Base64 text. Both the key
 * and the IV are derived from the password alone, using PBKDF2 with a fixed salt string and 1000
 * iterations. The same password and plaintext therefore always give the same output, and
 * DecryptString reverses EncryptString only when given the same password.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace DRScannerAdministrationTool.Utility
{
    internal class COTCrypt
    {
        // Encrypt
        public static string EncryptString(string sourceString, string password)
        {
            try
            {
                RijndaelManaged crypt = new RijndaelManaged();
                byte[] key, iv;
                // With the RijndaelManaged defaults of a 256-bit key and a 128-bit block, this
                // asks for 32 key bytes and 16 IV bytes.
                GenerateKeyFromPassword(password, crypt.KeySize, out key, crypt.BlockSize, out iv);
                crypt.Key = key;
                crypt.IV = iv;

                byte[] converted_srcByte = Encoding.UTF8.GetBytes(sourceString);
                ICryptoTransform transform = crypt.CreateEncryptor();
                // TransformFinalBlock handles the whole input at once, and the default PKCS7
                // padding rounds the output up to a multiple of 16 bytes: 5 bytes become 16, and
                // 16 bytes become 32.
                byte[] encryptedByte = transform.TransformFinalBlock(converted_srcByte, 0, converted_srcByte.Length);
                transform.Dispose();
                return Convert.ToBase64String(encryptedByte);
            }
            catch (Exception)
            {
                throw;
            }
        }

        // Decrypt
        public static string DecryptString(string sourceString, string password)
        {
            try
            {
                RijndaelManaged crypt = new RijndaelManaged();
                byte[] key, iv;
                GenerateKeyFromPassword(password, crypt.KeySize, out key, crypt.BlockSize, out iv);
                crypt.Key = key;
                crypt.IV = iv;

                // Input that is not valid Base64 throws FormatException here, before any
                // decryption is attempted.
                byte[] converted_srcByte = Convert.FromBase64String(sourceString);
                ICryptoTransform transform = crypt.CreateDecryptor();
                // The padding check on the final block can throw CryptographicException and end
                // decryption.
                byte[] decryptedByte = transform.TransformFinalBlock(converted_srcByte, 0, converted_srcByte.Length);
                transform.Dispose();
                return Encoding.UTF8.GetString(decryptedByte);
            }
            catch (Exception)
            {
                throw;
            }
        }

        // Generate Key From Password
        private static void GenerateKeyFromPassword(string password, int keySize, out byte[] key, int blockSize, out byte[] iv)
        {
            byte[] salt = Encoding.UTF8.GetBytes("SALT_PLACEHOLDER");
            Rfc2898DeriveBytes rfc2898 = new Rfc2898DeriveBytes(password, salt);
            rfc2898.IterationCount = 1000;
            // The key and the IV come in turn from the same derived stream, so the IV is simply
            // the bytes that follow the key.
            key = rfc2898.GetBytes(keySize / 8);
            iv = rfc2898.GetBytes(blockSize / 8);
        }
    }
}
