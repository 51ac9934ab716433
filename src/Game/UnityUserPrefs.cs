/*
 * Stores preferences in Unity PlayerPrefs with both the name and the value encrypted by one
 * Rijndael key and IV. The key and IV are created on first use and saved as Base64 under two fixed
 * plain names. The int and bool accessors go through the string pair by converting to and from
 * text. Once saved, the key and IV never change, so encrypting the same lowercased name always
 * gives the same stored name, and that is what lets a later lookup find the entry.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;
using System.IO;
using Game;
using Testable;

namespace Game
{
	class UnityUserPrefs: IUserPrefs
	{

		private static RijndaelManaged s_rijAlg;

		private static string keyKey = "com.fenmerexgames.util.playtime";
		private static string ivKey = "com.fenmerexgames.util.playRate";

		/// <summary>
		/// Lazily creates the shared cipher, which runs on the first encrypt or decrypt. If either
		/// saved part is missing, a fresh random key and IV overwrite both. Values written under
		/// the previous key then fail to decrypt and read back as their defaults.
		/// </summary>
		private static RijndaelManaged getRijndael()
		{
			if(s_rijAlg == null)
			{
				s_rijAlg = new RijndaelManaged();

				if(selectiveHasKey (keyKey) && selectiveHasKey (ivKey))
				{
					s_rijAlg.Key = Convert.FromBase64String(selectiveGetString(keyKey));
					s_rijAlg.IV = Convert.FromBase64String(selectiveGetString(ivKey));	
				}
				else
				{
					selectiveSetString(keyKey, Convert.ToBase64String(s_rijAlg.Key));
					selectiveSetString(ivKey, Convert.ToBase64String(s_rijAlg.IV));
				}
			}
			return s_rijAlg;
		}

		public int GetInt (string key, int defaultValue)
		{
			// Example: after SetInt("score", 7), GetInt("Score", 0) lowercases the name to the
			// same encrypted key, decrypts "7" and returns 7. A stored value that is not an
			// integer makes int.Parse throw.
			return	int.Parse(GetString(key, defaultValue.ToString ()));
		}

		public void SetInt (string key, int value)
		{
			SetString(key, value.ToString ());
		}

		public bool GetBool (string key, bool defaultValue)
		{
			return bool.Parse(GetString(key, defaultValue.ToString ()));
		}

		public void clearString (string key)
		{
			PlayerPrefs.DeleteKey(getPrefsKey(key));
		}

		public void SetBool (string key, bool value)
		{
			SetString(key, value.ToString ());
		}

		public string GetString (string key, string defaultValue)
		{
			key = getPrefsKey(key);
			if(selectiveHasKey(key))
			{
				try
				{
					return DecryptStringFromBase64Encoded(selectiveGetString(key));
				}
				catch(CryptographicException e)
				{
					UnityUtil.DebugLog("Failed to decrypt string:{0}", key);
				}
			}
			return defaultValue;
		}

		public void SetString (string key, string value)
		{
			selectiveSetString(getPrefsKey(key), EncryptStringToString(value));
		}

		private static bool selectiveHasKey(string key)
		{
			return PlayerPrefs.HasKey(key);
		}

		private static string selectiveGetString(string key)
		{
			return PlayerPrefs.GetString(key);
		}

		private static void selectiveSetString(string key, string val)
		{
			PlayerPrefs.SetString(key, val);
		}

		private string getPrefsKey(string key)
		{
			return EncryptStringToString(key.ToLower());
		}

		private static string EncryptStringToString(string plainText)
		{		
			// Empty names or values are rejected, so storing "" throws.
			if (plainText == null || plainText.Length <= 0)
				throw new ArgumentNullException("plainText");
			byte[] encrypted;
			
			RijndaelManaged rijAlg = getRijndael();
			// Create an encryptor to perform the stream transform.
			ICryptoTransform encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);
			
			// Create the streams used for encryption.
			using (MemoryStream ms = new MemoryStream())
			{
				using (CryptoStream csEncrypt = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
				{
					using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
					{
						swEncrypt.Write(plainText);
					}
					// The bytes are read only after the writer is disposed, because disposing it
					// closes the CryptoStream and flushes the final padded block.
					encrypted = ms.ToArray();
				}
			}
			// Return the encrypted bytes from the memory stream.
			return Convert.ToBase64String(encrypted);
		}

		private static string DecryptStringFromBase64Encoded(string cipherString)
		{
			byte[] cipherText = Convert.FromBase64String(cipherString);

			if (cipherText == null || cipherText.Length <= 0)
				throw new ArgumentNullException("cipherText");
			
			// Declare the string used to hold
			// the decrypted text.
			string plaintext = null;
			
			RijndaelManaged rijAlg = getRijndael();
			// Create a decrytor to perform the stream transform.
			ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);
			
			// Create the streams used for decryption.
			using (MemoryStream msDecrypt = new MemoryStream(cipherText))
			{
				using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
				{
					using (StreamReader srDecrypt = new StreamReader(csDecrypt))
					{
						// Read the decrypted bytes from the decrypting stream
						// and place them in a string.
						plaintext = srDecrypt.ReadToEnd();
					}
					
				}
			}
			
			return plaintext;
		}
	}
}
