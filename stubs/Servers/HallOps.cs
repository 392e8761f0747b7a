// Stand-in for the game server's account and hall side: logon, start, heartbeat, player info,
// room groups and lists, fish types, the shop configuration and buying with diamonds, relief money
// and mail rewards, gifts to other players; with the player's info go the pushes the hall needs.
using System.Linq;
using System.Text.Json.Nodes;

namespace Servers
{
	public partial class GameServer
	{
		void RegisterHall()
		{
			ops[3] = Logon;
			ops[5] = (s, r) =>
			{
				Player p = s.Player;
				p.UserToken = "ut" + p.UserId + "x" + p.Key;
				JsonObject reply = Reply(6);
				reply["usertoken"] = p.UserToken;
				s.Send(reply);
			};
			ops[7] = (s, r) => { };
			ops[115] = (s, r) => s.Send(new JsonObject { ["op"] = 116 });
			ops[401] = (s, r) =>
			{
				Leave(s);
				JsonObject reply = Reply(402);
				reply["changeroom"] = Int(r, "changeroom");
				s.Send(reply);
			};
			ops[407] = (s, r) =>
			{
				s.Send(PlayerInfo(s.Player));
				HallPushes(s);
			};
			ops[411] = (s, r) => { };
			ops[459] = (s, r) => s.Send(new JsonObject { ["op"] = 460, ["top10Info"] = Top10() });
			ops[463] = (s, r) =>
			{
				int group = Int(r, "roomGroupId");
				JsonArray rooms = new JsonArray();
				foreach (Room room in world.Rooms.Values.Where(x => x.GroupId == group)) rooms.Add(new JsonObject { ["roomId"] = room.Id });
				s.Send(new JsonObject { ["op"] = 464, ["roomGroupId"] = group, ["roomList"] = rooms });
			};
			ops[2805] = (s, r) => s.Send(new JsonObject
			{
				["op"] = 2806, ["ret"] = 0,
				["diamongsConf"] = new JsonArray(new JsonObject
				{
					["Ration"] = 0.1, ["BindProxy"] = 10,
					["Type"] = new JsonArray(DiamondPacks.Select(d => (JsonNode)d).ToArray()), ["TypeEx"] = new JsonArray(DiamondPacks.Select(d => (JsonNode)(d * 10)).ToArray())
				})
			});
			ops[2807] = (s, r) => s.Send(new JsonObject
			{
				["op"] = 2808, ["ret"] = 0,
				["propTypeConf"] = new JsonArray(
					new JsonObject { ["Id"] = 0, ["PropName"] = "钻石", ["PropIconName"] = "icon_diamond", ["PropDesc"] = "钻石" },
					new JsonObject { ["Id"] = 1, ["PropName"] = "金币", ["PropIconName"] = "icon_gold", ["PropDesc"] = "金币" },
					new JsonObject { ["Id"] = 2, ["PropName"] = "核弹", ["PropIconName"] = "icon_nucbomb", ["PropDesc"] = "核弹" })
			});
			ops[2809] = (s, r) => s.Send(new JsonObject
			{
				["op"] = 2810, ["ret"] = 0, ["alms"] = AlmsAmount, ["presentCharge"] = DonateFee,
				["propGoodsConf"] = new JsonArray(ShopGoods.Select(g => (JsonNode)new JsonObject
				{
					["Id"] = g.Id, ["PopGoodsName"] = g.Name, ["PropGoodDetail"] = g.Detail, ["PriceType"] = g.PriceType,
					["PriceGoodsPrice"] = g.Price, ["PropGoodDes"] = g.Name
				}).ToArray())
			});
			ops[2811] = BuyGoods;
			ops[2825] = (s, r) =>
			{
				Player p = s.Player;
				if (p.AlmsNumber < 1 || p.Money >= 1) { s.Send(Reply(2826, 1)); return; }
				p.AlmsNumber--;
				p.Money += AlmsAmount;
				JsonObject reply = Reply(2826);
				reply["userInfo"] = new JsonObject { ["almsnumber"] = p.AlmsNumber };
				s.Send(reply);
				Balances(s);
			};
			ops[2837] = (s, r) =>
			{
				JsonObject mail = world.Mail.FirstOrDefault(m => Int(m, "Id") == Int(r, "MsgId"));
				JsonObject reply = Reply(2838, mail == null ? 1 : 0);
				reply["draw"] = s.Player.DrawnMail.Contains(Int(r, "MsgId")) ? 1 : 0;
				s.Send(reply);
			};
			ops[2839] = (s, r) =>
			{
				Player p = s.Player;
				JsonObject mail = world.Mail.FirstOrDefault(m => Int(m, "Id") == Int(r, "MsgId"));
				if (mail == null || Int(mail, "ExType") < 1 || !p.DrawnMail.Add(Int(mail, "Id"))) { s.Send(Reply(2840, 1)); return; }
				int prop = Int(mail, "ExType") - 1, have;
				if (prop == 0) p.Diamonds += Int(mail, "ExValue");
				else p.Bag[prop] = (p.Bag.TryGetValue(prop, out have) ? have : 0) + Int(mail, "ExValue");
				s.Send(Reply(2840));
				Balances(s);
			};
		}

		/// <summary>What giving costs the giver, in money, besides the gift, as 2810 announces it (presentCharge).</summary>
		public const int DonateFee = 5;

		/// <summary>Gifts to another player (2813 sets the gift password, 2815 finds the receiver, 2817
		/// gives): prop 1 is money, the others come from the bag.</summary>
		void RegisterDonate()
		{
			ops[2813] = (s, r) =>
			{
				s.Player.PresentPwd = Str(r, "presentpwd");
				s.Player.Phone = Str(r, "telephone");
				s.Send(Reply(2814, s.Player.PresentPwd == "" ? 1 : 0));
				Balances(s);
			};
			ops[2815] = (s, r) =>
			{
				Player o = world.ById(Int(r, "otheruserId"));
				JsonObject reply = Reply(2816, o == null || o == s.Player ? 1 : 0);
				if (o != null) reply["nickname"] = o.Nick;
				s.Send(reply);
			};
			ops[2817] = (s, r) =>
			{
				Player p = s.Player, o = world.ById(Int(r, "touserid"));
				int prop = Int(r, "propGoodsId"), num = Int(r, "num"), have;
				p.Bag.TryGetValue(prop, out have);
				bool ok = o != null && o != p && num > 0 && p.PresentPwd != "" && Str(r, "presentpwd") == p.PresentPwd
					&& (prop == 1 ? p.Money >= num + DonateFee : have >= num && p.Money >= DonateFee);
				s.Send(Reply(2818, ok ? 0 : 1));
				if (!ok) return;
				p.Money -= DonateFee;
				if (prop == 1) { p.Money -= num; o.Money += num; }
				else { p.Bag[prop] = have - num; o.Bag[prop] = (o.Bag.TryGetValue(prop, out have) ? have : 0) + num; }
				Balances(s);
				if (o.Session != null) Balances(o.Session);
			};
		}

		/// <summary>The player's new balances: their info (408) and, in a room, the room's (308).</summary>
		void Balances(Session s)
		{
			s.Send(PlayerInfo(s.Player));
			if (s.Player.Room != null) s.Send(RoomInfo(s.Player.Room, s.Player));
		}

		/// <summary>Goods bought with diamonds: coins go to the money, props to the bag; the new balances follow the reply.</summary>
		void BuyGoods(Session s, JsonObject r)
		{
			Player p = s.Player;
			Goods g = ShopGoods.FirstOrDefault(x => x.Id == Int(r, "propGoodsId"));
			int num = Int(r, "num"), have;
			if (g == null || num < 1 || p.Diamonds < g.Price * num) { s.Send(Reply(2812, 1)); return; }
			p.Diamonds -= g.Price * num;
			if (g.Prop == 0) p.Money += g.Coins * num;
			else p.Bag[g.Prop] = (p.Bag.TryGetValue(g.Prop, out have) ? have : 0) + num;
			s.Send(Reply(2812));
			Balances(s);
		}

		public const int AlmsAmount = 2000;
		/// <summary>The diamond packs' prices in yuan (each gives ten diamonds a yuan).</summary>
		public static readonly int[] DiamondPacks = { 6, 30, 98, 198 };

		/// <summary>The shop's goods: coin packs (price type 0, "x:coins") and props, paid in diamonds.</summary>
		public class Goods { public int Id, PriceType, Price, Prop, Coins; public string Name, Detail; }
		public static readonly Goods[] ShopGoods =
		{
			new Goods { Id = 1, Name = "金币x10000", Detail = "1:10000", PriceType = 0, Price = 10, Coins = 10000 },
			new Goods { Id = 2, Name = "金币x60000", Detail = "2:60000", PriceType = 0, Price = 50, Coins = 60000 },
			new Goods { Id = 3, Name = "核弹", Detail = "2:1", PriceType = 1, Price = 20, Prop = 2 },
		};

		void Logon(Session s, JsonObject r)
		{
			string error;
			string password = r["dynToken"] != null ? Str(r, "dynToken") : Str(r, "password");
			Player p = world.Logon(Str(r, "productId"), Str(r, "account"), password, out error);
			if (p == null)
			{
				JsonObject fail = Reply(4, 1);
				fail["msg"] = error;
				s.Send(fail);
				return;
			}
			if (p.Session != null && p.Session != s) { Leave(p.Session); p.Session.Player = null; }
			p.Session = s;
			s.Player = p;
			JsonObject reply = Reply(4);
			reply["userId"] = p.UserId;
			reply["loginId"] = p.LoginId;
			reply["key"] = p.Key;
			s.Send(reply);
		}

		static JsonArray Bag(Player p) { return new JsonArray(p.Bag.Select(b => (JsonNode)new JsonObject { ["Id"] = b.Key, ["Num"] = b.Value }).ToArray()); }

		/// <summary>The player's info (408).</summary>
		static JsonObject PlayerInfo(Player p)
		{
			return new JsonObject
			{
				["op"] = 408, ["ret"] = 0,
				["userInfo"] = new JsonObject
				{
					["id"] = p.UserId, ["proxy"] = p.Proxy, ["almsnumber"] = p.AlmsNumber, ["diamonds"] = p.Diamonds,
					["presentpwd"] = p.PresentPwd, ["telnphone"] = p.Phone, ["photourl"] = p.PhotoUrl,
					["bag"] = Bag(p),
					["cash"] = p.Money, ["name"] = p.Account, ["nick"] = p.Nick
				}
			};
		}

		void HallPushes(Session s)
		{
			s.Send(new JsonObject
			{
				["op"] = 462,
				["roomGroup"] = new JsonArray(world.Groups.Select(g => (JsonNode)new JsonObject { ["groupId"] = g.Item1, ["roomBetX"] = g.Item2, ["roomType"] = g.Item3 }).ToArray())
			});
			s.Send(new JsonObject { ["op"] = 414, ["ret"] = 0, ["msg"] = "", ["fishTypes"] = world.FishTypes() });
			s.Send(new JsonObject { ["op"] = 816, ["owner"] = "", ["j"] = new JsonArray(Jackpot.Select(j => (JsonNode)j).ToArray()) });
			s.Send(PrivateConfig());
			s.Send(new JsonObject { ["op"] = 1602, ["annInfo"] = new JsonArray(world.Mail.Select(m => m.DeepClone()).ToArray()) });
		}

		/// <summary>The players who won most from fish by day, week and month (this stand-in keeps one standing).</summary>
		JsonArray Top10()
		{
			JsonArray data = new JsonArray(world.Accounts.Values.OrderByDescending(p => p.Earn - p.Cost).Take(10)
				.Select(p => (JsonNode)new JsonObject { ["Sum"] = p.Earn - p.Cost, ["UserName"] = p.Nick, ["Url"] = p.PhotoUrl }).ToArray());
			JsonArray top = new JsonArray();
			foreach (string type in new[] { "day", "week", "month" }) top.Add(new JsonObject { ["dataType"] = type, ["data"] = data.DeepClone() });
			return top;
		}
	}
}
