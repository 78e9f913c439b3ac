/*
 * Loads the character and item sprite sheets from Resources on first use, keeps them in static
 * arrays, and returns sprites by array index.
 */
using UnityEngine;

public class ImageLoader
{
	private static Sprite[] characters;
	private static Sprite[] items;

	public static Sprite LoadCharacter (int index)
	{
		if( characters == null ){
			characters = UnityEngine.Resources.LoadAll<Sprite>("Image/character");
		}
		return characters [index];
	}

	public static Sprite LoadItem (int index)
	{
		if( items == null ){
			items = UnityEngine.Resources.LoadAll<Sprite>("Image/items");
		}
		return items [index];
	}
}
