/*
 * Computes SHA-256 digests, either as raw 32-byte arrays or as 64-character lowercase hex strings.
 * The string entry points encode their input as ASCII and delegate to the byte-range methods, and
 * the hex form is built from ToSHA256ByteArray, which creates and disposes a new provider on each
 * call.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace DRScannerAdministrationTool.ResNetworkClient
{
    class DRSHA256
    {
        /////////////////////////////////////////////////////////////////////////
        // String から SHA256 のハッシュ値を計算する
        public static string ToSHA256String(string strInput)
        {
            // ASCII encoding replaces each non-ASCII character with '?', so inputs that differ
            // only in such characters produce the same hash.
            byte[] buffer = Encoding.ASCII.GetBytes(strInput);

            //計算、文字列として16進数の出力
            return ByteArrayToSHA256String(buffer, 0, buffer.Length);
        }

        /////////////////////////////////////////////////////////////////////////
        // String から SHA256 のハッシュ値を計算する
        public static byte[] StringToSHA256ByteArray(string strInput)
        {
            byte[] buffer = Encoding.ASCII.GetBytes(strInput);

            //計算、バイト配列として出力
            return ToSHA256ByteArray(buffer, 0, buffer.Length);
        }

        /////////////////////////////////////////////////////////////////////////
        // Byte 配列データから SHA256 のハッシュ値を計算する
        public static string ByteArrayToSHA256String(byte[] buffer, int offset, int count)
        {
            byte[] result = ToSHA256ByteArray(buffer, offset, count);
            StringBuilder sb = new StringBuilder();

            //16進数の出力
            foreach (byte result_b in result)
            {
                // Each byte becomes two lowercase hex digits, e.g. 0x0A gives "0a", so the 32
                // digest bytes yield 64 characters.
                sb.Append(result_b.ToString("x2"));
            }

            return (sb.ToString());
        }

        public static byte[] ToSHA256ByteArray(byte[] buffer, int offset, int count)
        {
            //SHA256のハッシュ値の計算
            using (SHA256CryptoServiceProvider sha256 = new SHA256CryptoServiceProvider())
            {
                // Only the count bytes starting at offset are hashed; a range outside the buffer
                // makes ComputeHash throw.
                return sha256.ComputeHash(buffer, offset, count);
            }
        }
    }
}
