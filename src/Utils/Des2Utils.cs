/*
 * Encrypts UTF-8 text with DES into Base64 and reverses it, using strKey and strIV as UTF-8 bytes
 * for the key and IV. Both methods must see the same two strings, so changing either one leaves
 * earlier ciphertext undecryptable, and DES needs each string to encode to 8 bytes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ElraRex.Utils
{
    public class Des2Utils
    {
        public static string strIV = "IV_PLHDR";
        public static string strKey = "KEYPLHDR";

        public static string Encrypt(string _strQ)
        {
            var bytes = Encoding.UTF8.GetBytes(_strQ);
            using var memoryStream = new MemoryStream();
            using var dESCryptoServiceProvider = new DESCryptoServiceProvider();
            using var transform = dESCryptoServiceProvider.CreateEncryptor(Encoding.UTF8.GetBytes(strKey), Encoding.UTF8.GetBytes(strIV));
            using var cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);
            cryptoStream.Write(bytes, 0, bytes.Length);
            // Writes the padded last block before the buffer is read; for example, 5 input bytes
            // give one 8-byte block (12 Base64 characters), and 8 bytes give 16 bytes (24
            // characters).
            cryptoStream.FlushFinalBlock();
            return Convert.ToBase64String(memoryStream.ToArray());
        }

        public static string Decrypt(string _strQ)
        {
            // Bad Base64 or a bad final block throws from this method; nothing is caught here,
            // unlike DesUtils.Decrypt.
            var bytes = Convert.FromBase64String(_strQ);
            using var memoryStream = new MemoryStream();
            using var dESCryptoServiceProvider = new DESCryptoServiceProvider();
            using var transform = dESCryptoServiceProvider.CreateDecryptor(Encoding.UTF8.GetBytes(strKey), Encoding.UTF8.GetBytes(strIV));
            using var cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);
            cryptoStream.Write(bytes, 0, bytes.Length);
            cryptoStream.FlushFinalBlock();
            return Encoding.UTF8.GetString(memoryStream.ToArray());
        }
    }
}
