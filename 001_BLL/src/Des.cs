/*
 * Encrypts and decrypts strings with DES, using Base64 for the cipher text and UTF-8 for the plain
 * text. Both methods take the key and the IV from the ASCII bytes of the same key string, so
 * Encode's output can be read back by Decode with the same key. Decode lets errors escape to the
 * caller, while Encode turns any error into an empty string.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Security.Cryptography;
using System.IO;

namespace BLL
{
    public class Des
    {
        /// <summary>
        /// Des解密
        /// </summary>
        /// <param name="source">源字符串</param>
        /// <param name="sKey">密钥</param>
        /// <returns>解密后的字符串</returns>
        public static string Decode(string source, string sKey)
        {
            // Input that is not valid Base64 throws a FormatException here, before any key checks.
            byte[] inputByteArray = Convert.FromBase64String(source);
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            {
                // DES needs an 8-byte key and IV, so a key string of any other ASCII length makes
                // these setters throw. The mode and padding are left at the provider defaults,
                // which are CBC and PKCS7.
                des.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
                des.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(inputByteArray, 0, inputByteArray.Length);
                    // The final block must be flushed before reading ms, or the last padded block
                    // would be missing and decryption would fail or come back short.
                    cs.FlushFinalBlock();
                    cs.Close();
                }
                string decoded = Encoding.UTF8.GetString(ms.ToArray());
                ms.Close();
                return decoded;
            }
        }
        public static string Encode(string decryptString, string encryptKey)
        {
            using (var des = new DESCryptoServiceProvider())
            {
                try
                {
                    // Both key and IV come from encryptKey, matching Decode, so ciphertext made
                    // here decodes only with the same key string.
                    byte[] key = System.Text.Encoding.ASCII.GetBytes(encryptKey);
                    byte[] iv = System.Text.Encoding.ASCII.GetBytes(encryptKey);
                    byte[] source = System.Text.Encoding.UTF8.GetBytes(decryptString);
                    des.Mode = System.Security.Cryptography.CipherMode.CBC;
                    des.Key = key;
                    des.IV = iv;
                    string encryptString = "";
                    using (MemoryStream ms = new MemoryStream())
                    {
                        using (var cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write))
                        {
                            cs.Write(source, 0, source.Length);
                            cs.FlushFinalBlock();
                            // The cipher text is read after FlushFinalBlock so that it includes
                            // the padded last block. With PKCS7, a 5-byte input yields 8 bytes,
                            // which is 12 Base64 characters.
                            encryptString = Convert.ToBase64String(ms.ToArray());
                        }
                    }
                    return encryptString;
                }
                catch (Exception)
                {
                    // Any failure, such as a key that is not 8 bytes, returns an empty string
                    // rather than throwing, so callers cannot tell an error from empty output.
                    return "";
                }
            }
        }
        
    }
}
