// Stand-in for the game servers' shared state: accounts, players, room groups and rooms, fish
// types, mail and the web records, all in memory. One lock guards it; the servers take it per request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Servers
{
	public class Player
	{
		public int UserId, LoginId, Key, AlmsNumber = 3, Diamonds = 100;
		public string ProductId, Account, Password, Nick, UserToken, Proxy = "", PresentPwd = "", Phone = "", PhotoUrl = "";
		public double Money = 10000;
		public readonly Dictionary<int, int> Bag = new Dictionary<int, int>();
		public readonly HashSet<int> DrawnMail = new HashSet<int>();
		public Session Session;
		public Room Room;
		public int Seat = -1;
		public double Cost, Earn;
		/// <summary>Rocket bomb parts: a whole one is a rocket.</summary>
		public double Partbonus;
		/// <summary>A party jackpot prize not yet paid, and when it is due.</summary>
		public double Prize;
		public long PrizeDue;
	}

	public class LiveFish
	{
		public uint Sid;
		public int Type, Life = 10000;
		public bool Lightning;
		public long Spawn, Expires;
	}

	public class Room
	{
		public int Id, GroupId, RoomType = 3, GameId;
		public string Code = "";
		public double BetX;
		public readonly Player[] Seats = new Player[4];
		public readonly Dictionary<uint, LiveFish> Fish = new Dictionary<uint, LiveFish>();
		public readonly List<Player> Watchers = new List<Player>();
		public long NextBatch;
		public uint MatchId;
		/// <summary>A gold-coin challenge (GameId 2): who sets the bounty and who guesses it, the bounty and the guesses so far.</summary>
		public Player Setter, Guesser;
		public int Bounty, Guesses;
		/// <summary>A private room's settings, its owner and start (seconds), and what each joiner won less spent there before their last leaving.</summary>
		public int Mode, Duration, MinLimit, OwnerId, Begin;
		public double Charge;
		public readonly Dictionary<Player, double> Joined = new Dictionary<Player, double>();
		public IEnumerable<Player> Players { get { return Seats.Where(p => p != null).Concat(Watchers); } }
	}

	/// <summary>A fish a player bought into a room's group: what it cost, what the bullets at it earned
	/// and their bills; hunted once its life is shot away.</summary>
	public class Invested
	{
		public uint Id;
		public int Type, RoomId, Life = 10000, Time;
		public double BetX, Cost, Earn, CashBefore, CashAfter;
		public long NextHit;
		public Player Owner;
		public bool Hunted, Read, Watched;
		public readonly List<JsonObject> Hits = new List<JsonObject>();
	}

	/// <summary>A tournament: type 0 starts when its N places fill, 1 once at Start, 2 daily at Start's
	/// time; its fee and prize, who signed up, and while running its room and end (seconds).</summary>
	public class Tournament
	{
		public uint Id;
		public int Type, Fee, Bonus, N, Start, Ends;
		public Room Room;
		public readonly List<Player> Users = new List<Player>();
	}

	/// <summary>A private room's record at its end: each joiner's money change, best first.</summary>
	public class Combat
	{
		public int RoomId, Time;
		public Player Owner;
		public List<KeyValuePair<Player, double>> Rows;
	}

	public class World
	{
		public readonly object Lock = new object();
		public readonly Dictionary<string, Player> Accounts = new Dictionary<string, Player>();
		public readonly Dictionary<int, Room> Rooms = new Dictionary<int, Room>();
		/// <summary>The party jackpot's prize bills, newest first (act=clientbillgamehistory).</summary>
		public readonly List<JsonObject> Bills = new List<JsonObject>();
		public readonly List<Combat> Combats = new List<Combat>();
		/// <summary>The fish players bought, and their purchase bills (each with its buyer's UserId).</summary>
		public readonly List<Invested> Invested = new List<Invested>();
		public readonly List<JsonObject> Purchases = new List<JsonObject>();
		/// <summary>The tournaments, their prize winners (name, bonus) and each player's past places (with UserId).</summary>
		public readonly List<Tournament> Matches = new List<Tournament>();
		public readonly List<JsonObject> MatchWinners = new List<JsonObject>(), MatchHistory = new List<JsonObject>();
		/// <summary>Room groups: id, bet multiple (roomBetX), room type.</summary>
		public readonly List<Tuple<int, double, int>> Groups = new List<Tuple<int, double, int>>
		{
			Tuple.Create(0, 0.1, 3), Tuple.Create(1, 1.0, 3), Tuple.Create(2, 10.0, 3), Tuple.Create(3, 50.0, 3), Tuple.Create(4, 100.0, 3)
		};
		/// <summary>Fish types: name and multiple of the bet paid for a kill. 20 and up are bosses.</summary>
		public static readonly string[] FishNames = { "小丑鱼", "神仙鱼", "河豚", "灯笼鱼", "海龟", "蝴蝶鱼", "魔鬼鱼", "剑鱼", "章鱼", "海马",
			"比目鱼", "石斑鱼", "金枪鱼", "飞鱼", "电鳗", "鲨鱼", "锤头鲨", "蓝鲸", "金龙", "美人鱼", "金蟾", "龙王", "银鲨", "金鲨", "海神" };
		public static int FishCost(int type) { return type < 10 ? 2 + type : 10 + (type - 9) * 5; }

		/// <summary>The kill chance of a hit, in percent (a fixed rule the tests can count on).</summary>
		public int KillChance = 34;
		public readonly Random Rng = new Random(7);
		int nextUserId = 10001, nextLogin = 1;
		uint nextFish = 1;
		int nextRoom = 1;

		/// <summary>The system mail (op 1602): a reward is a prop type counted from 1 (1 diamonds), 0 for none.</summary>
		public readonly List<JsonObject> Mail = new List<JsonObject>();

		public World()
		{
			Mail.Add(new JsonObject { ["Id"] = 1, ["Title"] = "欢迎", ["Msg"] = "欢迎来到渔场，祝您满载而归。", ["BeginTime"] = NowSeconds(), ["ExType"] = 0, ["ExValue"] = 0 });
			Matches.Add(new Tournament { Id = 1, Type = 0, Fee = 100, Bonus = 1000, N = 2 });
			Matches.Add(new Tournament { Id = 2, Type = 1, Fee = 500, Bonus = 5000, N = 20, Start = NowSeconds() + 3600 });
			Mail.Add(new JsonObject { ["Id"] = 2, ["Title"] = "新手礼包", ["Msg"] = "送您20颗钻石，请查收。", ["BeginTime"] = NowSeconds(), ["ExType"] = 1, ["ExValue"] = 20 });
			foreach (var g in Groups)
				for (int n = 1; n <= 3; n++)
					Rooms[g.Item1 * 100 + n] = new Room { Id = g.Item1 * 100 + n, GroupId = g.Item1, BetX = g.Item2, RoomType = g.Item3 };
		}

		/// <summary>How fast the servers' clock runs against the real one (a test sets it for a sped-up player).</summary>
		public double ClockRate = 1;
		readonly long started = RealNs();
		static long RealNs() { return (DateTime.UtcNow.Ticks - DateTime.UnixEpoch.Ticks) * 100; }
		public long NowNs() { return started + (long)((RealNs() - started) * ClockRate); }
		public int NowSeconds() { return (int)(NowNs() / 1000000000); }

		/// <summary>The account under the product, created with this password on its first logon.</summary>
		public Player Logon(string productId, string account, string password, out string error)
		{
			error = null;
			if (string.IsNullOrEmpty(account)) { error = "account.invalid"; return null; }
			if (string.IsNullOrEmpty(password)) { error = "password.error"; return null; }
			Player p;
			if (!Accounts.TryGetValue(productId + account, out p))
			{
				p = new Player { UserId = nextUserId++, ProductId = productId, Account = account, Password = password, Nick = account };
				Accounts[productId + account] = p;
			}
			else if (p.Password != password && p.UserToken != password) { error = "password.error"; return null; }
			p.LoginId = nextLogin++;
			p.Key = Rng.Next(100000, 999999);
			return p;
		}

		public Player ById(int userId) { return Accounts.Values.FirstOrDefault(p => p.UserId == userId); }

		public uint NewFishId() { return nextFish++; }

		/// <summary>A new private room's id, and its 6-digit code that no open room has.</summary>
		public int NewRoomId() { return 10000 + nextRoom++; }
		public string NewCode()
		{
			string code;
			do code = Rng.Next(100000, 1000000).ToString(); while (Rooms.Values.Any(r => r.Code == code));
			return code;
		}

		public JsonArray FishTypes()
		{
			JsonArray a = new JsonArray();
			for (int i = 0; i < FishNames.Length; i++) a.Add(new JsonObject { ["ID"] = i, ["Name"] = FishNames[i], ["Cost"] = FishCost(i) });
			return a;
		}
	}
}
