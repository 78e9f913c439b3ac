/*
 * Saves, loads and deletes text files in Unity's persistent data folder; getPath builds each
 * file's path from the given name plus .txt. Save and Load catch I/O exceptions, log them, and
 * report failure as false or null.
 */
using System;
using System.IO;
using UnityEngine;

public class LocalDataUtil
{
	/**
	 * ファイルを保存
	 * @param filename ファイル名
	 * @param contents 保存する文字列
	 * @return 成功したらtrue
	 */
	public static bool Save (string filename, string contents)
	{
		string path = getPath (filename);
		try {
			File.WriteAllText (path, contents);
		} catch(Exception e) {
			UnityEngine.Debug.Log (e);
			return false;
		}			
		return true;
	}

	/**
	 * ファイルを読み込み
	 * @param filename ファイル名
	 * @return ファイルの中身／なかったらnull
	 */
	public static string Load (string filename)
	{
		string path = getPath (filename);
		// A missing file returns null before ReadAllText runs; a read failure also leaves text
		// null.
		if (!File.Exists (path)) {
			UnityEngine.Debug.Log ("not found" + filename);
			return null;
		}

		string text = null;
		try {
			text = File.ReadAllText (path);
		} catch(Exception e) {
			UnityEngine.Debug.Log (e);
		}			
		return text;
	}

	/**
	 * データを削除する
	 * @param filename ファイル名
	 * @return 成功したらtrue／失敗したらfalse
	 */
	public static bool Delete (string filename)
	{
		string path = getPath (filename);
		if (!File.Exists (path)) {
			UnityEngine.Debug.Log ("not found" + filename);
			return false;
		}
		// Exceptions from File.Delete are not caught here and reach the caller.
		File.Delete (path);
		return true;
	}

    /**
     * 端末の保存場所を取得
     **/
    public static string getPath(string filename)
    {
        // Example: filename save gives persistentDataPath/save.txt.
        return Application.persistentDataPath + "/" + filename + ".txt";
    }
}
