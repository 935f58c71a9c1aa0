/*
 * Encrypts and decrypts whole files with AES-256 in CBC mode. An encrypted file starts with the 8
 * ASCII bytes "Salted__", then an 8-byte random salt, then the ciphertext. Forty-eight bytes
 * derived by PBKDF2-SHA256 with one iteration from the password and that salt are split into a
 * 32-byte key and a 16-byte IV. FileDecrypt reads the salt back from offset 8 and derives the same
 * key and IV, so both sides must agree on this header layout and on the derivation parameters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace DRScannerAdministrationTool.Utility
{
    internal class D19Crypto
    {
        /// <summary>
        /// Fills the buffer with cryptographically random bytes, so each encryption gets a new salt
        /// and so a new key and IV.
        /// </summary>
        private static byte[] GenerateSalt(int saltLength)
        {
            byte[] salt = new byte[saltLength];
            using (RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider())
            {
                provider.GetBytes(salt);
                return salt;
            }
        }

        private static byte[] GenerateKIV(byte[] salt, string password, HashAlgorithmName hashAlgorithm, int iterationCount, int size)
        {
            byte[] passwordBytes = Encoding.UTF8.GetBytes(password);
            // Returns exactly size bytes from PBKDF2 over the UTF-8 password, using the given hash
            // and iteration count.
            return new Rfc2898DeriveBytes(passwordBytes, salt, iterationCount, hashAlgorithm).GetBytes(size);
        }

        public static void FileEncrypt(string FilePath, string OutputFilePath, string Password)
        {
            try
            {
                using (FileStream outFileStream = new FileStream(OutputFilePath, FileMode.Create, FileAccess.Write))
                {
                    using (AesManaged aes = new AesManaged())
                    {
                        byte[] salt = GenerateSalt(8);
                        // 48 bytes = a 32-byte AES-256 key followed by a 16-byte CBC IV.
                        byte[] kiv = GenerateKIV(salt, Password, HashAlgorithmName.SHA256, 1, 48);
                        List<byte> finalKIV = kiv.ToList();

                        aes.BlockSize = 128;
                        aes.KeySize = 256;
                        aes.Mode = CipherMode.CBC;
                        aes.Padding = PaddingMode.PKCS7;
                        // Bytes 0–31 become the key and bytes 32–47 the IV; FileDecrypt must slice
                        // them the same way.
                        aes.Key = finalKIV.GetRange(0, 32).ToArray();
                        aes.IV = finalKIV.GetRange(32, 16).ToArray();
                        ICryptoTransform aesEncryptor = aes.CreateEncryptor(aes.Key, aes.IV);

                        int byteCount = 0;
                        byte[] file = new byte[4096];
                        using (CryptoStream cs = new CryptoStream(outFileStream, aesEncryptor, CryptoStreamMode.Write))
                        {
                            // The header goes straight to outFileStream, not through the
                            // CryptoStream, so it stays unencrypted at the front of the file ahead
                            // of all ciphertext.
                            outFileStream.Write(Encoding.UTF8.GetBytes("Salted__"), 0, 8);
                            outFileStream.Write(salt, 0, 8);

                            using (FileStream inFileStream = new FileStream(FilePath, FileMode.Open, FileAccess.Read))
                            {
                                // Reads in 4096-byte chunks; the final padded block is written
                                // when the CryptoStream is disposed at the end of its using block.
                                while ((byteCount = inFileStream.Read(file, 0, 4096)) > 0)
                                {
                                    cs.Write(file, 0, byteCount);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static void FileDecrypt(string FilePath, string OutputFilePath, string Password)
        {
            try
            {
                // The output file is created or truncated before the input is opened, so a failure
                // later on leaves an empty or partial output file.
                using (FileStream outFileStream = new FileStream(OutputFilePath, FileMode.Create, FileAccess.Write))
                {
                    using (FileStream inFileStream = new FileStream(FilePath, FileMode.Open, FileAccess.Read))
                    {
                        byte[] salt = new byte[8];
                        // Skips the 8-byte "Salted__" header without checking its contents.
                        inFileStream.Seek(8, SeekOrigin.Begin);
                        inFileStream.Read(salt, 0, 8);

                        // The derivation parameters here must match the ones FileEncrypt uses
                        // exactly, or the key and IV will differ.
                        byte[] kiv = GenerateKIV(salt, Password, HashAlgorithmName.SHA256, 1, 48);
                        List<byte> finalKIV = kiv.ToList();

                        using (AesManaged aes = new AesManaged())
                        {
                            aes.BlockSize = 128;
                            aes.KeySize = 256;
                            aes.Mode = CipherMode.CBC;
                            aes.Padding = PaddingMode.PKCS7;
                            aes.Key = finalKIV.GetRange(0, 32).ToArray();
                            aes.IV = finalKIV.GetRange(32, 16).ToArray();
                            ICryptoTransform aesDecryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                            int byteCount = 0;
                            byte[] file = new byte[4096];
                            // After reading the salt the stream sits at offset 16, so decryption
                            // starts at the first ciphertext byte.
                            using (CryptoStream cs = new CryptoStream(inFileStream, aesDecryptor, CryptoStreamMode.Read))
                            {
                                // The CryptoStream strips the PKCS7 padding from the last block,
                                // so the output has the length of the original plaintext.
                                while ((byteCount = cs.Read(file, 0, 4096)) > 0)
                                {
                                    outFileStream.Write(file, 0, byteCount);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
