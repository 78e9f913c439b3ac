/*
 * Starts an asynchronous scene load by name and discards the returned operation.
 */
using UnityEngine;

public class SceneLoader
{
	public static void Load(string scene)
	{
		Application.LoadLevelAsync(scene);
	}
}
