// Stand-in for the game's HTTP servers: the API (/api?act=..., answering {Result:{Code, Data}}:
// ranks, prize bills, the fish market's bills, match history) and the web paths (answering {errorCode: 10000,
// data}: the version check, pay goods and orders, the private rooms' records, agent binding),
// built from the same state as the game server; and the SMS service for verification codes. The
// pay order is a billing service: it takes orders and never reports one paid.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace Servers
{
	public partial class HttpServer
	{
		readonly World world;
		readonly HttpListener listener = new HttpListener();
		readonly Dictionary<string, Func<NameValueCollection, JsonNode>> api = new Dictionary<string, Func<NameValueCollection, JsonNode>>();
		readonly Dictionary<string, Func<NameValueCollection, JsonNode>> web = new Dictionary<string, Func<NameValueCollection, JsonNode>>(StringComparer.OrdinalIgnoreCase);
		public readonly int ApiPort, WebPort;

		public HttpServer(World world, string host, int apiPort, int webPort)
		{
			this.world = world;
			ApiPort = apiPort;
			WebPort = webPort;
			listener.Prefixes.Add("http://" + host + ":" + apiPort + "/");
			listener.Prefixes.Add("http://" + host + ":" + webPort + "/");
			web["/hunter/index/getGameConfig"] = q => new JsonObject
			{
				["website_upgrade"] = Maintenance ? 1 : 0, ["login_type"] = 1, ["payment_platform"] = 0,
				["upgrade_state"] = UpgradeLink == null ? 0 : 1, ["upgrade_link"] = UpgradeLink ?? "",
				["contact"] = new JsonObject { ["wechat"] = "GAMEPUBLIC", ["qq"] = "123456789" }
			};
			// A pay good for each diamond pack, in order, and the orders taken for them; none is ever paid.
			web["/api/pay/getGoodList"] = q => new JsonArray(GameServer.DiamondPacks.Select((d, i) => (JsonNode)new JsonObject { ["id"] = "diamond" + i, ["product_id"] = "diamond" + i }).ToArray());
			web["/api/pay/weixinOrder"] = q =>
			{
				Orders.Add(q["username"] + ":" + q["goodid"]);
				return new JsonObject { ["orderid"] = Orders.Count, ["goodid"] = q["goodid"], ["timestamp"] = q["timestamp"] };
			};
			// The private rooms' records: one room's, and the rooms a player joined.
			web["/Hunter/Index/combatrecord"] = q =>
			{
				Combat c = world.Combats.First(x => x.RoomId.ToString() == q["roomid"]);
				return new JsonObject { ["list"] = new JsonArray(c.Rows.Select((row, i) => (JsonNode)new JsonObject
				{
					["_id"] = row.Key.UserId, ["order"] = i + 1, ["photourl"] = row.Key.PhotoUrl, ["nick"] = row.Key.Nick, ["md"] = (int)row.Value
				}).ToArray()) };
			};
			web["/hunter/index/combatList"] = q => new JsonObject
			{
				["list"] = new JsonArray(world.Combats.Where(c => c.Rows.Any(row => row.Key.UserId.ToString() == q["uid"])).Select(c => (JsonNode)new JsonObject
				{
					["roomid"] = c.RoomId, ["md"] = (int)c.Rows.First(row => row.Key.UserId.ToString() == q["uid"]).Value, ["mid"] = c.Owner.UserId,
					["time"] = c.Time, ["nick"] = c.Owner.Nick, ["photourl"] = c.Owner.PhotoUrl
				}).ToArray())
			};
			// An agent is a player: the code is their user id, and a player binds once.
			web["/Hunter/Index/bindAgent"] = q =>
			{
				Player p = world.Accounts.Values.First(x => x.Account == q["username"]);
				Player agent = world.Accounts.Values.First(x => x.UserId.ToString() == q["agentid"] && x != p && p.Proxy == "");
				p.Proxy = q["agentid"];
				return agent.UserId;
			};
			api["clientbillgamehistory"] = q => new JsonObject { ["Total"] = world.Bills.Count, ["Bill"] = new JsonArray(world.Bills.Take(20).Select(b => b.DeepClone()).ToArray()) };
			api["clientusercashtop"] = q => new JsonArray(world.Accounts.Values.OrderByDescending(p => p.Money).Take(20)
				.Select(p => (JsonNode)new JsonObject { ["UserName"] = p.Nick, ["Cach"] = p.Money, ["PhotoUrl"] = p.PhotoUrl }).ToArray());
			// The fish market's bills (see InvestOps): a player's purchases and hunted fish, and a fish's hits; pages count from 1.
			api["clientgetbuyfishs"] = q =>
			{
				List<JsonObject> bills = world.Purchases.Where(b => b["UserId"].ToString() == q["userid"] && InTime(q, (int)b["Time"])).Reverse().ToList();
				return new JsonObject { ["Total"] = bills.Count, ["TotalPay"] = bills.Sum(b => -(double)b["UserCashDelta"]), ["NumPage"] = Page(q), ["Bill"] = Slice(q, bills.Select(b => b.DeepClone())) };
			};
			api["clientgethuntedfishs"] = q =>
			{
				List<Invested> hunted = world.Invested.Where(f => f.Hunted && f.Owner.UserId.ToString() == q["userid"] && InTime(q, f.Time)).OrderByDescending(f => f.Time).ToList();
				return new JsonObject
				{
					["Total"] = hunted.Count, ["TotalEarn"] = (int)hunted.Sum(f => f.Earn), ["TotalNotRead"] = hunted.Count(f => !f.Read), ["TotalFishCost"] = hunted.Sum(f => f.Cost),
					["NumPage"] = Page(q), ["TotalProfit"] = hunted.Sum(f => f.Earn - f.Cost),
					["Bill"] = Slice(q, hunted.Select(f => (JsonNode)new JsonObject
					{
						["FishId"] = f.Id, ["FishTypeId"] = f.Type, ["BetX"] = f.BetX, ["RoomId"] = f.RoomId, ["Time"] = f.Time, ["BulletCost"] = f.Earn,
						["UserCashDelta"] = f.Earn, ["UserCashBefore"] = f.CashBefore, ["UserCashAfter"] = f.CashAfter, ["Read"] = f.Read ? "true" : "false"
					}))
				};
			};
			api["clientgethitbills"] = q =>
			{
				Invested fish = world.Invested.First(f => f.Id.ToString() == q["fishid"]);
				return new JsonObject { ["totalpay"] = (int)fish.Earn, ["TotalComm"] = 0, ["total"] = fish.Hits.Count, ["bill"] = Slice(q, fish.Hits.AsEnumerable().Reverse().Select(h => h.DeepClone())) };
			};
			api["clientmatchhistory"] = q => new JsonObject
			{
				["Bill"] = new JsonArray(world.MatchHistory.Where(h => h["UserId"].ToString() == q["uid"]).Take(int.Parse(q["num"] ?? "3")).Select(h => h.DeepClone()).ToArray())
			};
		}

		static int Page(NameValueCollection q) { return Math.Max(1, int.Parse(q["page"] ?? "1")); }

		/// <summary>The page the query asks for (numperpage items a page).</summary>
		static JsonArray Slice(NameValueCollection q, IEnumerable<JsonNode> all)
		{
			int size = Math.Max(1, int.Parse(q["numperpage"] ?? "5"));
			return new JsonArray(all.Skip((Page(q) - 1) * size).Take(size).ToArray());
		}

		static bool InTime(NameValueCollection q, int time)
		{
			return (q["begintime"] == null || time >= long.Parse(q["begintime"])) && (q["endtime"] == null || time <= long.Parse(q["endtime"]));
		}

		/// <summary>What the version check answers: maintenance, or an upgrade to this link.</summary>
		public bool Maintenance;
		public readonly List<string> Orders = new List<string>();
		/// <summary>The texts the SMS service sent, as phone:code.</summary>
		public readonly List<string> Texts = new List<string>();
		const string SmsPath = "/game/webtool/aliMsg/sendMsg.php";
		public string UpgradeLink;

		public void Start()
		{
			listener.Start();
			new Thread(() =>
			{
				while (listener.IsListening)
				{
					HttpListenerContext c;
					try { c = listener.GetContext(); } catch (Exception) { return; }
					ThreadPool.QueueUserWorkItem(_ => Serve(c));
				}
			}) { IsBackground = true }.Start();
		}

		public void Stop() { listener.Stop(); }

		void Serve(HttpListenerContext c)
		{
			NameValueCollection q = HttpUtility.ParseQueryString(c.Request.Url.Query);
			if (c.Request.HttpMethod == "POST")
			{
				using (var reader = new System.IO.StreamReader(c.Request.InputStream)) q.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
			}
			string path = c.Request.Url.AbsolutePath.TrimEnd('/');
			JsonNode answer = null;
			int status = 200;
			Func<NameValueCollection, JsonNode> f;
			lock (world.Lock)
			{
				try
				{
					if (path == SmsPath)
					{
						// The SMS service: the text goes to the phone (kept here), the answer is its own.
						Texts.Add(q["phonenum"] + ":" + q["code"]);
						answer = new JsonObject { ["result"] = new JsonObject { ["success"] = "true", ["err_code"] = 0 } };
					}
					else if (path == "/api" && q["act"] != null && api.TryGetValue(q["act"], out f))
						answer = new JsonObject { ["Result"] = new JsonObject { ["Code"] = 0, ["Comment"] = "", ["Data"] = f(q) } };
					else if (web.TryGetValue(path, out f))
						answer = new JsonObject { ["errorCode"] = 10000, ["data"] = f(q) };
					else status = 404;
				}
				catch (Exception e)
				{
					Console.WriteLine("[http] " + path + ": " + e.Message);
					answer = new JsonObject { ["errorCode"] = 10001, ["Result"] = new JsonObject { ["Code"] = 1, ["Comment"] = e.Message } };
				}
			}
			byte[] body = Encoding.UTF8.GetBytes(answer == null ? "" : answer.ToJsonString());
			c.Response.StatusCode = status;
			c.Response.ContentType = "application/json; charset=utf-8";
			try { c.Response.OutputStream.Write(body, 0, body.Length); c.Response.Close(); } catch (Exception) { }
		}
	}
}
