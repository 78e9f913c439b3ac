/*
 * Encrypts strings with AES-128 in CBC mode and PKCS7 padding and returns Base64; Decrypt reverses
 * this. Both methods build the cipher from the same key and IV constants, so Decrypt only restores
 * text that Encrypt produced with them.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public class CryptUtil
{
	private const string AES_IV  = "YOUR_AES_IV_16BY";
	private const string AES_KEY = "YOUR_AES_KEY_16B";

	/**
	 * AES 暗号化 
	 */
	public static string Encrypt (string text)
	{
		RijndaelManaged rijndael	= new RijndaelManaged();
		rijndael.BlockSize			= 128;
		rijndael.KeySize			= 128;
		rijndael.Padding			= PaddingMode.PKCS7;
		rijndael.Mode				= CipherMode.CBC;
		rijndael.Key				= Encoding.UTF8.GetBytes(AES_KEY);
		// The IV must encode to 16 bytes to match the 128-bit block size.
		rijndael.IV					= Encoding.UTF8.GetBytes(AES_IV);
		ICryptoTransform encryptor	= rijndael.CreateEncryptor();

		MemoryStream encryptStream	= new MemoryStream();
		CryptoStream csEncrypt		= new CryptoStream(encryptStream, encryptor, CryptoStreamMode.Write);
		byte[] str					= Encoding.UTF8.GetBytes(text);
		csEncrypt.Write(str, 0, str.Length);
		// Writes the padded last block, without which ToArray would lack the final bytes. Example:
		// 5 bytes of text pad to 16, which become 24 Base64 characters.
		csEncrypt.FlushFinalBlock();

		byte[] bytesEncrypt		= encryptStream.ToArray();
		UnityEngine.Debug.Log( "byte :"+ bytesEncrypt[0] );
		// リターン
		return Convert.ToBase64String(bytesEncrypt);
	}

	/**
	 * AES 復号
	 */
	public static string Decrypt (string cryptText)
	{
		RijndaelManaged rijndael	= new RijndaelManaged();
		rijndael.BlockSize			= 128;
		rijndael.KeySize			= 128;
		rijndael.Padding			= PaddingMode.PKCS7;
		rijndael.Mode				= CipherMode.CBC;
		rijndael.Key				= Encoding.UTF8.GetBytes(AES_KEY);
		rijndael.IV					= Encoding.UTF8.GetBytes(AES_IV);
		ICryptoTransform decryptor	= rijndael.CreateDecryptor();

		byte[] encrypted			= Convert.FromBase64String(cryptText);
		// Padded ciphertext is always longer than its plaintext, so this buffer is large enough;
		// the unused tail is cut off by length.
		byte[] decrypted			= new byte[encrypted.Length];
		MemoryStream encryptStream	= new MemoryStream(encrypted);
		
		CryptoStream csDecrypt		= new CryptoStream(encryptStream, decryptor, CryptoStreamMode.Read);
		int length = 0;
		int read;
		// Read may return fewer bytes than requested, so the loop continues until it returns 0.
		while ((read = csDecrypt.Read(decrypted, length, decrypted.Length - length)) > 0) {
			length += read;
		}

		// リターン
		return Encoding.UTF8.GetString(decrypted, 0, length);
	}
}
