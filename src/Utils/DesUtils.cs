/*
 * Performs the same DES-to-Base64 round trip as Des2Utils but with its own key and IV strings, so
 * text encrypted by one class does not round-trip through the other. Encrypt lets failures
 * propagate, while Decrypt turns any failure into null after logging the input and the message, so
 * callers must check for null.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using NLog;
using NLog.LayoutRenderers;

namespace ElraRex.Utils
{
    public class DesUtils
    {
        /// <summary>
        /// Public, static and writable: assigning either string changes the key or IV for every
        /// later call in both directions.
        /// </summary>
        public static string strIV = "IV_PLACE";

        public static string strKey = "KEYPLACE";

        public static string Encrypt(string _strQ)
        {
            var bytes = Encoding.UTF8.GetBytes(_strQ);
            var memoryStream = new MemoryStream();
            var dESCryptoServiceProvider = new DESCryptoServiceProvider();
            var cryptoStream = new CryptoStream(memoryStream,
                dESCryptoServiceProvider.CreateEncryptor(Encoding.UTF8.GetBytes(strKey), Encoding.UTF8.GetBytes(strIV)),
                CryptoStreamMode.Write);
            cryptoStream.Write(bytes, 0, bytes.Length);
            cryptoStream.FlushFinalBlock();
            return Convert.ToBase64String(memoryStream.ToArray());
        }

        public static string Decrypt(string _strQ)
        {
            try
            {
                var bytes = Convert.FromBase64String(_strQ);
                var memoryStream = new MemoryStream();
                var dESCryptoServiceProvider = new DESCryptoServiceProvider();
                var cryptoStream = new CryptoStream(memoryStream,
                    dESCryptoServiceProvider.CreateDecryptor(Encoding.UTF8.GetBytes(strKey),
                        Encoding.UTF8.GetBytes(strIV)),
                    CryptoStreamMode.Write);

                cryptoStream.Write(bytes, 0, bytes.Length);

                cryptoStream.FlushFinalBlock();

                return Encoding.UTF8.GetString(memoryStream.ToArray());
            }
            catch (Exception ex)
            {
                // Any exception, such as bad Base64 or a final block that does not match the key,
                // lands here, and the method then falls through to return null.
                log.Info("解码(" + _strQ + ")异常：" + ex.Message);
                log.Error("解码(" + _strQ + ")异常：" + ex.Message);
            }

            return null;
        }
    }
}
