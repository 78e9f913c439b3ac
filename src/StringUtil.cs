/*
 * Formats text for display: star strings for rarity, unescaping of \n and \/ sequences, and
 * wrapping text in rich-text color tags.
 */
using System;

public class StringUtil
{
	public static string ToRarity (int rarity)
	{
		string s = string.Empty;
		// Each full 5 of rarity adds ★ and the remainder adds ☆, so rarity 7 gives ★☆☆.
		for (int i=0; i<rarity/5; ++i) {
			s += "★";
		}
		for (int i=0; i<rarity%5; ++i) {
			s += "☆";
		}
		return s;
	}

	public static string DecodeEscape (string target)
	{
		return target.Replace("\\n", "\n").Replace("\\/", "/");
	}


	public static string GetNameTag (string target)
	{
		return "<color=#cff>" + target + "</color>";
	}

	public static string GetEnemyTag (string target)
	{
		return "<color=#cfa>" + target + "</color>";
	}

	public static string GetParamTag (string target)
	{
		return "<color=#fca>" + target + "</color>";
	}

	public static string GetOrangeTag (string target)
	{
		return "<color=#f80>" + target + "</color>";
	}

	public static string GetGreenTag (string target)
	{
		return "<color=#8f0>" + target + "</color>";
	}
}
