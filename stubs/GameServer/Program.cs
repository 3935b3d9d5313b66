// Stands in for the game's web server: the weekly score ranking (RankingSendController, RankingWinController,
// RankingData, StatusWinController) and the files the game downloads (AdsSettingData, AppStringHelper, LoadPR).
// Requests arrive through it as an HTTP proxy, so only the path counts; the product segment is a route parameter.
using System.Globalization;
using System.Text.Json;

string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "8765";
string dataDir = Environment.GetEnvironmentVariable("GAME_SERVER_DATA") ?? Path.Combine("run", "gameserver");
string filesDir = Path.Combine(AppContext.BaseDirectory, "files");
Ranking ranking = new Ranking(Path.Combine(dataDir, "ranking.json"));
CultureInfo inv = CultureInfo.InvariantCulture;

WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseUrls("http://127.0.0.1:" + port);
WebApplication app = builder.Build();

// Week 0 is this week, 1 last week.
int Week(HttpRequest req) => Ranking.ThisWeek() - int.Parse(req.Query["week"].FirstOrDefault() ?? "0");

app.MapGet("/{app}/Ranking", (HttpRequest req) =>
	Results.Text(JsonSerializer.Serialize(ranking.Top(Week(req), 100)), "application/json"));

app.MapGet("/{app}/Ranking/sendscore", (HttpRequest req) =>
	Results.Text(ranking.Add(req.Query["uniqueKey"], req.Query["userName"], decimal.Parse(req.Query["score"], NumberStyles.Float, inv)).ToString(inv)));

app.MapGet("/{app}/Ranking/getmyscore", (HttpRequest req) =>
	Results.Text(ranking.Score(req.Query["uniqueKey"], Week(req)).ToString(inv)));

app.MapGet("/{app}/Ranking/getmyrank", (HttpRequest req) =>
	Results.Text(ranking.Rank(decimal.Parse(req.Query["score"], NumberStyles.Float, inv), Week(req)).ToString(inv)));

app.MapGet("/{app}/Ranking/deletemydata", (HttpRequest req) =>
	Results.Text(ranking.Delete(req.Query["uniqueKey"]) ? "deleted" : "none"));

// Downloaded files: any path whose last segment names a file in files/.
app.MapGet("/{**path}", (string path) => {
	string file = Path.Combine(filesDir, Path.GetFileName(path ?? ""));
	if (!File.Exists(file)) return Results.NotFound();
	return Results.File(file, file.EndsWith(".png") ? "image/png" : "text/plain; charset=utf-8");
});

app.Run();

class Device {
	public int id;
	public string userName;
	public decimal total;
	public Dictionary<int, decimal> weeks = new Dictionary<int, decimal>();
}

class RankingFile {
	public int nextId = 1;
	public Dictionary<string, Device> devices = new Dictionary<string, Device>();
}

// Scores per device and per week index (weeks start on Monday 00:00 UTC), kept in memory and in a JSON file.
class Ranking {
	static readonly JsonSerializerOptions opts = new JsonSerializerOptions { IncludeFields = true };
	readonly string path;
	readonly RankingFile data;

	public Ranking(string path) {
		this.path = path;
		data = File.Exists(path) ? JsonSerializer.Deserialize<RankingFile>(File.ReadAllText(path), opts) : new RankingFile();
	}

	public static int ThisWeek() => (int)((DateTime.UtcNow - new DateTime(2001, 1, 1)).TotalDays / 7);

	public decimal Add(string key, string name, decimal score) {
		lock (data) {
			if (!data.devices.TryGetValue(key, out Device d)) {
				d = new Device { id = data.nextId++ };
				data.devices[key] = d;
			}
			int w = ThisWeek();
			d.userName = name;
			d.total += score;
			d.weeks[w] = d.weeks.GetValueOrDefault(w) + score;
			Save();
			return d.weeks[w];
		}
	}

	public object[] Top(int week, int count) {
		lock (data) {
			return data.devices.Where(p => p.Value.weeks.ContainsKey(week))
				.OrderByDescending(p => p.Value.weeks[week]).ThenBy(p => p.Value.id).Take(count)
				.Select(p => (object)new { id = p.Value.id.ToString(), uniqueKey = p.Key, userName = p.Value.userName,
					score = p.Value.weeks[week].ToString(CultureInfo.InvariantCulture) })
				.ToArray();
		}
	}

	public decimal Score(string key, int week) {
		lock (data) return data.devices.TryGetValue(key, out Device d) ? d.weeks.GetValueOrDefault(week) : 0m;
	}

	public int Rank(decimal score, int week) {
		lock (data) return 1 + data.devices.Values.Count(d => d.weeks.GetValueOrDefault(week) > score);
	}

	public bool Delete(string key) {
		lock (data) {
			bool removed = data.devices.Remove(key);
			Save();
			return removed;
		}
	}

	void Save() {
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
		File.WriteAllText(path, JsonSerializer.Serialize(data, opts));
	}
}
