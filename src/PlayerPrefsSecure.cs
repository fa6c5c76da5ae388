using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System;
using System.IO;

public class PlayerPrefsSecure
{
	/// <summary>
	/// Any of your key, but not null or empty
	/// </summary>
	private static string key = "PLACEHOLDER_KEY_0123456789ABCDEF";
	/// <summary>
	/// using for encrypt and decrypt texts
	/// </summary>
	public static string Key
	{
		get{return key;}
		set{key = value;}
	}

	/// <summary>
	/// Save the string.
	/// </summary>
	public static void SetString(string name, string value)
	{
		//It is encrypted string
		PlayerPrefs.SetString(Encrypt(name), Encrypt(value));
	}

	/// <summary>
	/// Save the int.
	/// </summary>
	public static void SetInt(string name, int value)
	{
		//It is encrypted value
		PlayerPrefs.SetString(Encrypt(name), Encrypt(value.ToString()));
	}
	
	/// <summary>
	/// Save the float
	/// </summary>
	public static void SetFloat(string name, float value)
	{
		//It is encrypted value
		PlayerPrefs.SetString(Encrypt(name), Encrypt(value.ToString()));
	}
	
	/// <summary>
	/// Save the massive int
	/// </summary>
	public static void SetMassiveInt(string name, int[] value)
	{
		string encrypt = string.Empty;
		
		for(int i = 0; i < value.Length; i++)
		{
			encrypt = encrypt + value[i].ToString() + ":";
		}
		
		PlayerPrefs.SetString(name, Encrypt(encrypt));
	}
	/// <summary>
	/// Save the massive string
	/// </summary>
	public static void SetMassiveString(string name, string[] value)
	{
		string encrypt = string.Empty;
		
		for(int i = 0; i < value.Length; i++)
		{
			encrypt = encrypt + value[i] + ":";
		}
		
		PlayerPrefs.SetString(name, Encrypt(encrypt));
	}
	
	/// <summary>
	/// Save the massive float
	/// </summary>
	public static void SetMassiveFloat(string name, float[] value)
	{
		string encrypt = string.Empty;
		
		for(int i = 0; i < value.Length; i++)
		{
			encrypt = encrypt + value[i].ToString() + ":";
		}
		
		PlayerPrefs.SetString(name, Encrypt(encrypt));
	}
	
	/// <summary>
	/// Get the string
	/// Return string.Empty if the value is not exist
	/// </summary>
	public static string GetString(string name)
	{ 
		//It is encrypted name
		string key = Encrypt(name);
		if(PlayerPrefs.HasKey(key))
		{
			//It is decrypt value
			return Decrypt(PlayerPrefs.GetString(key));
		}else
		{
			return string.Empty;
		}
	} 
	
	/// <summary>
	/// Get the int
	/// Return 0 if the value is not exist
	/// </summary>
	public static int GetInt(string name)
	{
		//It is encrypted name
		string key = Encrypt(name); 
		if(PlayerPrefs.HasKey(key))
		{
			//It is decrypt value
			return Convert.ToInt32(Decrypt(PlayerPrefs.GetString(key)));
		}else
		{
			return 0;
		}
	}
	
	/// <summary>
	/// Get the float
	/// Return 0 if the value is not exist
	/// </summary>
	public static float GetFloat(string name)
	{
		//It is encrypted name
		string key = Encrypt(name);
		if(PlayerPrefs.HasKey(key))
		{
			//It is decrypt value
			return Convert.ToSingle(Decrypt(PlayerPrefs.GetString(key)));
		}else
		{
			return 0;
		}
	}
	
	/// <summary>
	/// Get the massive int
	/// Return null if the array is not exist
	/// </summary>
	public static int[] GetMassiveInt(string name)
	{
		if(PlayerPrefs.HasKey(name))
		{
			//It is decrypt value
			string decrypt = Decrypt(PlayerPrefs.GetString(name));
			
			char[] delimiterChars = {':'};
			
			string[] words = decrypt.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);
			
			int[] intvalue = new int[words.Length];
			
			for(int i = 0; i < words.Length; i++)
			{
				intvalue[i] = Convert.ToInt32(words[i]);
			}
			
			return intvalue;
		}else
		{
			return null;
		}
	}
	
	/// <summary>
	/// Get the massive string
	/// Return null if the array is not exist
	/// </summary>
	public static string[] GetMassiveString(string name)
	{
		if(PlayerPrefs.HasKey(name))
		{
			string decrypt = Decrypt(PlayerPrefs.GetString(name));
			
			char[] delimiterChars = {':'};
			
			// Every element, empty ones too, ends with the separator, so the last split entry is not an
			// element.
			string[] words = decrypt.Split(delimiterChars);
			
			string[] str = new string[words.Length - 1];
			
			for(int i = 0; i < str.Length; i++)
			{
				str[i] = words[i];
			}
			
			return str;
		}else
		{
			return null;
		}
	}

	/// <summary>
	/// Get the massive float
	/// Return null if the array is not exist
	/// </summary>
	public static float[] GetMassiveFloat(string name)
	{
		if(PlayerPrefs.HasKey(name))
		{
			string decrypt = Decrypt(PlayerPrefs.GetString(name));
			
			char[] delimiterChars = {':'};
			
			string[] words = decrypt.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);
			
			float[] floatvalue = new float[words.Length];
			
			for(int i = 0; i < words.Length; i++)
			{
				floatvalue[i] = Convert.ToSingle(words[i]);
			}
			
			return floatvalue;
		}else
		{
			return null;
		}
	}
	
	/// <summary>
	/// Encrypt text
	/// Only encryption
	/// </summary>
	public static string Encrypt(string ClearText)
	{ 
		byte[] clearTextBytes = Encoding.UTF8.GetBytes(ClearText);
		SymmetricAlgorithm rijn = Aes.Create(); 
		MemoryStream ms = new MemoryStream();
		byte[] vectbyte = Encoding.ASCII.GetBytes("d642d1f9d642d1f9");
		byte[] bytesincr = Encoding.ASCII.GetBytes(Key);
		// set the private key
		CryptoStream cs = new CryptoStream(ms, rijn.CreateEncryptor(bytesincr, vectbyte), CryptoStreamMode.Write);
		cs.Write(clearTextBytes, 0, clearTextBytes.Length);
		cs.Close();
		return Convert.ToBase64String(ms.ToArray()); 
	}
	
	/// <summary>
	/// Decrypt text
	/// Only decryption
	/// </summary>
	public static string Decrypt(string EncryptedText)
	{
			byte[] encryptedTextBytes = Convert.FromBase64String(EncryptedText);
			MemoryStream ms = new MemoryStream();
			SymmetricAlgorithm rijn = Aes.Create();
			byte[] vectbyte = Encoding.ASCII.GetBytes("d642d1f9d642d1f9");
			byte[] bytesincr = Encoding.ASCII.GetBytes(Key);
			// set the private key
			CryptoStream cs = new CryptoStream(ms, rijn.CreateDecryptor(bytesincr, vectbyte), CryptoStreamMode.Write);
			cs.Write(encryptedTextBytes, 0, encryptedTextBytes.Length);
			cs.Close();
			return Encoding.UTF8.GetString(ms.ToArray());
	} 
}
