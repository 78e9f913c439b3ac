/*
 * Opens the game's terms page in the browser through Application.OpenURL.
 */
using UnityEngine;

public class BrowserConnector
{
	public static void Terms ()
	{
		Application.OpenURL("http://game.example/terms.html");
	}
}
