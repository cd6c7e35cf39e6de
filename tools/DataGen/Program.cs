// Writes the game's binary data files (Resources/**/*.bytes) from the plain text sources in this folder:
//   stages/N_eee_sss.txt  -> Resources/Stages/N_eee_sss.bytes (StageModel) and Resources/Stages/Ep.bytes
//   tutorial.txt          -> Resources/Tutorial/Tutorial.bytes (NewTutorial)
//   prefabs.json          -> Resources/_bin_data/out_prefab_model/<popup>.bytes (GOTracker.PrefabModel)
// The file formats are described in README.md here. Only data is read and copied; nothing is computed.
// Usage: dotnet run --project tools/DataGen -- [repo root]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using MatchThree;
using Puzzle.Model;

/// <summary>
/// Turns the text sources under tools/DataGen into serialized files the game loads: each stage
/// description becomes a StageModel, the tutorial script a NewTutorial, and each popup in the JSON
/// file a GOTracker.PrefabModel. Main sets Root and Src, which every writer reads, and then runs
/// the three writers in turn. Any parse error throws and ends the run, and files already written
/// stay in place. Stages are also zipped into one pack per episode, and an episode index of the
/// packs' MD5 hashes is written beside the stage files and copied next to the packs.
/// </summary>
static class Program
{
	/// <summary>
	/// Absolute repository root; every output path, and each path printed to the console, is built
	/// from it.
	/// </summary>
	static string Root;
	/// <summary>
	/// Folder holding the text sources, set once in Main before any writer runs.
	/// </summary>
	static string Src;

	static int Main(string[] args)
	{
		// With no argument the current directory is the root; GetFullPath gives GetRelativePath an
		// absolute base.
		Root = Path.GetFullPath(args.Length > 0 ? args[0] : ".");
		Src = Path.Combine(Root, "tools", "DataGen");
		// A wrong root is caught here before anything is written, and exit code 1 reports it.
		if (!Directory.Exists(Src))
		{
			Console.Error.WriteLine("run from the repository root or pass it as the first argument");
			return 1;
		}
		// Each writer throws on bad input, so a failure in one keeps the later writers from
		// running.
		WriteStages();
		WriteTutorial();
		WritePrefabModels();
		return 0;
	}

	static void Save(object data, string path)
	{
		// Creating the folder first lets a checkout without the Resources subfolders work;
		// File.Create truncates, so each run replaces the earlier output.
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		using (var stream = File.Create(path))
		{
			new BinaryFormatter().Serialize(stream, data);
		}
		Console.WriteLine("wrote " + Path.GetRelativePath(Root, path));
	}

	static T ParseEnum<T>(string name) where T : struct
	{
		// Enum.Parse here is case-sensitive and also accepts numeric strings; an unknown name
		// throws and stops the whole run.
		return (T)Enum.Parse(typeof(T), name.Trim());
	}

	static int Int(string s)
	{
		// The invariant culture makes parsing independent of the machine's locale; only
		// surrounding whitespace is tolerated, and anything else non-numeric throws
		// FormatException.
		return int.Parse(s.Trim(), CultureInfo.InvariantCulture);
	}

	// ---------------------------------------------------------------- stages

	// The date each episode's stage pack is stamped with in Stages/Ep (one line per episode).
	const string kEpisodeDate = "2015-01-01T00:00:00";

	/// <summary>
	/// Folder that receives the episode packs and a copy of the episode index.
	/// </summary>
	static string PackDir { get { return Path.Combine(Root, "stubs", "GameServer", "www", "ph", "assets", "live"); } }

	static void WriteStages()
	{
		// The ordinal sort fixes the order of entries in each pack, so unchanged sources give
		// byte-identical zips and the same hashes on every run.
		var files = Directory.GetFiles(Path.Combine(Src, "stages"), "N_*.txt").OrderBy(f => f, StringComparer.Ordinal).ToList();
		var episodes = new SortedDictionary<int, List<string>>();
		foreach (var file in files)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			StageModel model = ReadStage(file, name);
			string outPath = Path.Combine(Root, "Resources", "Stages", name + ".bytes");
			Save(model, outPath);
			// The episode is the second underscore-separated field of the name: N_002_013 gives
			// episode 2, since leading zeros parse.
			int ep = Int(name.Split('_')[1]);
			if (!episodes.ContainsKey(ep)) episodes[ep] = new List<string>();
			episodes[ep].Add(outPath);
		}

		// Stages/Ep: "date,md5" per episode, the md5 being that of the episode pack Ep###.stg (a zip of the
		// episode's stage files). The packs and a copy of Ep go to the server stand-in's files, at the path the
		// game's StageDownloader asks for (ph/assets/live/).
		var lines = new List<string>();
		// The index runs from episode 1 to the highest found, so line n of the file belongs to
		// episode n.
		int last = episodes.Count == 0 ? 0 : episodes.Keys.Max();
		for (int ep = 1; ep <= last; ep++)
		{
			// A missing episode keeps its place with an empty line: stages for episodes 1 and 3
			// only give a hash line, an empty line, then a hash line.
			if (!episodes.ContainsKey(ep)) { lines.Add(string.Empty); continue; }
			byte[] pack = MakePack(episodes[ep]);
			string packPath = Path.Combine(PackDir, string.Format("Ep{0:000}.stg", ep));
			Directory.CreateDirectory(Path.GetDirectoryName(packPath));
			File.WriteAllBytes(packPath, pack);
			// Lowercase hex MD5 of the pack bytes exactly as they were written to disk.
			string md5 = Convert.ToHexString(MD5.HashData(pack)).ToLowerInvariant();
			lines.Add(kEpisodeDate + "," + md5);
		}
		string epPath = Path.Combine(Root, "Resources", "Stages", "Ep.bytes");
		// The lines are joined with "\n" and end with one more; with no stage files the index is a
		// single newline.
		File.WriteAllText(epPath, string.Join("\n", lines) + "\n");
		Console.WriteLine("wrote " + Path.GetRelativePath(Root, epPath));
		// Overwriting keeps the copy beside the packs identical to the one under Resources.
		File.Copy(epPath, Path.Combine(PackDir, "Ep.bytes"), true);
		Console.WriteLine("wrote " + Path.GetRelativePath(Root, Path.Combine(PackDir, "Ep.bytes")) + " and the packs");
	}

	static byte[] MakePack(List<string> stageFiles)
	{
		using (var ms = new MemoryStream())
		{
			// leaveOpen keeps the MemoryStream usable after the archive is disposed; disposal
			// writes the zip's central directory, so ToArray must come after the inner using
			// block.
			using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true, Encoding.UTF8))
			{
				foreach (var f in stageFiles)
				{
					// Entries are named by file name only, so the pack has no folders.
					var entry = zip.CreateEntry(Path.GetFileName(f), CompressionLevel.Optimal);
					// A fixed entry timestamp keeps the zip bytes, and so the MD5, stable across
					// runs when the stage contents are unchanged.
					entry.LastWriteTime = new DateTimeOffset(2015, 1, 1, 0, 0, 0, TimeSpan.Zero);
					using (var es = entry.Open())
					{
						var bytes = File.ReadAllBytes(f);
						es.Write(bytes, 0, bytes.Length);
					}
				}
			}
			return ms.ToArray();
		}
	}

	/// <summary>
	/// The first pass collects "key: value" lines and the board rows; the model is built afterwards
	/// from those collections.
	/// </summary>
	static StageModel ReadStage(string file, string name)
	{
		var keys = new Dictionary<string, List<string>>();
		var board = new List<string>();
		bool inBoard = false;
		foreach (var raw in File.ReadAllLines(file))
		{
			string line = raw;
			int hash = line.IndexOf('#');
			// Inside the board block '#' is kept, because "#" is the closed-slot code there.
			if (hash >= 0 && !inBoard) line = line.Substring(0, hash);
			if (inBoard)
			{
				// A blank line ends the board block; each row is trimmed before it is stored.
				if (line.Trim().Length == 0) { inBoard = false; continue; }
				board.Add(line.Trim());
				continue;
			}
			if (line.Trim().Length == 0) continue;
			int colon = line.IndexOf(':');
			// Outside the board, every non-blank line must contain a colon.
			if (colon < 0) throw new Exception(file + ": expected 'key: value': " + raw);
			string key = line.Substring(0, colon).Trim();
			string value = line.Substring(colon + 1).Trim();
			// A "board" key opens the row block; any text after its colon is ignored.
			if (key == "board") { inBoard = true; continue; }
			if (!keys.ContainsKey(key)) keys[key] = new List<string>();
			// Repeated keys accumulate in order, which "shape" and "monster" rely on; single-value
			// keys read only the first value.
			keys[key].Add(value);
		}

		string One(string k, string def = null)
		{
			// A null default marks a key as required, so a missing one throws with the file name;
			// an empty-string default makes the key optional.
			if (keys.TryGetValue(k, out var v)) return v[0];
			if (def == null) throw new Exception(file + ": missing '" + k + "'");
			return def;
		}
		List<string> All(string k)
		{
			return keys.TryGetValue(k, out var v) ? v : new List<string>();
		}
		string[] Words(string s)
		{
			return s.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		}

		// "size: 8x9" gives a width of 8 and a height of 9.
		var size = One("size").Split('x');
		int w = Int(size[0]);
		int h = Int(size[1]);
		var m = new StageModel(w, h);
		m.name_ = name;
		m.type_ = ParseEnum<eStageType>(One("type"));
		m.goal_type_ = ParseEnum<eStageGoalType>(One("goal"));
		m.limit_point_ = Int(One("limit"));
		m.goal_score_ = Int(One("goal_score", "0"));
		m.reward_id_ = Int(One("reward", "0"));
		m.party_hero_count_ = Int(One("party", "0"));
		m.cool_time_for_band_ = Int(One("rope_cooltime", "0"));
		m.cool_time_for_rescue_ = Int(One("rescue_cooltime", "0"));
		m.max_rescue_count_ = Int(One("rescue_max", "0"));
		m.bomb_count_for_placed_bomb_ = Int(One("placed_bombs", "0"));
		// The three words are the bomb cooldown, the minimum count and the maximum count, all zero
		// by default.
		var bomb = Words(One("bomb", "0 0 0"));
		m.cool_time_for_bomb_ = Int(bomb[0]);
		m.min_bomb_count_ = Int(bomb[1]);
		m.max_bomb_count_ = Int(bomb[2]);
		foreach (var t in Words(One("use_tiles"))) m.use_tile_.Add(ParseEnum<eTileType>(t));
		foreach (var t in Words(One("tags", ""))) m.tags_.Add(t);
		var stars = Words(One("stars", "0 0 0"));
		// Exactly three thresholds are read: fewer words throw IndexOutOfRangeException, and any
		// extra words are ignored.
		for (int i = 0; i < 3; i++) m.rank_score_for_star[i] = Int(stars[i]);
		foreach (var p in Words(One("params", "")))
		{
			var kv = p.Split('=');
			// Each word must be name=value; a word without '=' throws IndexOutOfRangeException.
			m.params_[kv[0]] = Int(kv[1]);
		}
		foreach (var p in Words(One("goal_tiles", "")))
		{
			var kv = p.Split('=');
			// Goal counts are keyed by the tile type's integer value, not by its name.
			m.goal_tile_[(int)ParseEnum<eTileType>(kv[0])] = Int(kv[1]);
		}
		foreach (var p in Words(One("rescue", "")))
		{
			var kv = p.Split('=');
			m.info_rescue_[kv[0]] = Int(kv[1]);
		}
		foreach (var s in All("shape"))
		{
			var ws = Words(s);
			m.info_shape_.Add(new InfoShapeMatch { shape_type_ = ParseEnum<eShapeMatchType>(ws[0]), color_type_ = ParseEnum<eTileType>(ws[1]) });
		}
		// monster: name hp attack_cooltime first_min first_max
		foreach (var s in All("monster"))
		{
			var ws = Words(s);
			var mon = new InfoMonsterNewType();
			mon.name_ = ws[0];
			mon.hp_for_curse_ = Int(ws[1]);
			mon.cool_time_for_attack_ = Int(ws[2]);
			mon.first_attack_cool_time_[0] = Int(ws[3]);
			mon.first_attack_cool_time_[1] = Int(ws[4]);
			m.info_monster.Add(mon);
		}
		// boss: name hp attack_cooltime first_min first_max [dark type cooltime first_min first_max bullets]
		if (keys.ContainsKey("boss"))
		{
			var ws = Words(One("boss"));
			var boss = new InfoBoss();
			boss.name_ = ws[0];
			boss.hp_for_curse_ = Int(ws[1]);
			boss.cool_time_for_attack_ = Int(ws[2]);
			boss.first_attack_cool_time_[0] = Int(ws[3]);
			boss.first_attack_cool_time_[1] = Int(ws[4]);
			// The dark-attack fields are read only when the sixth word is "dark", and then words
			// seven to eleven are required.
			if (ws.Length > 5 && ws[5] == "dark")
			{
				boss.dark_attack_.is_enable_ = true;
				boss.dark_attack_.type_ = ParseEnum<Puzzle.Global.eDarkAttackType>(ws[6]);
				boss.dark_attack_.cool_time_ = Int(ws[7]);
				boss.dark_attack_.first_cool_time_[0] = Int(ws[8]);
				boss.dark_attack_.first_cool_time_[1] = Int(ws[9]);
				boss.dark_attack_.bullet_count_ = Int(ws[10]);
			}
			m.info_boss_ = boss;
		}

		// The board must have exactly h rows, and each row exactly w cells.
		if (board.Count != h) throw new Exception(file + ": board has " + board.Count + " rows, size says " + h);
		// Board rows are written top row first; the game's index 0 is the bottom-left cell.
		var labelsIn = new Dictionary<string, int>();
		var labelsOut = new Dictionary<string, int>();
		var cells = new string[w * h];
		for (int r = 0; r < h; r++)
		{
			var ws = Words(board[r]);
			if (ws.Length != w) throw new Exception(file + ": row " + (r + 1) + " has " + ws.Length + " cells, size says " + w);
			// Rows are flipped: with h 9, the first written row (r 0) becomes y 8, and cell (x, y)
			// goes to index y*w+x, so the bottom-left cell is index 0.
			int y = h - 1 - r;
			for (int x = 0; x < w; x++) cells[y * w + x] = ws[x];
		}
		// Portals are linked only after every cell has been read, because an entry cell can come
		// before its exit.
		for (int idx = 0; idx < cells.Length; idx++)
		{
			ReadCell(file, m, idx, cells[idx], labelsIn, labelsOut);
		}
		foreach (var pin in labelsIn)
		{
			// Every entry label needs an exit with the same label; exits without an entry are left
			// unlinked, and a reused label keeps its last cell.
			if (!labelsOut.TryGetValue(pin.Key, out int outIdx)) throw new Exception(file + ": portal " + pin.Key + " has no out");
			m.slot_map_[pin.Value].AddPortalLinkInToOut(outIdx);
			m.slot_map_[outIdx].AddPortalLinkOutToIn(pin.Value);
		}
		return m;
	}

	// A cell is SLOT[+ATTR...][:TILE]; see README.md for the codes.
	static void ReadCell(string file, StageModel m, int idx, string cell, Dictionary<string, int> labelsIn, Dictionary<string, int> labelsOut)
	{
		string slotPart = cell;
		string tilePart = null;
		int colon = cell.IndexOf(':');
		if (colon >= 0)
		{
			slotPart = cell.Substring(0, colon);
			tilePart = cell.Substring(colon + 1);
		}
		var parts = slotPart.Split('+');
		var slot = new InfoSlot(eSlotType.kEmpty, eSlotAttr.kNone);
		string code = parts[0];
		// Codes longer than two characters switch on their first two: "Ti^" matches "Ti" and keeps
		// "^" for the direction, while one- and two-character codes match whole.
		switch (code.Length > 2 ? code.Substring(0, 2) : code)
		{
			case ".": slot.type_ = eSlotType.kEmpty; break;
			case "E": slot.type_ = eSlotType.kEntryPoint; break;
			case "A": slot.type_ = eSlotType.kEntryPoint; slot.is_animalable_ = true; break;
			case "#": slot.type_ = eSlotType.kClose; break;
			case "R": slot.type_ = eSlotType.kRescuePoint; break;
			case "Mu": slot.type_ = eSlotType.kRainbowMushroom; break;
			case "Oi": slot.type_ = eSlotType.kIceOrb; break;
			case "Of": slot.type_ = eSlotType.kFireOrb; break;
			case "Cf": slot.type_ = eSlotType.kCrackedFloor; break;
			case "Dj": slot.type_ = eSlotType.kDarkJumpingEntry; break;
			case "Ti":
			case "Tr":
				slot.type_ = code.StartsWith("Ti") ? eSlotType.kTowerIce : eSlotType.kTowerRainbow;
				// A tower code must end in exactly one of ^ v < >; "Ti" alone or "Ti^^" throws.
				slot.dir_tower_ = code.Substring(2) switch
				{
					"^" => eDir.kTop, "v" => eDir.kBottom, "<" => eDir.kLeft, ">" => eDir.kRight,
					_ => throw new Exception(file + ": tower needs a direction ^ v < >: " + cell)
				};
				break;
			default: throw new Exception(file + ": unknown slot code: " + cell);
		}
		for (int i = 1; i < parts.Length; i++)
		{
			string a = parts[i];
			// Entry and exit labels record the cell index for the portal pass after all cells are
			// read.
			if (a.StartsWith("pi=")) { slot.SetAttr(eSlotAttr.kPortalIn); labelsIn[a.Substring(3)] = idx; continue; }
			if (a.StartsWith("po=")) { slot.SetAttr(eSlotAttr.kPortalOut); labelsOut[a.Substring(3)] = idx; continue; }
			// "cd<n>" sets both the current and the first tower cooldown, and only on tower slots;
			// on other slots it reaches the switch and throws.
			if (a.StartsWith("cd") && slot.IsTowerType()) { slot.cooltime_tower_ = slot.first_cooltime_tower_ = Int(a.Substring(2)); continue; }
			switch (a)
			{
				case "cg": slot.SetAttr(eSlotAttr.kCloudGray); break;
				case "cb": slot.SetAttr(eSlotAttr.kCloudBlack); break;
				case "is": slot.SetAttr(eSlotAttr.kIceSmall); break;
				case "ib": slot.SetAttr(eSlotAttr.kIceBig); break;
				case "r1": slot.SetAttr(eSlotAttr.kRock1); break;
				case "r2": slot.SetAttr(eSlotAttr.kRock2); break;
				case "r3": slot.SetAttr(eSlotAttr.kRock3); break;
				case "r4": slot.SetAttr(eSlotAttr.kRock4); break;
				case "r5": slot.SetAttr(eSlotAttr.kRock5); break;
				case "db": slot.SetAttr(eSlotAttr.kDarkBreedable); break;
				case "dm": slot.SetAttr(eSlotAttr.kDarkMovable); break;
				case "ar": slot.SetAttr(eSlotAttr.kArmadillo); break;
				case "el": slot.SetAttr(eSlotAttr.kElevator); break;
				// "eld" sets the elevator attribute and also sets its state to true.
				case "eld": slot.SetAttr(eSlotAttr.kElevator); slot.elevator_state_ = true; break;
				case "ch": slot.SetAttr(eSlotAttr.kChange); break;
				case "a4h": slot.SetAttr(eSlotAttr.kAccelerator_I_4_H); break;
				case "a4v": slot.SetAttr(eSlotAttr.kAccelerator_I_4_V); break;
				case "alt": slot.SetAttr(eSlotAttr.kAccelerator_L_T); break;
				case "a5": slot.SetAttr(eSlotAttr.kAccelerator_I_5); break;
				default: throw new Exception(file + ": unknown slot add-on '" + a + "' in " + cell);
			}
		}
		m.slot_map_[idx] = slot;

		// An animal entry point pops tiles by rating, which is what lets it drop rescue animals.
		if (slot.is_animalable_)
		{
			var rating = new PopTileRating();
			rating.type_ = PopTileRating.Type.Random;
			// use_tile_ is filled from "use_tiles" before the board is read, so the rating sees
			// the stage's tile list.
			rating.InitInfoRatingForUsingTile(m.use_tile_.ToArray());
			m.pop_tile_rating_[idx] = rating;
		}

		var tile = new InfoTile(eTileType.kNone);
		bool fixedTile = false;
		if (!string.IsNullOrEmpty(tilePart))
		{
			string t = tilePart;
			// colour or kind first
			if (t.Length > 0 && char.IsDigit(t[0]) && t[0] != '0')
			{
				// A leading digit from 1 to 9 is cast directly to eTileType and makes the tile
				// fixed; "0" matches nothing and throws as an unknown code.
				tile.SetType((eTileType)(t[0] - '0'));
				fixedTile = true;
				t = t.Substring(1);
			}
			else if (t.StartsWith("cat")) { tile.SetType(eTileType.kRescue); tile.RescueAnimalType = eRescueAnimalType.kType_1; t = t.Substring(3); }
			else if (t.StartsWith("dog")) { tile.SetType(eTileType.kRescue); tile.RescueAnimalType = eRescueAnimalType.kType_2; t = t.Substring(3); }
			else if (t.StartsWith("dj")) { tile.SetType(eTileType.kDarkJumping); fixedTile = true; t = t.Substring(2); }
			else if (t.StartsWith("f") && t.Length > 1 && char.IsDigit(t[1])) { tile.SetType(eTileType.kFossil_1 + (t[1] - '1')); fixedTile = true; t = t.Substring(2); }
			// then add-ons
			while (t.Length > 0)
			{
				// Add-ons follow in any order: "2b12r" gives colour 2, a bomb countdown of 12 and
				// a band.
				if (t[0] == 'r') { tile.IsBand = true; t = t.Substring(1); }
				else if (t[0] == 'b')
				{
					int n = 1;
					while (n < t.Length && char.IsDigit(t[n])) n++;
					// A 'b' with no digits after it gives an empty string, which Int rejects.
					int count = Int(t.Substring(1, n - 1));
					tile.BombCountdownCount = count;
					tile.FirstBombCountdownCount = count;
					t = t.Substring(n);
				}
				else throw new Exception(file + ": unknown tile code '" + tilePart + "' in " + cell);
			}
		}
		m.tile_map_[idx] = tile;
		// Coloured, dark-jumping and fossil tiles are fixed; rescue animals, cells with no tile
		// part and add-on-only cells are not.
		m.fixed_map_[idx] = fixedTile;
	}

	// ---------------------------------------------------------------- tutorial

	static void WriteTutorial()
	{
		// Each "tutorial" line starts a new block, and every other line adds a step to the latest
		// block.
		var tutorial = new NewTutorial();
		NewTutorial.Data data = null;
		foreach (var raw in File.ReadAllLines(Path.Combine(Src, "tutorial.txt")))
		{
			string line = raw;
			int hash = line.IndexOf('#');
			// Unlike stage files, '#' always starts a comment here.
			if (hash >= 0) line = line.Substring(0, hash);
			var ws = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (ws.Length == 0) continue;
			var opts = new Dictionary<string, string>();
			for (int i = 1; i < ws.Length; i++)
			{
				int eq = ws[i].IndexOf('=');
				if (eq < 0) throw new Exception("tutorial.txt: expected key=value: " + raw);
				// If a key repeats on a line, the later value wins.
				opts[ws[i].Substring(0, eq)] = ws[i].Substring(eq + 1);
			}
			if (ws[0] == "tutorial")
			{
				data = new NewTutorial.Data();
				data.name = opts["name"];
				data.stage = Int(opts["stage"]);
				// A missing type option defaults to InGame.
				data.type = ParseEnum<NewTutorial.EventType>(opts.TryGetValue("type", out var et) ? et : "InGame");
				tutorial.Datas.Add(data);
				continue;
			}
			if (data == null) throw new Exception("tutorial.txt: a step before the first 'tutorial' line");
			var seq = new NewTutorial.Sequence();
			// A step's index is its position within its tutorial, counting from 0.
			seq.index = data.sequences.Count;
			seq.type = ParseEnum<NewTutorial.SequenceType>(ws[0]);
			foreach (var kv in opts)
			{
				switch (kv.Key)
				{
					case "focus": seq.focusType = ParseEnum<NewTutorial.FocusType>(kv.Value); break;
					case "start": seq.movingStartIndex = Int(kv.Value); break;
					case "end": seq.movingEndIndex = Int(kv.Value); break;
					case "custom": seq.custom = Int(kv.Value); break;
					case "target": seq.targetIndex = Int(kv.Value); break;
					case "target2": seq.targetIndex2 = Int(kv.Value); break;
					case "x": seq.targetPositionX = float.Parse(kv.Value, CultureInfo.InvariantCulture); break;
					case "y": seq.targetPositionY = float.Parse(kv.Value, CultureInfo.InvariantCulture); break;
					case "name": seq.name = kv.Value; break;
					default: throw new Exception("tutorial.txt: unknown option " + kv.Key);
				}
			}
			data.sequences.Add(seq);
		}
		Save(tutorial, Path.Combine(Root, "Resources", "Tutorial", "Tutorial.bytes"));
	}

	// ---------------------------------------------------------------- popup prefab models

	static void WritePrefabModels()
	{
		var json = File.ReadAllText(Path.Combine(Src, "prefabs.json"));
		// Comments and trailing commas in the JSON are accepted; the sorted dictionaries make
		// popups and their nodes come out in key order whatever order the JSON uses.
		var popups = JsonSerializer.Deserialize<SortedDictionary<string, SortedDictionary<string, string>>>(json,
			new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
		foreach (var popup in popups)
		{
			var model = new GOTracker.PrefabModel();
			model.name_ = popup.Key;
			foreach (var node in popup.Value)
			{
				// Each node is added under its key with its JSON value; the middle argument is
				// always empty here.
				model.AddNode(node.Key, string.Empty, node.Value);
			}
			Save(model, Path.Combine(Root, "Resources", "_bin_data", "out_prefab_model", popup.Key + ".bytes"));
		}
	}
}
