// Stand-in for the game's server: in-memory implementation of the generated RainbowHeroesService.Iface
// (users, sessions, assets, stages, episode keys, friends, items, gifts, social requests, settings).
// Every answer is computed from what the clients sent before; starting values and tables come from settings.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading;
using com.eldaza.ph.gen;
using Thrift.Protocol;
using Thrift.Transport;

namespace GameServer
{
	public class ServerSettings
	{
		public int startCrystal = 10;
		public int startRainbow = 5;
		public int maxRainbow = 5;
		public int rainbowCoolTime = 1800;
		public int gateKeyInterval = 3600;
		public int gateKeysPerEpisode = 3;
		public int requestCoolTime = 86400;
		public int enableInviteReward = 1;
		public int enableCrystalGift = 1;
		public Dictionary<string, Product> products = new Dictionary<string, Product>();
		public Dictionary<string, Reward> rewards = new Dictionary<string, Reward>();
		public Dictionary<string, int> dailyRewards = new Dictionary<string, int>();
		public int maxLevelReward;
		public List<InviteReward> inviteRewards = new List<InviteReward>();
		public int invitePlayOnReward;
		public Dictionary<string, int> stageRewards = new Dictionary<string, int>();
		public Dictionary<string, int> crystalPacks = new Dictionary<string, int>();

		public class Product { public int price; public int amount; }
		public class Reward { public int crystal; public int rainbow; }
		public class InviteReward { public int count; public int reward; public int item; }

		public static ServerSettings Load(string path)
		{
			if (path == null || !File.Exists(path))
				return new ServerSettings();
			return JsonSerializer.Deserialize<ServerSettings>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true });
		}

		public Reward GetReward(int id)
		{
			Reward r;
			return rewards.TryGetValue(id.ToString(), out r) ? r : null;
		}
	}

	public class StageRecord
	{
		public int Id;
		public short StageNo;
		public int Score;
		public sbyte Star;
		public bool IsRewarded;
		public short PlayCount, PlayTime, ClearCount;
	}

	public class EpisodeKeyRecord
	{
		public int StartTime;
		public List<int> FriendIds = new List<int>();
		public int Bought;
	}

	public class User
	{
		public int Id;
		public string GameId, Password;
		public string SocialId = "0";
		public int Crystal, Rainbow, RainbowTime;
		public int UpgradeStar, StarInMaxLevel, MaxLevelRewardStar;
		public short TutorialStep, EpisodeOpenStep = 1, StageStep = 1, DailyVisitCount = 1;
		public int LastDailyRewardTime, LastLoginTime, Language = 1;
		public sbyte BgmOn = 1, EfmOn = 1, IntroPlayed, ReceivedMobileReward;
		public bool IsReview, IsLike;
		public string Country = string.Empty, OsVersion = string.Empty, DeviceToken = string.Empty;
		public int SessionCount;
		public Dictionary<int, StageRecord> Stages = new Dictionary<int, StageRecord>();
		public Dictionary<int, EpisodeKeyRecord> Keys = new Dictionary<int, EpisodeKeyRecord>();
		public List<OwnedItemP> Items = new List<OwnedItemP>();
		public List<string> Invited = new List<string>();
		public HashSet<string> Taken = new HashSet<string>();
	}

	public class Gift
	{
		public int GiftId, SenderId, ReceiverId, RewardId, ProductId, ScriptId, SendTime;
		public short Amount;
		public bool Received;
	}

	public class SocialRequest
	{
		public int SenderId, Code, Time;
		public short EpisodeNo;
		public string To;
	}

	public class GameService : RainbowHeroesService.Iface
	{
		const int kGiftRainbowForDaily = 4001001;
		const int kRequestGateKey = 4002002;

		public readonly ServerSettings Settings;
		public readonly Dictionary<int, User> Users = new Dictionary<int, User>();
		public readonly List<Gift> Gifts = new List<Gift>();
		public readonly List<SocialRequest> Requests = new List<SocialRequest>();
		public readonly HashSet<string> Orders = new HashSet<string>();
		public int ClockOffset;
		public bool Verbose;
		public Action<string> Log = s => Console.WriteLine(s);

		int mNextUserId = 1001, mNextRecordId = 1, mFailCode, mFailCount;
		string mFailMsg;
		readonly RainbowHeroesService.Processor mProcessor;

		public GameService(ServerSettings settings)
		{
			Settings = settings ?? new ServerSettings();
			mProcessor = new RainbowHeroesService.Processor(this);
		}

		// One Thrift call: body in, reply bytes out.
		public byte[] Handle(byte[] body)
		{
			lock (this)
			{
				TMemoryBuffer outBuf = new TMemoryBuffer();
				mProcessor.Process(new TBinaryProtocol(new TMemoryBuffer(body)), new TBinaryProtocol(outBuf));
				return outBuf.GetBuffer();
			}
		}

		// The next count calls throw RHException(code). -10900 reads the wait seconds after the last '-'.
		public void FailNext(int code, int count, string msg = null)
		{
			lock (this)
			{
				mFailCode = code;
				mFailCount = count;
				mFailMsg = msg ?? (code == -10900 ? "maintenance-300" : "error " + code);
			}
		}

		public int Now { get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ClockOffset; } }

		public User FindUser(int id)
		{
			User u;
			lock (this) return Users.TryGetValue(id, out u) ? u : null;
		}

		public User FindBySocialId(string socialId)
		{
			if (string.IsNullOrEmpty(socialId) || socialId == "0")
				return null;
			lock (this) return Users.Values.FirstOrDefault(u => u.SocialId == socialId);
		}

		void Enter(HeaderP header = null, [CallerMemberName] string method = null)
		{
			if (Verbose)
				Log("[server] " + method + (header != null ? " header.Id=" + header.Id : string.Empty));
			if (mFailCount > 0)
			{
				mFailCount--;
				throw new RHException { Id = header != null ? header.Id : 0, ErrorCode = mFailCode, ErrorMsg = mFailMsg };
			}
		}

		static RHException Error(int code, string msg)
		{
			return new RHException { ErrorCode = code, ErrorMsg = msg };
		}

		RHException NotServed([CallerMemberName] string method = null)
		{
			return Error(-9999, "not served: " + method);
		}

		User Get(HeaderP header, int id)
		{
			if (id <= 0 && header != null)
				id = header.Id;
			User u = FindUser(id);
			if (u == null)
				throw Error(-9999, "unknown user " + id);
			return u;
		}

		static DateTime Day(int unixTime)
		{
			return DateTimeOffset.FromUnixTimeSeconds(unixTime).UtcDateTime.AddHours(9).Date;
		}

		static short Short(int v)
		{
			return (short)Math.Clamp(v, short.MinValue, short.MaxValue);
		}

		static short ProductType(int productId)
		{
			return (short)(productId / 10000 % 100);
		}

		void GrantReward(User u, int rewardId)
		{
			ServerSettings.Reward r = Settings.GetReward(rewardId);
			if (r == null)
				return;
			u.Crystal += r.crystal;
			u.Rainbow += r.rainbow;
		}

		void Link(User u, string socialId)
		{
			if (string.IsNullOrEmpty(socialId) || socialId == "0")
				return;
			foreach (User other in Users.Values)
				if (other != u && other.SocialId == socialId)
					other.SocialId = "0";
			u.SocialId = socialId;
		}

		EpisodeKeyRecord Key(User u, int ep)
		{
			EpisodeKeyRecord k;
			if (!u.Keys.TryGetValue(ep, out k))
			{
				k = new EpisodeKeyRecord { StartTime = Now };
				u.Keys[ep] = k;
			}
			return k;
		}

		StageP ToStageP(StageRecord s)
		{
			return new StageP { Id = s.Id, StageNo = s.StageNo, Score = s.Score, Star = s.Star, IsRewarded = s.IsRewarded, PlayCount = s.PlayCount, PlayTime = s.PlayTime, ClearCount = s.ClearCount };
		}

		UserP ToUserP(User u)
		{
			long social;
			long.TryParse(u.SocialId, out social);
			return new UserP
			{
				Id = u.Id, SocialPlatformId = social, TutorialStep = u.TutorialStep, EpisodeOpenStep = u.EpisodeOpenStep, StageStep = u.StageStep,
				DailyVisitCount = u.DailyVisitCount, LastDailyRewardTime = u.LastDailyRewardTime, LastLoginTime = u.LastLoginTime, Language = u.Language,
				BgmOn = u.BgmOn, EfmOn = u.EfmOn, IntroPlayed = u.IntroPlayed, ReceivedMobileReward = u.ReceivedMobileReward,
				EnableInviteReward = (sbyte)Settings.enableInviteReward, EnableCrystalGift = (sbyte)Settings.enableCrystalGift,
				IsReview = u.IsReview, IsLike = u.IsLike, IsFreeCrystal = false, Country = u.Country ?? string.Empty
			};
		}

		// --- session and account ---

		public sbyte endRequest(HeaderP headerP)
		{
			Enter(headerP);
			return 1;
		}

		public int loadServerDateTime(string appVersion)
		{
			Enter();
			return Now;
		}

		// source is JSON {user_id, device_user_id, user_pw, issued_at}; an unknown account gets a header with Id 0.
		public HeaderP loadSession(UserIdType type, string source, EnvironmentType environment)
		{
			Enter();
			string userId = null, userPw = null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(source ?? "{}"))
				{
					JsonElement e;
					if (doc.RootElement.TryGetProperty("user_id", out e)) userId = e.ToString();
					if (doc.RootElement.TryGetProperty("user_pw", out e)) userPw = e.ToString();
				}
			}
			catch (JsonException)
			{
				throw Error(-9999, "bad session source");
			}
			User u = type == UserIdType.FACEBOOK
				? FindBySocialId(userId)
				: Users.Values.FirstOrDefault(x => x.GameId == userId && x.Password == userPw);
			HeaderP header = new HeaderP { Id = u != null ? u.Id : 0, RequestCounter = 0, PlatformType = PlatformType.ANDROID, AppVersion = string.Empty, MethodName = "loadSession" };
			if (u != null)
				u.SessionCount++;
			return header;
		}

		public NewUserP saveNewUser(UserIdType type, PlatformType platformType, string socialPlatformId)
		{
			Enter();
			int now = Now;
			User u = new User
			{
				Id = mNextUserId++, Password = Guid.NewGuid().ToString("N").Substring(0, 16),
				Crystal = Settings.startCrystal, Rainbow = Settings.startRainbow, RainbowTime = now,
				LastLoginTime = now, LastDailyRewardTime = now
			};
			u.GameId = u.Id.ToString();
			Users[u.Id] = u;
			Link(u, socialPlatformId);
			return new NewUserP { GameId = u.GameId, GameIdPw = u.Password };
		}

		public sbyte isFacebookIdLinked(HeaderP headerP, int id, string socialPlatformId)
		{
			Enter(headerP);
			return (sbyte)(FindBySocialId(socialPlatformId) != null ? 1 : 0);
		}

		public sbyte saveFacebookConnectInfo(HeaderP headerP, int id, string socialPlatformId)
		{
			Enter(headerP);
			Link(Get(headerP, id), socialPlatformId);
			return 1;
		}

		public sbyte saveDeviceToken(HeaderP headerP, int id, string deviceToken)
		{
			Enter(headerP);
			Get(headerP, id).DeviceToken = deviceToken ?? string.Empty;
			return 1;
		}

		// A login on a new day (UTC+9) counts one more daily visit.
		public UserP loadUser(HeaderP headerP, int id, string ipAddress, string osVersion)
		{
			Enter(headerP);
			User u = Get(headerP, id);
			int now = Now;
			if (Day(now) != Day(u.LastLoginTime))
				u.DailyVisitCount++;
			u.LastLoginTime = now;
			u.OsVersion = osVersion ?? string.Empty;
			return ToUserP(u);
		}

		public sbyte updateUserSettings(HeaderP headerP, int id, int language, sbyte bgmOn, sbyte efmOn, sbyte introPlayed)
		{
			Enter(headerP);
			User u = Get(headerP, id);
			u.Language = language;
			u.BgmOn = bgmOn;
			u.EfmOn = efmOn;
			u.IntroPlayed = introPlayed;
			return 1;
		}

		public AssetStateP loadAssetState(HeaderP headerP, int id)
		{
			Enter(headerP);
			User u = Get(headerP, id);
			return new AssetStateP { Crystal = Short(u.Crystal), UpgradeStar = Short(u.UpgradeStar), StarInMaxLevel = Short(u.StarInMaxLevel) };
		}

		// --- friends and scores ---

		public List<FriendP> loadFriends(HeaderP headerP, int id, List<string> socialPlatformIds)
		{
			Enter(headerP);
			List<FriendP> list = new List<FriendP>();
			if (socialPlatformIds == null)
				return list;
			foreach (string social in socialPlatformIds.Distinct())
			{
				User f = FindBySocialId(social);
				long sid;
				if (f == null || !long.TryParse(f.SocialId, out sid))
					continue;
				list.Add(new FriendP { Id = f.Id, SocialPlatformId = sid, EpisodeOpenStep = f.EpisodeOpenStep, StageStep = f.StageStep });
			}
			return list;
		}

		public List<OwnedItemP> loadOwnedItems(HeaderP headerP, int id, bool isEquipped, List<short> types)
		{
			Enter(headerP);
			return Get(headerP, id).Items
				.Where(i => (!isEquipped || i.IsEquipped) && (types == null || types.Count == 0 || types.Contains(ProductType(i.ModelId))))
				.Select(i => new OwnedItemP { Id = i.Id, ModelId = i.ModelId, Amount = i.Amount, IsEquipped = i.IsEquipped }).ToList();
		}

		public List<StageP> loadStageHistory(HeaderP headerP, int id)
		{
			Enter(headerP);
			return Get(headerP, id).Stages.Values.OrderBy(s => s.StageNo).Select(ToStageP).ToList();
		}

		// The player's and the given friends' scores on one stage (StageP.Id = the player's game id).
		public List<StageP> loadStageScoreHistory(HeaderP headerP, int id, List<int> friendIds, StageP stageP)
		{
			Enter(headerP);
			User me = Get(headerP, id);
			List<int> ids = new List<int> { me.Id };
			if (friendIds != null)
				ids.AddRange(friendIds.Where(f => !ids.Contains(f)));
			List<StageP> list = new List<StageP>();
			foreach (int uid in ids)
			{
				User u = FindUser(uid);
				StageRecord s;
				if (u != null && stageP != null && u.Stages.TryGetValue(stageP.StageNo, out s) && s.Score > 0)
					list.Add(new StageP { Id = u.Id, StageNo = s.StageNo, Score = s.Score, Star = s.Star });
			}
			return list;
		}

		// --- social requests, gifts, invites ---

		public List<string> loadSocialRequestHistory(HeaderP headerP, int id, int requestCode)
		{
			Enter(headerP);
			User u = Get(headerP, id);
			int since = Now - Settings.requestCoolTime;
			return Requests.Where(r => r.SenderId == u.Id && r.Code == requestCode && r.Time > since).Select(r => r.To).Distinct().ToList();
		}

		public sbyte updateSocialRequestHistory(HeaderP headerP, int id, int requestCode, short episodeNo, List<string> socialPlatformIds, List<string> inviteTokens)
		{
			Enter(headerP);
			User u = Get(headerP, id);
			int now = Now;
			foreach (string to in (socialPlatformIds ?? new List<string>()).Concat(inviteTokens ?? new List<string>()))
				Requests.Add(new SocialRequest { SenderId = u.Id, Code = requestCode, EpisodeNo = episodeNo, To = to, Time = now });
			return 1;
		}

		// The player accepted senderId's request: a daily rainbow gift gives the player a rainbow (once a day per sender);
		// a gate-key request gives the sender one key from the player for the episode asked. Answers the codes granted.
		public List<int> requestSocialRequestReward(HeaderP headerP, int id, int senderId, int requestCode)
		{
			Enter(headerP);
			User me = Get(headerP, id);
			User sender = FindUser(senderId);
			List<int> granted = new List<int>();
			if (requestCode == kGiftRainbowForDaily)
			{
				if (me.Taken.Add("rainbow:" + senderId + ":" + Day(Now).ToString("yyyyMMdd")))
				{
					me.Rainbow += 1;
					granted.Add(requestCode);
				}
			}
			else if (requestCode == kRequestGateKey && sender != null)
			{
				SocialRequest asked = Requests.LastOrDefault(r => r.SenderId == senderId && r.Code == requestCode && r.To == me.SocialId);
				int ep = asked != null && asked.EpisodeNo > 0 ? asked.EpisodeNo : sender.EpisodeOpenStep + 1;
				EpisodeKeyRecord k = Key(sender, ep);
				if (!k.FriendIds.Contains(me.Id) && k.FriendIds.Count + k.Bought < Settings.gateKeysPerEpisode)
				{
					k.FriendIds.Add(me.Id);
					granted.Add(requestCode);
				}
			}
			return granted;
		}

		public List<GiftP> loadGiftHistory(HeaderP headerP, int id, GiftType giftType)
		{
			Enter(headerP);
			User u = Get(headerP, id);
			return Gifts.Where(g => giftType == GiftType.SEND ? g.SenderId == u.Id : g.ReceiverId == u.Id)
				.Select(g => new GiftP
				{
					GiftId = g.GiftId, SenderId = g.SenderId, ReceiverId = g.ReceiverId, RewardId = g.RewardId, ProductId = g.ProductId,
					Amount = g.Amount, ScriptId = g.ScriptId, IsReceive = (sbyte)(g.Received ? 1 : 0), SendTime = g.SendTime
				}).ToList();
		}

		// Claims a gift: its crystals (Amount) and reward go to the receiver, once.
		public sbyte updateGiftHistory(HeaderP headerP, int id, int giftId)
		{
			Enter(headerP);
			User u = Get(headerP, id);
			Gift g = Gifts.FirstOrDefault(x => x.GiftId == giftId && x.ReceiverId == u.Id);
			if (g == null || g.Received)
				return 0;
			g.Received = true;
			u.Crystal += g.Amount;
			GrantReward(u, g.RewardId);
			return 1;
		}

		// New invitees count toward the invite milestones; each milestone passed grants its reward (and item).
		// A single-friend invite (play-on) also gets the play-on reward.
		public List<int> inviteFriends(HeaderP headerP, int id, List<string> inviteTokens)
		{
			Enter(headerP);
			User u = Get(headerP, id);
			List<int> rewards = new List<int>();
			if (inviteTokens == null)
				return rewards;
			int before = u.Invited.Count;
			foreach (string t in inviteTokens)
				if (!u.Invited.Contains(t))
					u.Invited.Add(t);
			int after = u.Invited.Count;
			if (Settings.enableInviteReward <= 0)
				return rewards;
			foreach (ServerSettings.InviteReward ir in Settings.inviteRewards)
			{
				if (before < ir.count && after >= ir.count)
				{
					rewards.Add(ir.reward);
					GrantReward(u, ir.reward);
					if (ir.item > 0 && !u.Items.Any(i => i.ModelId == ir.item))
						u.Items.Add(new OwnedItemP { Id = mNextRecordId++, ModelId = ir.item, Amount = 1, IsEquipped = true });
				}
			}
			if (inviteTokens.Count == 1 && Settings.invitePlayOnReward > 0)
			{
				rewards.Add(Settings.invitePlayOnReward);
				GrantReward(u, Settings.invitePlayOnReward);
			}
			return rewards;
		}

		public List<string> loadInvitedFriends(HeaderP headerP, int id)
		{
			Enter(headerP);
			return new List<string>(Get(headerP, id).Invited);
		}

		// --- purchases ---

		public sbyte buyCrystal(HeaderP headerP, int id, int inAppPurchaseId, int friendId)
		{
			Enter(headerP);
			throw NotServed();
		}

		// Adds the crystals of the pack the SKU's last number names (crystalPacks: com...item.55 = 66); a "gift" SKU goes to friendId as a gift.
		// A transaction id seen before is refused (0), and so is a receipt the store didn't sign (the billing stand-in's
		// signature is the base64 SHA-256 of the receipt JSON) or one for another order or product.
		public sbyte buyCrystalMobile(HeaderP headerP, PlatformType platformType, int id, int friendId, string productId, string transId, string receipt, string signature)
		{
			Enter(headerP);
			User u = Get(headerP, id);
			if (!StoreReceiptValid(productId, transId, receipt, signature))
				return 0;
			int crystals = 0;
			string last = (productId ?? string.Empty).Split('.', '_').LastOrDefault(p => p.Length > 0 && p.All(char.IsDigit));
			if (last == null || !Settings.crystalPacks.TryGetValue(last, out crystals) || crystals <= 0)
				return 0;
			if (!string.IsNullOrEmpty(transId) && !Orders.Add(transId))
				return 0;
			User friend = FindUser(friendId);
			if (productId.Contains("gift") && friend != null && friend != u)
				Gifts.Add(new Gift { GiftId = mNextRecordId++, SenderId = u.Id, ReceiverId = friend.Id, Amount = Short(crystals), SendTime = Now });
			else
				u.Crystal += crystals;
			return 1;
		}

		static bool StoreReceiptValid(string productId, string transId, string receipt, string signature)
		{
			if (string.IsNullOrEmpty(receipt) || signature != Convert.ToBase64String(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(receipt))))
				return false;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(receipt))
				{
					JsonElement order, product;
					return doc.RootElement.TryGetProperty("orderId", out order) && order.GetString() == transId
						&& doc.RootElement.TryGetProperty("productId", out product) && product.GetString() == productId;
				}
			}
			catch (Exception e) when (e is JsonException || e is InvalidOperationException)
			{
				return false;
			}
		}

		// Spends the product's price; rainbow products add rainbows, gate-key products add keys to the next gate.
		public sbyte buyItem(HeaderP headerP, PlatformType platformType, int id, int productId)
		{
			Enter(headerP);
			User u = Get(headerP, id);
			ServerSettings.Product p;
			if (!Settings.products.TryGetValue(productId.ToString(), out p) || u.Crystal < p.price)
				return 0;
			u.Crystal -= p.price;
			switch (ProductType(productId))
			{
				case 1:
				case 11:
					u.Rainbow += p.amount;
					break;
				case 4:
					Key(u, u.EpisodeOpenStep + 1).Bought += p.amount;
					break;
			}
			return 1;
		}

		// Buys quantity hero-level stars at the product's per-star price. A refusal is an error (-9999): the client
		// counts any answer as done and spends the crystals itself.
		public sbyte buyItemQuantity(HeaderP headerP, PlatformType platformType, int id, int productId, int quantity)
		{
			Enter(headerP);
			User u = Get(headerP, id);
			ServerSettings.Product p;
			if (quantity <= 0 || !Settings.products.TryGetValue(productId.ToString(), out p) || u.Crystal < p.price * quantity)
				throw Error(-9999, "cannot buy " + quantity + " of " + productId);
			u.Crystal -= p.price * quantity;
			int stars = u.Stages.Values.Where(s => s.Score > 0).Sum(s => s.Star);
			u.UpgradeStar = Math.Max(u.UpgradeStar, stars + quantity);
			return 1;
		}

		public List<int> requestFreeCrystalReward(HeaderP headerP, int id)
		{
			Enter(headerP);
			throw NotServed();
		}

		public sbyte checkOrderHistoryByRequestId(HeaderP headerP, string requestId)
		{
			Enter(headerP);
			return (sbyte)(requestId != null && Orders.Contains(requestId) ? 1 : 0);
		}

		// --- rewards and flags ---

		public sbyte updateReviewState(HeaderP headerP, int id)
		{
			Enter(headerP);
			Get(headerP, id).IsReview = true;
			return 1;
		}

		public sbyte updateLikeState(HeaderP headerP, int id)
		{
			Enter(headerP);
			Get(headerP, id).IsLike = true;
			return 1;
		}

		// Once a day (UTC+9): the reward for the current daily visit count ("-1" = any other day; day 1 has none).
		public List<int> requestDailyBonusReward(HeaderP headerP, int id)
		{
			Enter(headerP);
			User u = Get(headerP, id);
			int now = Now;
			List<int> granted = new List<int>();
			if (Day(now) == Day(u.LastDailyRewardTime))
				return granted;
			u.LastDailyRewardTime = now;
			int rewardId;
			if (u.DailyVisitCount > 1 && (Settings.dailyRewards.TryGetValue(u.DailyVisitCount.ToString(), out rewardId) || Settings.dailyRewards.TryGetValue("-1", out rewardId)))
			{
				GrantReward(u, rewardId);
				granted.Add(rewardId);
			}
			return granted;
		}

		// Once per star count reached at max level. A repeat is an error (-9999): the client takes any list as the
		// reward granted and adds its crystals.
		public List<int> requestMaxLevelReward(HeaderP headerP, int id, short star)
		{
			Enter(headerP);
			User u = Get(headerP, id);
			List<int> granted = new List<int>();
			if (star <= u.MaxLevelRewardStar)
				throw Error(-9999, "max-level reward already taken at " + star + " stars");
			u.MaxLevelRewardStar = star;
			if (u.StarInMaxLevel == 0)
				u.StarInMaxLevel = star;
			GrantReward(u, Settings.maxLevelReward);
			granted.Add(Settings.maxLevelReward);
			return granted;
		}

		public sbyte requestOpenEpisode(HeaderP headerP, int id)
		{
			Enter(headerP);
			User u = Get(headerP, id);
			u.EpisodeOpenStep++;
			return 1;
		}

		// Keys for a gate: friends' ids, then one 0 per bought key and per gateKeyInterval elapsed, up to the
		// episode's need; Time = seconds to the next timed key, -1 when full.
		public EpisodeKeyP loadEpisodeKey(HeaderP headerP, int id, short episodeNo)
		{
			Enter(headerP);
			User u = Get(headerP, id);
			EpisodeKeyRecord k = Key(u, episodeNo);
			int need = Settings.gateKeysPerEpisode, interval = Math.Max(1, Settings.gateKeyInterval);
			int elapsed = Math.Max(0, Now - k.StartTime);
			List<int> keys = new List<int>(k.FriendIds);
			int zeros = k.Bought + elapsed / interval;
			for (int i = 0; i < zeros && keys.Count < need; i++)
				keys.Add(0);
			if (keys.Count > need)
				keys.RemoveRange(need, keys.Count - need);
			return new EpisodeKeyP { ResultList = keys, Time = keys.Count >= need ? -1 : interval - elapsed % interval };
		}

		public GameResultP updateGameModeState(HeaderP headerP, int id, GameModeStateP gameModeStateP)
		{
			Enter(headerP);
			throw NotServed();
		}

		public sbyte logPlayHistory(HeaderP headerP, int id, string host, string json)
		{
			Enter(headerP);
			Log("[play log] " + id + " " + host + " " + json);
			return 1;
		}

		public sbyte logActiveUser(HeaderP headerP, int id, string osVersion)
		{
			Enter(headerP);
			Get(headerP, id).OsVersion = osVersion ?? string.Empty;
			return 1;
		}

		public sbyte logActiveUserCountry(HeaderP headerP, int id, string osVersion, string country)
		{
			Enter(headerP);
			User u = Get(headerP, id);
			u.OsVersion = osVersion ?? string.Empty;
			u.Country = country ?? string.Empty;
			return 1;
		}

		// Rainbows come back one per rainbowCoolTime up to maxRainbow; Time = seconds to the next one (0 when full).
		public RainbowStateP updateRainbowState(HeaderP headerP, int id)
		{
			Enter(headerP);
			User u = Get(headerP, id);
			int now = Now, cool = Math.Max(1, Settings.rainbowCoolTime);
			if (u.Rainbow >= Settings.maxRainbow)
				u.RainbowTime = now;
			else
			{
				int add = Math.Max(0, now - u.RainbowTime) / cool;
				u.Rainbow = Math.Min(Settings.maxRainbow, u.Rainbow + add);
				u.RainbowTime = u.Rainbow >= Settings.maxRainbow ? now : u.RainbowTime + add * cool;
			}
			return new RainbowStateP { Rainbow = Short(u.Rainbow), Time = u.Rainbow >= Settings.maxRainbow ? 0 : cool - (now - u.RainbowTime) };
		}

		// Merges the stages sent (best score and star; counts added); a stage newly marked rewarded pays its stage reward.
		// Answers all the player's stages, the steps, the gate-key time, the server time and the crystals.
		public SyncDataP synchronizeUserData(HeaderP headerP, int id, SyncDataP syncDataP, short requestStageNo)
		{
			Enter(headerP);
			User u = Get(headerP, id);
			if (syncDataP != null)
			{
				if (syncDataP.StageList != null)
				{
					foreach (StageP sp in syncDataP.StageList)
					{
						StageRecord s;
						if (!u.Stages.TryGetValue(sp.StageNo, out s))
						{
							s = new StageRecord { Id = mNextRecordId++, StageNo = sp.StageNo };
							u.Stages[sp.StageNo] = s;
						}
						s.Score = Math.Max(s.Score, sp.Score);
						s.Star = Math.Max(s.Star, sp.Star);
						s.PlayCount = Short(s.PlayCount + sp.PlayCount);
						s.ClearCount = Short(s.ClearCount + sp.ClearCount);
						if (sp.PlayTime > 0)
							s.PlayTime = sp.PlayTime;
						if (sp.IsRewarded && !s.IsRewarded)
						{
							s.IsRewarded = true;
							int rewardId;
							if (Settings.stageRewards.TryGetValue(s.StageNo.ToString(), out rewardId))
								GrantReward(u, rewardId);
						}
					}
				}
				u.EpisodeOpenStep = Math.Max(u.EpisodeOpenStep, syncDataP.EpisodeOpenStep);
				u.StageStep = Math.Max(u.StageStep, syncDataP.StageStep);
				StageRecord lastClear = u.Stages.Values.Where(s => s.Score > 0).OrderBy(s => s.StageNo).LastOrDefault();
				if (syncDataP.GateKeyTime > 0 && lastClear != null && lastClear.StageNo % 25 == 0)
				{
					int ep = lastClear.StageNo / 25 + 1;
					if (!u.Keys.ContainsKey(ep))
						u.Keys[ep] = new EpisodeKeyRecord { StartTime = syncDataP.GateKeyTime };
				}
			}
			SyncDataP answer = new SyncDataP
			{
				EpisodeOpenStep = u.EpisodeOpenStep, StageStep = u.StageStep, ServerDateTime = Now, Crystal = Short(u.Crystal),
				GateKeyTime = syncDataP != null ? syncDataP.GateKeyTime : 0
			};
			if (u.Stages.Count > 0)
				answer.StageList = u.Stages.Values.OrderBy(s => s.StageNo).Select(ToStageP).ToList();
			return answer;
		}

		// --- asynchronous forms (the Processor uses the synchronous ones): run at once, End_ hands back the result ---

		class Done : IAsyncResult
		{
			public object Result;
			public Exception Error;
			public object AsyncState { get; set; }
			public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
			public bool CompletedSynchronously { get { return true; } }
			public bool IsCompleted { get { return true; } }
		}

		static IAsyncResult Begin(AsyncCallback callback, object state, Func<object> call)
		{
			Done d = new Done { AsyncState = state };
			try { d.Result = call(); }
			catch (Exception ex) { d.Error = ex; }
			if (callback != null)
				callback(d);
			return d;
		}

		static T End<T>(IAsyncResult asyncResult)
		{
			Done d = (Done)asyncResult;
			if (d.Error != null)
				throw d.Error;
			return (T)d.Result;
		}

		public IAsyncResult Begin_endRequest(AsyncCallback callback, object state, HeaderP headerP) { return Begin(callback, state, () => endRequest(headerP)); }
		public sbyte End_endRequest(IAsyncResult asyncResult) { return End<sbyte>(asyncResult); }
		public IAsyncResult Begin_loadServerDateTime(AsyncCallback callback, object state, string appVersion) { return Begin(callback, state, () => loadServerDateTime(appVersion)); }
		public int End_loadServerDateTime(IAsyncResult asyncResult) { return End<int>(asyncResult); }
		public IAsyncResult Begin_loadSession(AsyncCallback callback, object state, UserIdType type, string source, EnvironmentType environment) { return Begin(callback, state, () => loadSession(type, source, environment)); }
		public HeaderP End_loadSession(IAsyncResult asyncResult) { return End<HeaderP>(asyncResult); }
		public IAsyncResult Begin_saveNewUser(AsyncCallback callback, object state, UserIdType type, PlatformType platformType, string socialPlatformId) { return Begin(callback, state, () => saveNewUser(type, platformType, socialPlatformId)); }
		public NewUserP End_saveNewUser(IAsyncResult asyncResult) { return End<NewUserP>(asyncResult); }
		public IAsyncResult Begin_isFacebookIdLinked(AsyncCallback callback, object state, HeaderP headerP, int id, string socialPlatformId) { return Begin(callback, state, () => isFacebookIdLinked(headerP, id, socialPlatformId)); }
		public sbyte End_isFacebookIdLinked(IAsyncResult asyncResult) { return End<sbyte>(asyncResult); }
		public IAsyncResult Begin_saveFacebookConnectInfo(AsyncCallback callback, object state, HeaderP headerP, int id, string socialPlatformId) { return Begin(callback, state, () => saveFacebookConnectInfo(headerP, id, socialPlatformId)); }
		public sbyte End_saveFacebookConnectInfo(IAsyncResult asyncResult) { return End<sbyte>(asyncResult); }
		public IAsyncResult Begin_saveDeviceToken(AsyncCallback callback, object state, HeaderP headerP, int id, string deviceToken) { return Begin(callback, state, () => saveDeviceToken(headerP, id, deviceToken)); }
		public sbyte End_saveDeviceToken(IAsyncResult asyncResult) { return End<sbyte>(asyncResult); }
		public IAsyncResult Begin_loadUser(AsyncCallback callback, object state, HeaderP headerP, int id, string ipAddress, string osVersion) { return Begin(callback, state, () => loadUser(headerP, id, ipAddress, osVersion)); }
		public UserP End_loadUser(IAsyncResult asyncResult) { return End<UserP>(asyncResult); }
		public IAsyncResult Begin_updateUserSettings(AsyncCallback callback, object state, HeaderP headerP, int id, int language, sbyte bgmOn, sbyte efmOn, sbyte introPlayed) { return Begin(callback, state, () => updateUserSettings(headerP, id, language, bgmOn, efmOn, introPlayed)); }
		public sbyte End_updateUserSettings(IAsyncResult asyncResult) { return End<sbyte>(asyncResult); }
		public IAsyncResult Begin_loadAssetState(AsyncCallback callback, object state, HeaderP headerP, int id) { return Begin(callback, state, () => loadAssetState(headerP, id)); }
		public AssetStateP End_loadAssetState(IAsyncResult asyncResult) { return End<AssetStateP>(asyncResult); }
		public IAsyncResult Begin_loadFriends(AsyncCallback callback, object state, HeaderP headerP, int id, List<string> socialPlatformIds) { return Begin(callback, state, () => loadFriends(headerP, id, socialPlatformIds)); }
		public List<FriendP> End_loadFriends(IAsyncResult asyncResult) { return End<List<FriendP>>(asyncResult); }
		public IAsyncResult Begin_loadOwnedItems(AsyncCallback callback, object state, HeaderP headerP, int id, bool isEquipped, List<short> types) { return Begin(callback, state, () => loadOwnedItems(headerP, id, isEquipped, types)); }
		public List<OwnedItemP> End_loadOwnedItems(IAsyncResult asyncResult) { return End<List<OwnedItemP>>(asyncResult); }
		public IAsyncResult Begin_loadStageHistory(AsyncCallback callback, object state, HeaderP headerP, int id) { return Begin(callback, state, () => loadStageHistory(headerP, id)); }
		public List<StageP> End_loadStageHistory(IAsyncResult asyncResult) { return End<List<StageP>>(asyncResult); }
		public IAsyncResult Begin_loadStageScoreHistory(AsyncCallback callback, object state, HeaderP headerP, int id, List<int> friendIds, StageP stageP) { return Begin(callback, state, () => loadStageScoreHistory(headerP, id, friendIds, stageP)); }
		public List<StageP> End_loadStageScoreHistory(IAsyncResult asyncResult) { return End<List<StageP>>(asyncResult); }
		public IAsyncResult Begin_loadSocialRequestHistory(AsyncCallback callback, object state, HeaderP headerP, int id, int requestCode) { return Begin(callback, state, () => loadSocialRequestHistory(headerP, id, requestCode)); }
		public List<string> End_loadSocialRequestHistory(IAsyncResult asyncResult) { return End<List<string>>(asyncResult); }
		public IAsyncResult Begin_updateSocialRequestHistory(AsyncCallback callback, object state, HeaderP headerP, int id, int requestCode, short episodeNo, List<string> socialPlatformIds, List<string> inviteTokens) { return Begin(callback, state, () => updateSocialRequestHistory(headerP, id, requestCode, episodeNo, socialPlatformIds, inviteTokens)); }
		public sbyte End_updateSocialRequestHistory(IAsyncResult asyncResult) { return End<sbyte>(asyncResult); }
		public IAsyncResult Begin_requestSocialRequestReward(AsyncCallback callback, object state, HeaderP headerP, int id, int senderId, int requestCode) { return Begin(callback, state, () => requestSocialRequestReward(headerP, id, senderId, requestCode)); }
		public List<int> End_requestSocialRequestReward(IAsyncResult asyncResult) { return End<List<int>>(asyncResult); }
		public IAsyncResult Begin_loadGiftHistory(AsyncCallback callback, object state, HeaderP headerP, int id, GiftType giftType) { return Begin(callback, state, () => loadGiftHistory(headerP, id, giftType)); }
		public List<GiftP> End_loadGiftHistory(IAsyncResult asyncResult) { return End<List<GiftP>>(asyncResult); }
		public IAsyncResult Begin_updateGiftHistory(AsyncCallback callback, object state, HeaderP headerP, int id, int giftId) { return Begin(callback, state, () => updateGiftHistory(headerP, id, giftId)); }
		public sbyte End_updateGiftHistory(IAsyncResult asyncResult) { return End<sbyte>(asyncResult); }
		public IAsyncResult Begin_buyCrystal(AsyncCallback callback, object state, HeaderP headerP, int id, int inAppPurchaseId, int friendId) { return Begin(callback, state, () => buyCrystal(headerP, id, inAppPurchaseId, friendId)); }
		public sbyte End_buyCrystal(IAsyncResult asyncResult) { return End<sbyte>(asyncResult); }
		public IAsyncResult Begin_buyCrystalMobile(AsyncCallback callback, object state, HeaderP headerP, PlatformType platformType, int id, int friendId, string productId, string transId, string receipt, string signature) { return Begin(callback, state, () => buyCrystalMobile(headerP, platformType, id, friendId, productId, transId, receipt, signature)); }
		public sbyte End_buyCrystalMobile(IAsyncResult asyncResult) { return End<sbyte>(asyncResult); }
		public IAsyncResult Begin_buyItem(AsyncCallback callback, object state, HeaderP headerP, PlatformType platformType, int id, int productId) { return Begin(callback, state, () => buyItem(headerP, platformType, id, productId)); }
		public sbyte End_buyItem(IAsyncResult asyncResult) { return End<sbyte>(asyncResult); }
		public IAsyncResult Begin_buyItemQuantity(AsyncCallback callback, object state, HeaderP headerP, PlatformType platformType, int id, int productId, int quantity) { return Begin(callback, state, () => buyItemQuantity(headerP, platformType, id, productId, quantity)); }
		public sbyte End_buyItemQuantity(IAsyncResult asyncResult) { return End<sbyte>(asyncResult); }
		public IAsyncResult Begin_requestFreeCrystalReward(AsyncCallback callback, object state, HeaderP headerP, int id) { return Begin(callback, state, () => requestFreeCrystalReward(headerP, id)); }
		public List<int> End_requestFreeCrystalReward(IAsyncResult asyncResult) { return End<List<int>>(asyncResult); }
		public IAsyncResult Begin_updateReviewState(AsyncCallback callback, object state, HeaderP headerP, int id) { return Begin(callback, state, () => updateReviewState(headerP, id)); }
		public sbyte End_updateReviewState(IAsyncResult asyncResult) { return End<sbyte>(asyncResult); }
		public IAsyncResult Begin_updateLikeState(AsyncCallback callback, object state, HeaderP headerP, int id) { return Begin(callback, state, () => updateLikeState(headerP, id)); }
		public sbyte End_updateLikeState(IAsyncResult asyncResult) { return End<sbyte>(asyncResult); }
		public IAsyncResult Begin_requestDailyBonusReward(AsyncCallback callback, object state, HeaderP headerP, int id) { return Begin(callback, state, () => requestDailyBonusReward(headerP, id)); }
		public List<int> End_requestDailyBonusReward(IAsyncResult asyncResult) { return End<List<int>>(asyncResult); }
		public IAsyncResult Begin_inviteFriends(AsyncCallback callback, object state, HeaderP headerP, int id, List<string> inviteTokens) { return Begin(callback, state, () => inviteFriends(headerP, id, inviteTokens)); }
		public List<int> End_inviteFriends(IAsyncResult asyncResult) { return End<List<int>>(asyncResult); }
		public IAsyncResult Begin_loadInvitedFriends(AsyncCallback callback, object state, HeaderP headerP, int id) { return Begin(callback, state, () => loadInvitedFriends(headerP, id)); }
		public List<string> End_loadInvitedFriends(IAsyncResult asyncResult) { return End<List<string>>(asyncResult); }
		public IAsyncResult Begin_requestOpenEpisode(AsyncCallback callback, object state, HeaderP headerP, int id) { return Begin(callback, state, () => requestOpenEpisode(headerP, id)); }
		public sbyte End_requestOpenEpisode(IAsyncResult asyncResult) { return End<sbyte>(asyncResult); }
		public IAsyncResult Begin_loadEpisodeKey(AsyncCallback callback, object state, HeaderP headerP, int id, short episodeNo) { return Begin(callback, state, () => loadEpisodeKey(headerP, id, episodeNo)); }
		public EpisodeKeyP End_loadEpisodeKey(IAsyncResult asyncResult) { return End<EpisodeKeyP>(asyncResult); }
		public IAsyncResult Begin_updateGameModeState(AsyncCallback callback, object state, HeaderP headerP, int id, GameModeStateP gameModeStateP) { return Begin(callback, state, () => updateGameModeState(headerP, id, gameModeStateP)); }
		public GameResultP End_updateGameModeState(IAsyncResult asyncResult) { return End<GameResultP>(asyncResult); }
		public IAsyncResult Begin_logPlayHistory(AsyncCallback callback, object state, HeaderP headerP, int id, string host, string json) { return Begin(callback, state, () => logPlayHistory(headerP, id, host, json)); }
		public sbyte End_logPlayHistory(IAsyncResult asyncResult) { return End<sbyte>(asyncResult); }
		public IAsyncResult Begin_logActiveUser(AsyncCallback callback, object state, HeaderP headerP, int id, string osVersion) { return Begin(callback, state, () => logActiveUser(headerP, id, osVersion)); }
		public sbyte End_logActiveUser(IAsyncResult asyncResult) { return End<sbyte>(asyncResult); }
		public IAsyncResult Begin_logActiveUserCountry(AsyncCallback callback, object state, HeaderP headerP, int id, string osVersion, string country) { return Begin(callback, state, () => logActiveUserCountry(headerP, id, osVersion, country)); }
		public sbyte End_logActiveUserCountry(IAsyncResult asyncResult) { return End<sbyte>(asyncResult); }
		public IAsyncResult Begin_updateRainbowState(AsyncCallback callback, object state, HeaderP headerP, int id) { return Begin(callback, state, () => updateRainbowState(headerP, id)); }
		public RainbowStateP End_updateRainbowState(IAsyncResult asyncResult) { return End<RainbowStateP>(asyncResult); }
		public IAsyncResult Begin_checkOrderHistoryByRequestId(AsyncCallback callback, object state, HeaderP headerP, string requestId) { return Begin(callback, state, () => checkOrderHistoryByRequestId(headerP, requestId)); }
		public sbyte End_checkOrderHistoryByRequestId(IAsyncResult asyncResult) { return End<sbyte>(asyncResult); }
		public IAsyncResult Begin_synchronizeUserData(AsyncCallback callback, object state, HeaderP headerP, int id, SyncDataP syncDataP, short requestStageNo) { return Begin(callback, state, () => synchronizeUserData(headerP, id, syncDataP, requestStageNo)); }
		public SyncDataP End_synchronizeUserData(IAsyncResult asyncResult) { return End<SyncDataP>(asyncResult); }
		public IAsyncResult Begin_requestMaxLevelReward(AsyncCallback callback, object state, HeaderP headerP, int id, short star) { return Begin(callback, state, () => requestMaxLevelReward(headerP, id, star)); }
		public List<int> End_requestMaxLevelReward(IAsyncResult asyncResult) { return End<List<int>>(asyncResult); }
	}
}
