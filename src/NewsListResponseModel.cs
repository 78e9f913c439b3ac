/*
 * Holds one news entry parsed from JSON and builds a list of entries from a JSON array. Create
 * also turns escaped slashes (\/) in the date back into plain slashes.
 */
using System;
using System.Collections.Generic;

public class NewsListResponseModel : ResponseModel{
    public int id;
    public string date;
    public string thumbnail;
    public string title;
    public string contents;

    public NewsListResponseModel() {

    }
    public static NewsListResponseModel Create(JSONObject json) {
        NewsListResponseModel model = new NewsListResponseModel();
        model.id = JSONUtil.GetInt(json, "id");
        model.date = JSONUtil.GetString(json, "date").Replace("\\/", "/");
        model.thumbnail = JSONUtil.GetString(json, "thumbnail");
        model.title = JSONUtil.GetString(json, "title");
        model.contents = JSONUtil.GetString(json, "contents");
        return model;
    }
    public static List<NewsListResponseModel> Get(JSONObject json) {
        List<NewsListResponseModel> list = new List<NewsListResponseModel>();
        // Expects json to be an array; each element becomes one entry, in order.
        List<JSONObject> set = json.list;
        foreach (JSONObject item in set) {
            list.Add(NewsListResponseModel.Create(item));
        }
        return list;
    }
}
