using System;
using System.Security.Cryptography;
using System.Text;

class CryptoHelper
{
    /// <summary>
    /// Decodes a server-list file: Base64 of DES (CBC, PKCS7) ciphertext whose key and IV are the
    /// first 8 ASCII bytes of key. Text that does not decode gives an empty string.
    /// </summary>
    public static string DecryptDes(string text, string key)
    {
        byte[] keyBytes = Encoding.ASCII.GetBytes(key.Substring(0, 8));
        try
        {
            byte[] input = Convert.FromBase64String((text ?? string.Empty).Trim());
            using (DES des = DES.Create())
            {
                des.Key = keyBytes;
                des.IV = keyBytes;
                byte[] output = des.CreateDecryptor().TransformFinalBlock(input, 0, input.Length);
                return Encoding.UTF8.GetString(output);
            }
        }
        catch (Exception e) when (e is FormatException || e is CryptographicException)
        {
            return string.Empty;
        }
    }
}
