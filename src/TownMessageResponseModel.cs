/*
 * Collects the tweets array from a response into plain strings, turning escaped \n and \/ back
 * into line breaks and slashes.
 */
using System.Collections.Generic;

public class TownMessageResponseModel : ResponseModel
{
	public List<string> tweets = new List<string>();

	public static TownMessageResponseModel Create(JSONObject json)
	{
		TownMessageResponseModel model = new TownMessageResponseModel();
		List<JSONObject> sentences = json.GetField("tweets").list;
		foreach(JSONObject sentence in sentences) {
			model.tweets.Add(StringUtil.DecodeEscape(sentence.str));
		}
		return model;
	}
}
