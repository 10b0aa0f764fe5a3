using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using LitJson;

namespace UnityGame.Core
{
	/// <summary>
	/// Reads the save file on waking and writes it on Save, as AES-encrypted JSON under
	/// Application.persistentDataPath. The object is kept across scene loads.
	/// </summary>
	public abstract class SaveSystem : Singleton<SaveSystem>
	{
		private const string FileName = "save.dat";

		/// <summary>
		/// UTF-8 bytes of the key and IV are used as they are, so each must be 16 bytes long.
		/// </summary>
		protected abstract string AesKey { get; }
		protected abstract string AesIV { get; }

		protected abstract SaveDataBase _AppData { get; }

		protected abstract void LoadJson(string json);
		protected abstract void CompletedLoad();
		protected abstract void CompletedSave();

		private string FilePath => Path.Combine(Application.persistentDataPath, FileName);

		#region Awake, etc...
		protected virtual void Awake()
		{
			// Only the first instance keeps the data; one from a later scene load goes away.
			if (Instance != this)
			{
				Destroy(gameObject);
				return;
			}

			DontDestroyOnLoad(gameObject);
			Load();
		}
		#endregion

		#region Functions
		public void Save()
		{
			string json = JsonMapper.ToJson(_AppData);
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllBytes(FilePath, Encrypt(Encoding.UTF8.GetBytes(json)));
			CompletedSave();
		}

		private void Load()
		{
			if (File.Exists(FilePath))
			{
				try
				{
					LoadJson(Encoding.UTF8.GetString(Decrypt(File.ReadAllBytes(FilePath))));
				}
				catch (Exception e)
				{
					// A broken file leaves the defaults in place.
					Debug.LogWarning($"SaveSystem: {e.Message}");
				}
			}

			CompletedLoad();
		}

		private Aes CreateAes()
		{
			Aes aes = Aes.Create();
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			aes.Key = Encoding.UTF8.GetBytes(AesKey);
			aes.IV = Encoding.UTF8.GetBytes(AesIV);
			return aes;
		}

		private byte[] Encrypt(byte[] data)
		{
			using (Aes aes = CreateAes())
			using (ICryptoTransform enc = aes.CreateEncryptor())
			{
				return enc.TransformFinalBlock(data, 0, data.Length);
			}
		}

		private byte[] Decrypt(byte[] data)
		{
			using (Aes aes = CreateAes())
			using (ICryptoTransform dec = aes.CreateDecryptor())
			{
				return dec.TransformFinalBlock(data, 0, data.Length);
			}
		}
		#endregion
	}
}
