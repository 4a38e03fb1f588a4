/*
 * Trims a string, hashes its ASCII bytes with MD5, and returns the 32-character lowercase hex
 * digest.
 */
using System;
using System.Text;
using System.Security.Cryptography;
class MD5Tool
{
	public static string Encrypt(string str)
	{
		str = str.Trim();

		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] data = md5.ComputeHash(Encoding.ASCII.GetBytes(str));

		return BitConverter.ToString(data).Replace("-", string.Empty).ToLower();
	}
}
