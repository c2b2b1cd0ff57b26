using System;
using System.Security.Cryptography;
using System.Text;

public class Md5
{
	// Lowercase hex MD5 of the text's UTF-8 bytes, as the scores server checks it.
	public static string Md5Sum(string strToEncrypt)
	{
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt));
		return Convert.ToHexString(hash).ToLowerInvariant();
	}
}
