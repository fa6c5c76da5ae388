using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

public static class EDCrypt
{
	// 인코딩 및 디코딩에 사용될 키. AES256 구성을 위해 32 byte 이어야 한다
	private static readonly byte[] cryptKey = Encoding.ASCII.GetBytes("YOUR_32_BYTE_AES_KEY_PLACEHOLDER");
	/// <summary>
	/// One fixed IV for every call; encrypt and decrypt must share it and the key, or decryption
	/// fails or returns garbled text.
	/// </summary>
	private static readonly byte[] cryptIV = new byte[16];

	/// <summary>
	/// byte[] to Base64 encoding string
	/// </summary>
	/// <param name="src">원본</param>
	public static string EncodeBase64(byte[] src)
	{
		return Convert.ToBase64String(src);
	}

	/// <summary>
	/// AES256 인코딩 (source->base64)
	/// </summary>
	/// <param name="plainText"> 원본 </param>
	public static string EncryptedAES(string plainText)
	{

		// AES with a 256-bit key, 128-bit blocks, CBC and PKCS7; these settings must match
		// DecryptedAES exactly. Output is Base64.
		RijndaelManaged alg = new RijndaelManaged();
		alg.KeySize = 256;
		alg.BlockSize = 128;
		alg.Mode = CipherMode.CBC;
		alg.Padding = PaddingMode.PKCS7;

		alg.Key = cryptKey;
		alg.IV = cryptIV;
		
		ICryptoTransform encryptor = alg.CreateEncryptor(alg.Key, alg.IV);
		byte[] cipherTextBytes = null;
		
		using (MemoryStream msEncrypt = new MemoryStream())
		{
			// The CryptoStream must be disposed before ToArray so the final padded block is
			// written to the stream.
			using (CryptoStream encrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
			{
				// A null plainText throws here; an empty string still yields one 16-byte padding
				// block, 24 Base64 characters.
				byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
				encrypt.Write(plainTextBytes, 0, plainTextBytes.Length);
			}

			cipherTextBytes = msEncrypt.ToArray();
		}

		return EncodeBase64(cipherTextBytes);
	}

	/// <summary>
	/// base64 to byte[]
	/// </summary>
	/// <param name="target"> 원본 </param>
	public static byte[] DecodeBase64(string target)
	{
		return Convert.FromBase64String(target);
	}

	/// <summary>
	/// base64 to string
	/// </summary>
	/// <param name="target"> 원본 </param>
	/// <returns> string.</returns>
	public static string DecodeBase64Str(string target)
	{
		return Encoding.UTF8.GetString(Convert.FromBase64String(target));
	}

	/// <summary>
	/// AES256 디코딩 (base64->source)
	/// </summary>
	/// <param name="encryptedData"> 원본 (base64 string) </param>
	public static string DecryptedAES(string encryptedData)
	{
		RijndaelManaged alg = new RijndaelManaged();
		alg.KeySize = 256;
		alg.BlockSize = 128;
		alg.Mode = CipherMode.CBC;
		alg.Padding = PaddingMode.PKCS7;

		alg.Key = cryptKey;
		alg.IV = cryptIV;

		ICryptoTransform decryptor = alg.CreateDecryptor();
		byte[] plainTextBytes = null;

		using (MemoryStream msDecrypt = new MemoryStream())
		{
			using (CryptoStream decrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Write))
			{
				// Invalid Base64 throws FormatException; a wrong key or corrupt data fails the
				// padding check when the stream is disposed.
				byte[] encryptedDataBytes = DecodeBase64(encryptedData);
				decrypt.Write(encryptedDataBytes, 0, encryptedDataBytes.Length);
			}

			plainTextBytes = msDecrypt.ToArray();
		}

		return Encoding.UTF8.GetString(plainTextBytes);
	}

	/// <summary>
	/// MD5 encoding
	/// </summary>
	/// <param name="str">source</param>
	/// <returns>result char[32]</returns>
	public static string EncodeMd5(string str)
	{
		StringBuilder sb = new StringBuilder();
		// ASCII turns non-ASCII characters into '?', so different Unicode inputs can hash alike.
		// Output is 32 uppercase hex characters.
		byte[] bufStr = Encoding.ASCII.GetBytes(str);
		byte[] hash = new MD5CryptoServiceProvider().ComputeHash(bufStr);
	
		for (int i = 0; i < hash.Length; i++)
		{
			sb.Append(hash[i].ToString("X2"));
		}

		return sb.ToString();
	}

	/// <summary>
	/// SHA1 encoding
	/// </summary>
	/// <param name="encryptStr">source</param>
	/// <returns>result char[40]</returns>
	public static string EncryptedSha1(string encryptStr)
	{
		SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
		
		// Hash holds the same bytes ComputeHash returns. Output is 40 lowercase hex characters,
		// unlike EncodeMd5's uppercase.
		sha1.ComputeHash(Encoding.ASCII.GetBytes(encryptStr));
		
		byte[] hash = sha1.Hash;
		
		StringBuilder strEncrypt = new StringBuilder();
		
		foreach (byte hashChar in hash)
		{
			strEncrypt.Append(hashChar.ToString("x2"));
		}
		
		return strEncrypt.ToString();
	}
}
