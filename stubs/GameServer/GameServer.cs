// Stand-in for the game's server: a plain HTTP server with the endpoints that the game calls,
// answering from users, quests and news kept in memory. Every answer is JSON with "status"
// ("ok", else "ng"), "maintenance" and "version", and slashes written as "\/".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

namespace GameServer
{
	public class Server
	{
		class User
		{
			public int id, rate, stamina = 3, scenario, gold, white, blue, black, red, green;
			public string password;
		}

		class Quest
		{
			public int id, difficult, story;
			public string name_jp, name_en;
			/// <summary>Per floor: width, height, start, goal, then the rooms as "type:param".</summary>
			public string[] floors;
		}

		static readonly Quest[] quests = {
			new Quest { id = 1, name_jp = "はじまりの洞窟", name_en = "First Cave", difficult = 1, story = 1, floors = new[] {
				"3 3 6 2 event:2 event:3 event:8 item:1 monster:1 event:4 event:1 event:5 event:6",
				"2 2 2 1 event:7 event:9 event:1 item:4" } },
			new Quest { id = 2, name_jp = "魔物の巣", name_en = "Monster Nest", difficult = 2, story = 2, floors = new[] {
				"6 1 0 5 event:1 monster:3 item:5 monster:2 monster:4 event:9" } },
			new Quest { id = 3, name_jp = "試練の塔", name_en = "Tower of Trial", difficult = 3, story = 0, floors = new[] {
				"2 1 0 1 event:10 event:9" } },
		};
		static readonly string[] names = { "アラン", "ベル", "カイ", "ドーラ", "エマ" };
		static readonly string[] classes = { "戦士", "盗賊", "魔法使い" };
		static readonly string[] personalities = { "まじめ", "おおらか", "せっかち" };
		static readonly string[] tweets = {
			"ようこそ、冒険者の町へ！", "はじまりの洞窟には\nきれいな泉があるらしい", "魔物の巣には\n強い魔物がいるぞ",
			"宝箱を見つけたら\nあけてみよう", "きょうもいい天気だ",
		};
		static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		readonly HttpListener listener = new HttpListener();
		readonly Dictionary<int, User> users = new Dictionary<int, User>();
		readonly Random random = new Random();

		/// <summary>Listens on host, e.g. "http://127.0.0.1:8765".</summary>
		public Server(string host)
		{
			listener.Prefixes.Add(host.TrimEnd('/') + "/");
		}

		public void Start()
		{
			listener.Start();
			Task.Run(serve);
		}

		public void Stop()
		{
			listener.Stop();
		}

		async Task serve()
		{
			while (listener.IsListening) {
				HttpListenerContext context;
				try {
					context = await listener.GetContextAsync();
				} catch (Exception) {
					return;
				}
				try {
					answer(context);
				} catch (Exception e) {
					Console.Error.WriteLine(e);
					context.Response.StatusCode = 500;
					context.Response.Close();
				}
			}
		}

		void answer(HttpListenerContext context)
		{
			string[] path = context.Request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
			string body = new System.IO.StreamReader(context.Request.InputStream).ReadToEnd();
			var form = HttpUtility.ParseQueryString(body);
			Dictionary<string, object> result = new Dictionary<string, object> { ["status"] = "ok", ["maintenance"] = false, ["version"] = 1 };
			int code = route(path, name => form[name] ?? string.Empty, result);
			byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(result, json).Replace("/", "\\/"));
			context.Response.StatusCode = code;
			context.Response.ContentType = "application/json; charset=utf-8";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		/// <summary>Fills result and gives the HTTP status.</summary>
		int route(string[] path, Func<string, string> form, Dictionary<string, object> result)
		{
			Func<int, string> arg = i => i < path.Length ? path[i] : string.Empty;
			Func<int, int> number = i => int.TryParse(arg(i), out int n) ? n : 0;
			User user;
			users.TryGetValue(number(1), out user);
			bool refused = false;
			Quest quest = quests.FirstOrDefault(q => q.id == number(2));
			switch (path[0]) {
			case "user.register":
				user = new User { id = users.Count + 1, password = arg(1) };
				users[user.id] = user;
				break;
			case "user.login":
			case "user.check":
				refused = user == null || user.password != arg(2);
				if (refused && path[0] == "user.check") {
					return 404;
				}
				break;
			case "character.get":
				refused = user == null || user.stamina <= 0;
				if (!refused) {
					user.stamina--;
					result["character.get"] = character();
				}
				break;
			case "quest.list":
				result["quest.list"] = quests.Select(q => new {
					q.id, q.name_jp, q.name_en, thumbnail = q.id, floor = q.floors.Length, q.difficult, quest_type = "normal" });
				break;
			case "news.list":
				result["news.list"] = new[] {
					new { id = 2, date = "2026/12/01", thumbnail = "news2", title = "魔物の巣を追加しました", contents = "強い魔物にご注意ください。" },
					new { id = 1, date = "2026/11/20", thumbnail = "news1", title = "サービス開始", contents = "冒険者の町へようこそ！\n探索者を召喚して、ダンジョンへ出発しよう。" },
				};
				break;
			case "town.message":
				result["tweets"] = tweets.OrderBy(t => random.Next()).Take(3);
				break;
			case "dungeon.start":
			case "dungeon.next":
				int floor = path[0] == "dungeon.start" ? 1 : number(3) + 1;
				refused = user == null || quest == null || quest.floors.Length < floor;
				if (!refused) {
					result["floor"] = this.floor(quest, floor);
				}
				break;
			case "dungeon.end":
				refused = user == null || quest == null;
				if (!refused) {
					result["dungeon.result"] = end(user, quest, arg(3) == "1", form);
				}
				break;
			default:
				return 404;
			}
			if (refused) {
				result["status"] = "ng";
			} else if (path[0].StartsWith("user.") || path[0] == "character.get" || path[0] == "dungeon.end") {
				result["user.player"] = new {
					user_id = user.id, user.rate, user.stamina, user.scenario, user.gold, user.white, user.blue, user.black, user.red, user.green };
			}
			return 200;
		}

		object character()
		{
			int classId = random.Next(1, classes.Length + 1);
			int personality = random.Next(1, personalities.Length + 1);
			int rarity = random.Next(1, 11);
			return new {
				name_jp = names[random.Next(names.Length)], class_id = classId, class_jp = classes[classId - 1], class_thumbnail = classId,
				personality_id = personality, personality_jp = personalities[personality - 1],
				rarity_id = rarity, rarity_jp = rarity < 5 ? "ノーマル" : "レア", rand = random.Next(10) };
		}

		object floor(Quest quest, int number)
		{
			string[] words = quest.floors[number - 1].Split(' ');
			return new {
				quest_id = quest.id, floor = number, width = int.Parse(words[0]), height = int.Parse(words[1]),
				start = int.Parse(words[2]), goal = int.Parse(words[3]),
				rooms = words.Skip(4).Select(room => new {
					@event = room.Split(':')[0], param = int.Parse(room.Split(':')[1]), rand = random.Next(100) }) };
		}

		/// <summary>Bonuses from the posted lifes ("life,max"), items, monsters and switches; gold and jewels go to the user.</summary>
		object end(User user, Quest quest, bool isClear, Func<string, string> form)
		{
			Func<string, int> count = name => form(name).Split(',', StringSplitOptions.RemoveEmptyEntries).Length;
			int life = int.TryParse(form("lifes").Split(',')[0], out int l) ? l : 0;
			int items = count("items"), monsters = count("monsters"), switches = count("switches");
			int total = life * 2 + items * 10 + monsters * 20 + switches * 5;
			if (!isClear) {
				total /= 2;
			}
			int clear = isClear ? 1 : 0;
			user.gold += total;
			user.white += monsters;
			user.blue += items;
			user.black += switches;
			user.red += clear;
			user.green += clear * quest.difficult;
			return new {
				life = life * 2, item = items * 10, monster = monsters * 20, @event = switches * 5, total,
				episode = isClear ? quest.story : 0,
				jewel = new { white = monsters, blue = items, black = switches, red = clear, green = clear * quest.difficult } };
		}
	}
}
