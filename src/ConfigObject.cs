/*
 * Loads connection settings: the editor asset when running in the macOS editor, and the asset
 * named 0 on every other platform.
 */
using UnityEngine;

public class ConfigObject : ScriptableObject
{
	public string host;
	public bool isDebug;

	public static ConfigObject Load() {
		if (Application.platform == RuntimePlatform.OSXEditor) {
			return Resources.Load<ConfigObject>("Config/editor");
		}
		else {
			return Resources.Load<ConfigObject>("Config/0");
		}
	}
}
