/*
 * Reports whether the app is running on Android, using Application.platform.
 */
using UnityEngine;

public class PlatformUtil
{			
	public static bool IsAndroid ()
	{
		return Application.platform == RuntimePlatform.Android;
	}					
}
