/*
 * Parses a server reply and classifies it as a ResponseType. CommonCheck tests in order: a status
 * other than ok gives FAIL, a set maintenance flag gives MAINTENANCE, and a version above
 * TARGET_SERVER_VERSION gives VERSION_UP; otherwise the result is OK.
 */
using UnityEngine;

public class ResponseModel
{
	private const int TARGET_SERVER_VERSION = 1;

	public static ResponseType Parse(string contents)
	{
		Debug.Log("ResponseModel.Parse:" + contents);

		JSONObject json = new JSONObject(contents);

		ResponseType type = CommonCheck(json);

		return type;
	}

	public static ResponseType CommonCheck(JSONObject json)
	{
		if (json.GetField("status").str != "ok"){
			return ResponseType.FAIL;
		}

		bool maintenance	= json.GetField("maintenance").b;
		long version     	= json.GetField("version").i;
		Debug.Log("maintenance:"+maintenance);
		Debug.Log("version:"+version);
		if (maintenance){
			return ResponseType.MAINTENANCE;
		}

		// Example: version 2 gives VERSION_UP; version 1 or 0 passes.
		if (TARGET_SERVER_VERSION < version){
			return ResponseType.VERSION_UP;
		}
		return ResponseType.OK;
	}
}
