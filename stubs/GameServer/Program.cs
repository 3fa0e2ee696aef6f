// Stand-in for the game's server that MyProtocol (src) talks to: HTTP on 127.0.0.1, everything kept
// in memory until it stops. Each request is a form POST to /<command>; the reply is JSON with
// "result" ("OK" or a "fail ..." text) and the fields of the matching return_* class.
//   dotnet run --project stubs/GameServer -- [--port N] [--coupons FILE] [CODE=AMOUNT[@YYYY-MM-DD] ...]
// The port is --port, else the environment variable GAME_SERVER_PORT, else 8480. Coupons come from
// the arguments or the file (one a line); each pays once an account, and after its date it is expired.
// A partner app's reward is the coupon named by the app's bundle id (e.g. com.example.morningkit=0).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

public class GameServer
{
	class User
	{
		public string account_id, login_id, name;
		public int open_privacy;
		public long last_login_time;
		public Dictionary<string, Score> scores = new Dictionary<string, Score>();
	}

	class Score
	{
		public int score, ship, month;
	}

	class Coupon
	{
		public int amount;
		public DateTime expires = DateTime.MaxValue;
		public HashSet<string> usedBy = new HashSet<string>();
	}

	readonly HttpListener listener = new HttpListener();
	readonly List<User> users = new List<User>();
	readonly Dictionary<string, Coupon> coupons = new Dictionary<string, Coupon>();

	public GameServer(int port, IEnumerable<string> couponLines)
	{
		foreach (string line in couponLines.Select(l => l.Trim()).Where(l => l != "" && !l.StartsWith("#")))
		{
			string[] a = line.Split('=', '@');
			Coupon c = new Coupon { amount = int.Parse(a[1]) };
			if (a.Length > 2) c.expires = DateTime.Parse(a[2]).AddDays(1);
			coupons[a[0].ToLower()] = c;
		}
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
	}

	public void Start()
	{
		listener.Start();
		Task.Run(Serve);
	}

	public void Stop()
	{
		listener.Close();
	}

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext ctx;
			try { ctx = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
			string command = ctx.Request.Url.AbsolutePath.Trim('/');
			string reply;
			lock (users) reply = JsonSerializer.Serialize(Answer(command, HttpUtility.ParseQueryString(body)));
			Console.WriteLine(command + " " + body + " -> " + reply);
			byte[] bytes = Encoding.UTF8.GetBytes(reply);
			ctx.Response.ContentType = "application/json";
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}
	}

	static int Month { get { return DateTime.UtcNow.Month; } }

	object Answer(string command, NameValueCollection f)
	{
		if (command == "login") return Login(f["login_id"], f["name"], f["open_privacy"]);
		if (command == "coupon") return UseCoupon(f["code"], f["account_id"]);
		User me = users.Find(u => u.account_id == f["account_id"]);
		if (me == null) return new { result = "fail no user" };
		string field = f["field"];
		switch (command)
		{
		case "logout":
			return new { result = "OK" };
		case "update_user":
			Score s;
			int score = int.Parse(f["score"]);
			if (!me.scores.TryGetValue(field, out s) || s.month != Month || s.score < score)
				me.scores[field] = new Score { score = score, ship = int.Parse(f["ship"]), month = Month };
			return new { result = "OK" };
		case "get_users":
			HashSet<string> asked = new HashSet<string>(f["login_ids"].Split(','));
			return new { result = "OK", users = users.Where(u => asked.Contains(u.login_id)).Select(u => Row(u, field)).ToArray() };
		case "get_global_rank":
			IEnumerable<User> top = users.OrderByDescending(u => Current(u, field)).ThenBy(u => u.name, StringComparer.Ordinal).Take(100);
			return new { result = "OK", users = new[] { me }.Concat(top).Select(u => Row(u, field)).ToArray() };
		}
		return new { result = "fail unknown command" };
	}

	object Login(string login_id, string name, string open_privacy)
	{
		User u = users.Find(x => x.login_id == login_id);
		if (u == null)
		{
			u = new User { account_id = (users.Count + 1).ToString(), login_id = login_id };
			users.Add(u);
		}
		long last = u.last_login_time;
		u.name = name;
		u.open_privacy = int.Parse(open_privacy);
		u.last_login_time = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		return new { result = "OK", account_id = u.account_id, last_login_time = last };
	}

	object UseCoupon(string code, string account_id)
	{
		Coupon c;
		if (!coupons.TryGetValue(code.ToLower(), out c)) return new { result = "fail no coupon" };
		if (c.usedBy.Contains(account_id)) return new { result = "fail already get" };
		if (DateTime.Now >= c.expires) return new { result = "fail coupon expired" };
		c.usedBy.Add(account_id);
		return new { result = "OK", amount = c.amount };
	}

	// A score counts in the ranking only in the month it was made; the row carries that month as date.
	int Current(User u, string field)
	{
		Score s;
		return u.scores.TryGetValue(field, out s) && s.month == Month ? s.score : 0;
	}

	object Row(User u, string field)
	{
		Score s;
		u.scores.TryGetValue(field, out s);
		return new
		{
			login_id = u.login_id,
			account_id = u.account_id,
			account_name = u.name,
			account_score = s == null ? 0 : s.score,
			ship = s == null ? 0 : s.ship,
			date = s == null ? "" : s.month.ToString(),
			open_privacy = u.open_privacy,
			rank = 1 + users.Count(o => Current(o, field) > Current(u, field)),
		};
	}

	static void Main(string[] args)
	{
		string env = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
		int port = string.IsNullOrEmpty(env) ? 8480 : int.Parse(env);
		List<string> lines = new List<string>();
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--port") port = int.Parse(args[++i]);
			else if (args[i] == "--coupons") lines.AddRange(File.ReadAllLines(args[++i]));
			else lines.Add(args[i]);
		}
		GameServer server = new GameServer(port, lines);
		server.Start();
		Console.WriteLine("game server on http://127.0.0.1:" + port + "/ with " + server.coupons.Count + " coupons; Ctrl+C ends");
		Thread.Sleep(Timeout.Infinite);
	}
}
