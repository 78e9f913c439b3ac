using System.Collections;
using UnityEngine;

/// <summary>
/// Waits for a request in a coroutine, then hands its text to the success callback or its error to
/// the failed one.
/// </summary>
public class HttpConnection
{
	public delegate void OnSuccessCallback(string contents);
	public delegate void OnFailedCallback(string error);

	private OnSuccessCallback successCallback;
	private OnFailedCallback failedCallback;

	public void SetOnSuccessCallback(OnSuccessCallback callback)
	{
		successCallback = callback;
	}

	public void SetOnFailedCallback(OnFailedCallback callback)
	{
		failedCallback = callback;
	}

	public IEnumerator Connect(WWW www)
	{
		yield return www;

		if (www.error == null) {
			if (successCallback != null) {
				successCallback(www.text);
			}
		} else {
			if (failedCallback != null) {
				failedCallback(www.error);
			}
		}
	}
}
