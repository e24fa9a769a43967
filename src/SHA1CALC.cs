/*
 * Hashes a string with SHA-1 and returns the 20-byte digest as 40 uppercase hex characters with no
 * separators.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System;

/// <summary>
/// SHA1 计算器
/// </summary>
public class SHA1CALC
{
	/// <summary>  
	/// 计算字符串的sha值，和sha.hash(str) 返回结果相同  
	/// </summary>  
	public static string GetSha1(string content)
	{
		SHA1 sha1 = new SHA1CryptoServiceProvider();
		// ASCII encoding turns characters outside ASCII into '?' before hashing, so the hash
		// covers that replaced text.
		ASCIIEncoding enc = new ASCIIEncoding();
		byte[] dataToHash = enc.GetBytes(content);
		byte[] dataHashed = sha1.ComputeHash(dataToHash);
		string hash = BitConverter.ToString(dataHashed).Replace("-", "");
		return hash;
	}
}
