/*
 * Holds one quest entry from a server list and builds such entries from JSON. Get walks an array
 * and calls Create on each element. Create fills all seven fields through JSONUtil, so missing
 * keys become 0 or an empty string rather than failing.
 */
using System.Collections.Generic;
 
public class QuestListResponseModel : ResponseModel
{
	public int id;
	public string name_jp;
	public string name_en;
	public int thumbnail;
	public int floor;
	public int difficult;
	public string quest_type;

	public static QuestListResponseModel Create(JSONObject json)
	{
		return new QuestListResponseModel {
			id          = JSONUtil.GetInt(json,"id"),
            name_jp     = JSONUtil.GetString(json,"name_jp"),
            name_en     = JSONUtil.GetString(json,"name_en"),
			thumbnail	= JSONUtil.GetInt(json,"thumbnail"),
			floor		= JSONUtil.GetInt(json,"floor"),
			difficult	= JSONUtil.GetInt(json,"difficult"),
            quest_type  = JSONUtil.GetString(json,"quest_type"),
		};
	}

	public static List<QuestListResponseModel> Get(JSONObject json)
	{
		List<QuestListResponseModel> models = new List<QuestListResponseModel>();
		// json must be an array of quest objects.
		List<JSONObject> jsons = json.list;
		foreach (JSONObject j in jsons) {
			models.Add(QuestListResponseModel.Create(j));
		}
		return models;
	}
}
