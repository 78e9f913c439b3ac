/*
 * Random helpers: getInt wraps UnityEngine.Random.Range, and GeneratePassword builds a string
 * whose characters come from PASSWORD_CHARS, chosen with a cryptographic random generator.
 */
using System;
using UnityEngine;

public class RandomUtils
{
	private const string PASSWORD_CHARS = "23456789abcdefghijkmnprstuvz";

	/**
	 * 指定された範囲の数字を取得
	 */
	public static int getInt (int min, int max)
	{
		// With int arguments Range excludes max: getInt(1, 4) yields 1, 2 or 3.
		return UnityEngine.Random.Range (min, max);
	}

	//Charsで作った文字列からランダムに文字を取得
	public static string GeneratePassword (int length)
	{
		System.Text.StringBuilder generatePassword = new System.Text.StringBuilder (length);
		using (System.Security.Cryptography.RNGCryptoServiceProvider random = new System.Security.Cryptography.RNGCryptoServiceProvider ()) {
			byte[] buffer = new byte[4];
			for (int i = 0; i < length; i++) {
				random.GetBytes (buffer);
				// Four random bytes form a uint, and its remainder by the alphabet length picks
				// the character index.
				int index = (int)(BitConverter.ToUInt32 (buffer, 0) % (uint)PASSWORD_CHARS.Length);
				char rndChar = PASSWORD_CHARS [index];

				generatePassword.Append (rndChar);
			}
		}
		return generatePassword.ToString ();
	}
}
