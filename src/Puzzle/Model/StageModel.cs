/*
 * Holds the definition of one match-three stage: grid size, per-cell slot, tile and fixed flags,
 * goals, limits, tags and keyed parameters. It persists itself through ISerializable with one
 * named entry per field. Cells live in flat row-major lists where index = y * w_count_ + x. The
 * random-fill methods fill unfixed tile-holding cells from use_tile_, then scan rows and columns
 * for runs of three or more equal tiles and reroll them until a pass finds no run or can reroll
 * none of its cells. Party selection combines hero tags from tags_ with random picks drawn from
 * the colors of use_tile_, and helper types hold shape-match placements, spawn ratings, and the
 * tag strings for rescue animals and heroes, the hero tags with tile and hero type mappings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using Puzzle.Global;
using UnityEngine; 
using MatchThree;


namespace Puzzle.Model
{
	/// <summary>
	/// ステージ.
	/// </summary>
	[System.Serializable]
    public class StageModel : ISerializable , ICloneable
    {
        //***********************************************
        //[Notice]
        //StageModelに変数を追加するとき
        //GetObjectData() と　StageModel(SerializationInfo info, StreamingContext ctxt)の
        //編集が必須になります。

        //***********************************************

		/// <summary>
		///  マップの自動生成を行うタグ名.
		/// </summary>
		public const string kTagForFixTileMap = "fix_tile_map";
		
		/// <summary>
		/// ステージ名.
		/// </summary>
        public string name_;

        /// <summary>
        /// ステージタイプ.
        /// </summary>
        public eStageType type_;
		
		/// <summary>
		/// ステージクリア目標.
		/// </summary>
		public eStageGoalType goal_type_;

		/// <summary>
		/// 残り手数.
		/// </summary>
        public int limit_point_;

		/// <summary>
		/// クリアまでのスコア.
		/// </summary>
		public int goal_score_;

		/// <summary>
		///  クリア報酬ID.
		/// </summary>
		public int reward_id_;

		/// <summary>
		/// マップの大きさ(x).
		/// </summary>
		public int w_count_ = 1;

		/// <summary>
		/// マップの大きさ(y).
		/// </summary>
		public int h_count_ = 1;

		/// <summary>
		/// スロットのマップ.
		/// </summary>
        public List<InfoSlot> slot_map_ = new List<InfoSlot>();

		/// <summary>
		/// タイルのマップ.
		/// </summary>
        public List<InfoTile> tile_map_ = new List<InfoTile>();

		/// <summary>
		/// マップ編集時、固定されているかをいれる．自動生成ステージ時につかう
		/// </summary>
		public List<bool> fixed_map_ = new List<bool>();

		/// <summary>
		/// ゴールタイルの制限.
		/// </summary>
        public Dictionary<int , int> goal_tile_ = new Dictionary<int , int>();

		/// <summary>
		/// ステージにもち込むタイル.
		/// </summary>
        public List<eTileType> use_tile_ = new List<eTileType>();

		/// <summary>
		/// ヒーローのタグ.
		/// </summary>
        public List<string> tags_ = new List<string>();

		/// <summary>
		/// スロット達が動物タイルではじけとべる確率.
		/// </summary>
		public PopTileRating[] pop_tile_rating_ = new PopTileRating[100];

		/// <summary>
		/// レスキューする動物の情報.
		/// </summary>
		public Dictionary<string, int> info_rescue_ = new Dictionary<string, int>();

		/// <summary>
		/// ボス戦の情報.
		/// </summary>
		public InfoBoss info_boss_ = new InfoBoss();


		/// <summary>
		/// Serialized under the key "info_monster", without the trailing underscore the other keys
		/// carry, so the constructor and GetObjectData must both keep that exact spelling.
		/// </summary>
		public List<InfoMonsterNewType> info_monster = new List<InfoMonsterNewType> ();


		/// <summary>
		/// 配置したシェイプマッチ.
		/// </summary>
		public List<InfoShapeMatch> info_shape_ = new List<InfoShapeMatch>();

		/// <summary>
		/// スコアでのランク分けの答え．
		/// </summary>
		public int[] rank_score_for_star = new int[3];

		/// <summary>
		/// ステージで使用するクールタイム．
		/// </summary>
		public int cool_time_for_bomb_;
		/// <summary>
		/// Band and rescue cool times are stored and restored under their own field names, like
		/// every other int counter here.
		/// </summary>
		public int cool_time_for_band_;
		public int cool_time_for_rescue_;

		/// <summary>
		/// ステージ開始時にランダムで置かれる爆弾．
		/// </summary>
		public int min_bomb_count_;
		/// <summary>
		/// Upper end paired with min_bomb_count_; both values are stored exactly as given.
		/// </summary>
		public int max_bomb_count_;

		/// <summary>
		/// ステージで出現するヒーローの数の指定．
		/// </summary>
		public int party_hero_count_;

		/// <summary>
		/// ステージで救助できる動物の数の制限．
		/// </summary>
		public int max_rescue_count_;

		/// <summary>
		/// ステージで設置できる爆弾の数．．
		/// </summary>
		public int bomb_count_for_placed_bomb_;

		/// <summary>
		/// ジャンピングダークの設定．
		/// </summary>
		public int max_jumpingdark_count_in_map_;
		public int max_jumpingdark_appear_count_;
		public int jumpingdark_cooltime_;



		/// <summary>
		/// Open-ended integer settings keyed by name; SetParam overwrites, and GetParam treats a
		/// missing key and a stored 0 alike, returning a built-in fallback for a few known names.
		/// </summary>
		public Dictionary<string , int> params_ = new Dictionary<string, int>();

		/// <summary>
		/// データの読み込み(Deserialization)
		/// </summary>
		public StageModel(SerializationInfo info , StreamingContext ctxt)
		{
			// Each key matches the name passed to AddValue in GetObjectData; GetValue throws
			// SerializationException when a key is absent, so every entry up to
			// bomb_count_for_placed_bomb_ must be present in the stored data.
			name_ = (string)info.GetValue("name_" , typeof(string));
			w_count_ = (int)info.GetValue("w_count_" , typeof(int));
			h_count_ = (int)info.GetValue("h_count_" , typeof(int));
			slot_map_ = (List<InfoSlot>)info.GetValue("slot_map_" , typeof(List<InfoSlot>));
			tile_map_ = (List<InfoTile>)info.GetValue("tile_map_" , typeof(List<InfoTile>));
			fixed_map_ = (List<bool>)info.GetValue("fixed_map_" , typeof(List<bool>));
			// Enums are read back as the enum type and cast through int before being assigned.
			type_ = (eStageType)(int)info.GetValue("type_" , typeof(eStageType));
			goal_type_ = (eStageGoalType)(int)info.GetValue("goal_type_" , typeof(eStageGoalType));
			limit_point_ = (int)info.GetValue("limit_point_" , typeof(int));
			goal_score_ = (int)info.GetValue("goal_score_" , typeof(int));
			reward_id_ = (int)info.GetValue("reward_id_" , typeof(int));
			goal_tile_ = (Dictionary<int , int>)info.GetValue("goal_tile_" , typeof(Dictionary<int , int>));
			use_tile_ = (List<eTileType>)info.GetValue("use_tile_" , typeof(List<eTileType>));
			tags_ = (List<string>)info.GetValue("tags_" , typeof(List<string>));
			pop_tile_rating_ = (PopTileRating[])info.GetValue("pop_tile_rating_" , typeof(PopTileRating[]));
			info_rescue_ = (Dictionary<string , int>)info.GetValue("info_rescue_" , typeof(Dictionary<string , int>));
			info_boss_ = (InfoBoss)info.GetValue("info_boss_" , typeof(InfoBoss));
			info_monster = (List<InfoMonsterNewType>) info.GetValue ("info_monster" , typeof(List<InfoMonsterNewType>));
			info_shape_ = (List<InfoShapeMatch>)info.GetValue("info_shape_" , typeof(List<InfoShapeMatch>));
			rank_score_for_star = (int[])info.GetValue("rank_score_for_star" , typeof(int[]));
			cool_time_for_bomb_ = (int)info.GetValue("cool_time_for_bomb_" , typeof(int));
			cool_time_for_band_ = (int)info.GetValue("cool_time_for_band_" , typeof(int));
			cool_time_for_rescue_ = (int)info.GetValue("cool_time_for_rescue_" , typeof(int));
			min_bomb_count_ = (int)info.GetValue("min_bomb_count_" , typeof(int));
			max_bomb_count_ = (int)info.GetValue("max_bomb_count_" , typeof(int));
			party_hero_count_ = (int)info.GetValue("party_hero_count_" , typeof(int));
			max_rescue_count_ = (int)info.GetValue("max_rescue_count_" , typeof(int));
			bomb_count_for_placed_bomb_ = (int)info.GetValue("bomb_count_for_placed_bomb_" , typeof(int));

            //Ver2.5.0で追加したが、paramsのないステージデータが存在するようになったのでtry-catchでごまかす。
			try{
            params_ = (Dictionary<string , int>)info.GetValue("params_" , typeof(Dictionary<string , int>));
			}catch(SerializationException){
				// An empty dictionary keeps SetParam and GetParam usable on such data, and
				// GetParam then returns its fallbacks for every name.
				params_ = new Dictionary<string, int>();
			}
        }

		/// <summary>
		///  コンストラクタ.
		/// </summary>
		public StageModel()
		{
			// A default stage is a 9 by 9 grid, giving 81 empty slots, 81 kNone tiles and 81
			// unfixed flags.
			InitMapSize(9 , 9);
		}

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="w">マップの大きさX.</param>
		/// <param name="h">マップの大きさY.</param>
		public StageModel(int w , int h)
		{
			// w and h are not checked; a zero or negative product adds no cells and leaves the
			// per-cell lists empty.
			InitMapSize(w , h);

		}

       
        /// <summary>
        /// データの保存(Serialization)
        /// </summary>
		/// <param name="info">シリアライズ情報保持.</param>
        /// <param name="ctxt">シリアライズ先情報.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            // Each key is the field name, info_monster included as written; any key the
            // deserializing constructor reads but this method does not write makes loading throw,
            // except params_.
            info.AddValue("name_", name_);
            info.AddValue("w_count_", w_count_);
            info.AddValue("h_count_", h_count_);
            info.AddValue("slot_map_", slot_map_);
            info.AddValue("tile_map_", tile_map_);
            info.AddValue("fixed_map_", fixed_map_);
            info.AddValue("type_", type_);
            info.AddValue("goal_type_", goal_type_);
            info.AddValue("limit_point_", limit_point_);
			info.AddValue("goal_score_" , goal_score_);
			info.AddValue("reward_id_" , reward_id_);
            info.AddValue("goal_tile_", goal_tile_);
            info.AddValue("use_tile_", use_tile_);
            info.AddValue("tags_", tags_);
			info.AddValue("pop_tile_rating_" , pop_tile_rating_);
			info.AddValue("info_rescue_" , info_rescue_);
			info.AddValue("info_boss_" , info_boss_);
			info.AddValue("info_monster" , info_monster);
			info.AddValue("info_shape_" , info_shape_);
			info.AddValue("rank_score_for_star" , rank_score_for_star);
			info.AddValue("cool_time_for_bomb_" , cool_time_for_bomb_);
			info.AddValue("cool_time_for_band_" , cool_time_for_band_);
			info.AddValue("cool_time_for_rescue_" , cool_time_for_rescue_);
			info.AddValue("min_bomb_count_" , min_bomb_count_);
			info.AddValue("max_bomb_count_" , max_bomb_count_);
			info.AddValue("party_hero_count_" , party_hero_count_);
			info.AddValue("max_rescue_count_" , max_rescue_count_);
			info.AddValue("bomb_count_for_placed_bomb_" , bomb_count_for_placed_bomb_);
            info.AddValue("params_" , params_);
        }

		/// <summary>
		/// object-> cloneable.
		/// </summary>
		/// <returns>cloneable.</returns>
		public object Clone()
		{
			// new StageModel() first builds a 9 by 9 grid, so each per-cell list is cleared before
			// copying to drop those 81 filler entries.
			var ret = new StageModel();

			ret.name_ = name_;
			ret.w_count_ = w_count_;
			ret.h_count_ = h_count_;
			ret.slot_map_.Clear();
			// Slots and tiles are copied through their own Clone, so editing a cell of the copy
			// does not touch the original's cell objects.
			foreach(var v in slot_map_)
			{
				InfoSlot info_slot = v.Clone() as InfoSlot;
				ret.slot_map_.Add(info_slot);
			}
			ret.tile_map_.Clear();
			foreach(var v in tile_map_)
			{
				InfoTile info_tile = v.Clone() as InfoTile;
				ret.tile_map_.Add(info_tile);
			}
			ret.fixed_map_.Clear();
			foreach(var v in fixed_map_)
			{
				ret.fixed_map_.Add(v);
			}
			ret.type_ = type_;
			ret.goal_type_ = goal_type_;
			ret.limit_point_ = limit_point_;
			ret.goal_score_ = goal_score_;
			ret.reward_id_ = reward_id_;
			// From here on, reference-type fields (dictionaries, lists, arrays, info_boss_) are
			// assigned rather than copied, so the clone and the original share the same
			// goal_tile_, use_tile_, tags_ and the rest; AddTag on either is seen by both.
			ret.goal_tile_ = goal_tile_;
			ret.use_tile_ = use_tile_;
			ret.tags_ = tags_;
			ret.pop_tile_rating_ = pop_tile_rating_;
			ret.info_rescue_ = info_rescue_;
			ret.info_monster = info_monster;
			ret.info_shape_ = info_shape_;
			ret.rank_score_for_star = rank_score_for_star;
			ret.cool_time_for_bomb_ = cool_time_for_bomb_;
			ret.cool_time_for_band_ = cool_time_for_band_;
			ret.cool_time_for_rescue_ = cool_time_for_rescue_;
			ret.min_bomb_count_ = min_bomb_count_;
			ret.info_boss_ = info_boss_;
			ret.max_bomb_count_ = max_bomb_count_;
			ret.party_hero_count_ = party_hero_count_;
			ret.max_rescue_count_ = max_rescue_count_;
			ret.bomb_count_for_placed_bomb_ = bomb_count_for_placed_bomb_;
            ret.params_ = params_;

			return ret;
		}

		/// <summary>
		/// マップサイズを初期化する.
		/// </summary>
		/// <param name="w">マップサイズX.</param>
		/// <param name="h">マップサイズY.</param>
        private void InitMapSize(int w, int h)
        {
			// Appends w*h cells to whatever the lists already hold; both callers are constructors,
			// where the lists start empty, so each per-cell list ends with exactly w*h entries.
			w_count_ = w;
			h_count_ = h;

            for (int i = 0; i < (w_count_ * h_count_); i++)
            {
                // Every new slot is kEmpty with the single attribute kNone, the same state that
                // SetEmptySlot restores.
                slot_map_.Add(new InfoSlot(eSlotType.kEmpty , new eSlotAttr[1] {eSlotAttr.kNone}));
                tile_map_.Add(new InfoTile(eTileType.kNone));
				fixed_map_.Add(false);
            }
        }

		/// <summary>
		/// 指定したx座標の列のタイル生成口から動物が落ちてくるかを返す.
		/// </summary>
		/// <returns><c>true</c>, if able pop animal tile was ised, <c>false</c> otherwise.</returns>
		/// <param name="x_idx">x座標.</param>
		public bool IsAblePopAnimalTile(int x_idx)
		{
			// pop_tile_rating_ is indexed by column; an x_idx outside the array throws, and a
			// column without a rating entry counts as no animal drop.
			if(pop_tile_rating_[x_idx] != null)
			{
				var ret = pop_tile_rating_[x_idx].ExistRescueTileType();
				Debug.Log(string.Format("idx:{0}, ret:{1}" , x_idx , ret));
				return ret;
			}
			else
			{
				return false;
			}
			
		}
		
		/// <summary>
		/// 生成口から生成されるタイルのタイプの総数を取得する.
		/// </summary>
		/// <returns>生成口から生成されるタイルのタイプの総数.</returns>
		/// <param name="tile_type">計測したいタイルタイプ.</param>
		public int GetTileRatingForAllEntryPointSum(eTileType tile_type)
		{
			// Adds up the rating of the given tile type across every column's entry point,
			// skipping null columns; for example, a kNormal_1 rating of 10 in one column and 5 in
			// another yields 15.
			int sum = 0;

			foreach(var v in pop_tile_rating_)
			{
				if (v == null) {
					continue;
				}
				
				foreach(var r in v.info_)
				{
					if(r.tile_type_ == tile_type)
					{
						sum += r.rating_;
					}
				}
			}

			return sum;
		}

		/// <summary>
		/// ステージ編集で使うマップの総数を取得する.
		/// </summary>
		/// <returns>The page.</returns>
		public int GetPage()
		{
			// tile_map_ may hold several pages of w*h tiles, and integer division rounds toward
			// zero. On a 9 by 9 map, 81 tiles give 80/81+1 = 1 page, and 162 give 161/81+1 = 2. An
			// empty list gives -1/81 = 0, so still 1 page. A zero w*h divides by zero.
			int ret = (tile_map_.Count - 1)/(w_count_*h_count_) + 1;
			return ret;
		}

        /// <summary>
        /// タグを加える.
        /// </summary>
        /// <param name="tag">Tag.</param>
        public void AddTag(string tag)
        {
            // Through this path tags_ stays free of duplicates; adding a tag that is already
            // present is a silent no-op.
            if (!IsContainsTag(tag))
            {
                tags_.Add(tag);
            }
        }

        /// <summary>
        /// 指定したタグが存在するかをチェックする.
        /// </summary>
        /// <returns><c>true</c>, if contains tag was ised, <c>false</c> otherwise.</returns>
        /// <param name="tag">Tag.</param>
        public bool IsContainsTag(string tag)
        {
            return tags_.Contains(tag);
        }

        /// <summary>
        /// タグを削除する.
        /// </summary>
        /// <param name="tag">Tag.</param>
        public void RemoveTag(string tag)
        {
            // List.Remove drops only the first match, which is the only one when tags are added
            // through AddTag; a missing tag only logs a warning.
            if (tags_.Contains(tag))
            {
                tags_.Remove(tag);
            }
            else
            {
				Debug.LogWarning("not contains tag : " + tag + "\n");
            }
        }

		/// <summary>
		/// 設定されているヒーロー達を取得する．
		/// </summary>
		/// <returns>ヒーローの列.</returns>
		public Puzzle.Global.eHeroType[] GetHeros()
		{
			// Walks the fixed hero tag order, so the result follows red, orange, yellow, green,
			// blue, violet rather than the order in tags_; for tags_ holding hero_blue then
			// hero_red, the result is kRed, kBlue.
			var list = new List<Puzzle.Global.eHeroType>();
			var tags = HeroTag.GetTags();
			foreach(var tag in tags)
			{
				if(tags_.Contains(tag))
				{
					list.Add(HeroTag.ToHeroType(tag));
				}
			}
			// With no hero tag set, callers get null rather than an empty array; IsRandomEntry and
			// GetPartyHeroes both test for null.
			if(list.Count == 0)
			{
				Debug.Log("not setting hero");
				return null;
			}
			return list.ToArray();
		}

		/// <summary>
		/// idxで指定した座標のスロットのタイプを取得する.
		/// </summary>
		/// <returns>スロットタイプ.</returns>
		/// <param name="idx">マップのインデックス.</param>
		public eSlotType GetSlotType(int idx)
		{
			// Indexes slot_map_ directly, so unlike GetInfoSlot an out-of-range idx throws instead
			// of returning null; GetType here is the slot's own method returning eSlotType.
			return slot_map_[idx].GetType();
		}

		/// <summary>
		/// ステージの難易度を上昇させるタグを全て取得する．
		/// </summary>
		/// <returns>The tags.</returns>
		public string GetTags()
		{
			// Each tag is followed by ", ", the last one included: tags a and b give "a, b, ", and
			// no tags give an empty string.
			var sb = new StringBuilder();

			foreach(var tags in tags_)
			{
				sb.Append(tags + ", ");
			}
			return sb.ToString();
		}

        /// <summary>
        /// 指定したマップインデックスをEmpty状態にする.
        /// </summary>
        /// <param name="idx">マップインデックス.</param>
        public void SetEmptySlot(int idx)
        {
            // Both lookups return null for an out-of-range idx, so such a call changes nothing
            // beyond two log lines.
            var tile = GetInfoTile(idx);
            var slot = GetInfoSlot(idx);

            if (slot != null)
            {
                // The attribute is reset before the type, leaving the slot as InitMapSize creates
                // it; the tile is reset through its own Resetting.
                slot.SetAttr(eSlotAttr.kNone);
                slot.SetType(eSlotType.kEmpty);
            }

            if (tile != null)
            {
                tile.Resetting();
            }
        }


		/// <summary>
		/// インデックスのスロットを取得する.
		/// </summary>
		/// <returns>スロット.</returns>
		/// <param name="idx">マップインデックス.</param>
        public InfoSlot GetInfoSlot(int idx)
        {
            // The check covers both ends of the range; null plus a log line is the out-of-range
            // signal that the other getters and setters here rely on.
            if (slot_map_.Count <= idx || idx < 0)
            {
                Debug.Log("not exist index on SlotMap : " + idx);
                return null;
            }

            return slot_map_[idx];
        }

		/// <summary>
		/// インデックスのタイルを返す.
		/// </summary>
		/// <returns>タイル.</returns>
		/// <param name="idx">マップインデックス.</param>
        public InfoTile GetInfoTile(int idx)
        {
            if (tile_map_.Count <= idx || idx < 0)
            {
                Debug.Log("not exist index on TileMap : " + idx);
                return null;
            }

            return tile_map_[idx];
        }

		/// <summary>
		/// タイルの種類を取得する．
		/// </summary>
		/// <returns>タイルの種類.</returns>
		/// <param name="idx">マップインデックス.</param>
        public eTileType GetTileType(int idx)
        {
            // An out-of-range idx yields kNone after two log lines (here and in GetInfoTile), and
            // CheckMatchTileInLine never counts kNone toward a run.
            var tile = GetInfoTile(idx);
            if (tile == null)
            {
                Debug.Log("not exist index on TileMap : " + idx);
                return eTileType.kNone;
            }

            return tile.GetType();
        }

		/// <summary>
		/// タイルの種類を設定する.
		/// </summary>
		/// <param name="idx">マップインデックス.</param>
		/// <param name="type">タイプ.</param>
        public void SetTileType(int idx, eTileType type)
        {
            // An out-of-range idx is ignored after logging, so fill loops that reach an index
            // beyond tile_map_ skip that cell.
            var tile = GetInfoTile(idx);
            if (tile == null)
            {
                Debug.Log("not exist index on TileMap : " + idx);
                return;
            }

            tile.SetType(type);
        }

		/// <summary>
		/// タグにFixTileMapが含まれているかどうか．
		/// </summary>
		/// <returns><c>true</c>, if fix tile map was ised, <c>false</c> otherwise.</returns>
		public bool IsFixTileMap()
		{
			// True only when tags_ holds exactly kTagForFixTileMap; List.Contains compares strings
			// by value.
			return IsContainsTag(kTagForFixTileMap);
		}
        
		/// <summary>
		/// マップのタイルをランダムで埋める．
		/// </summary>
		/// <remarks>
		/// スロットの状態が
		///	kEmpty, kService, kBomb, kPopTile, kBandTile, kRescue
		/// のときだけ適用される．
		/// </remarks>
		public void FillTileMapForRandomTile()
		{
			// Row-major walk where out_loop is y and in_loop is x, so index = y * w_count_ + x;
			// with w_count_ 9, cell x 2, y 1 is index 11.
			for(int out_loop = 0; out_loop < h_count_; out_loop++)
			{
				for(int in_loop = 0; in_loop < w_count_; in_loop++)
				{
					int index = out_loop * w_count_ + in_loop;

					// fixed_map_ is checked first and indexed directly, so it must cover every
					// grid index, and GetInfoSlot must return a slot here, since a null would
					// throw. Unlike IsFillAbleTile, this path ignores slot attributes and whether
					// the cell already holds a tile.
					if(!fixed_map_[index] && GetInfoSlot(index).IsTileLocatableSlotType())
					{
						SetTileType(index , GetRandomTileWithinUsingTiles());
					}
				}
			}

			//4つ以上のマッチングを無くす.
			var matching_indexs = CheckMatchingTilesIndexBuffer();
			// The first pass can itself create runs, so the run cells found over the whole map go
			// to FillRandomTileOnBuffer to be rerolled.
			FillRandomTileOnBuffer(matching_indexs.ToArray());
		}

		/// <summary>
		/// マップのタイルが置かれているスロットのタイルをランダムで埋め直す．
		/// </summary>
		public void FillTileMapForRandomTileOnFilledTileSlot()
		{
			for(int out_loop = 0; out_loop < h_count_; out_loop++)
			{
				for(int in_loop = 0; in_loop < w_count_; in_loop++)
				{
					int index = out_loop * w_count_ + in_loop;

					// Rerolls only cells that IsFillAbleTile accepts: unfixed, tile-locatable,
					// attribute kNone and already holding a tile, so cells without a tile stay
					// empty.
					if(IsFillAbleTile(index))
					{
						SetTileType(index , GetRandomTileWithinUsingTiles());
					}

				}
			}

			//4つ以上のマッチングを無くす.
			var matching_indexs = CheckMatchingTilesIndexBuffer();
			FillRandomTileOnBuffer(matching_indexs.ToArray());
		}
        
		/// <summary>
		/// タイルインデックスのバッファからランダムにタイルで埋める．
		/// </summary>
		/// <param name="tile_idx_buffer">タイルインデックスとしてのバッファ.</param>
		private void FillRandomTileOnBuffer(int[] tile_idx_buffer)
		{
			// ret records whether any index was actually rerolled. Without it, a buffer of only
			// unfillable cells would rescan the same unchanged runs and recurse without end.
			bool ret = false;
			//フィルする.
			foreach(var tile_idx in tile_idx_buffer)
			{
				if(IsFillAbleTile(tile_idx))
				{
					ret = true;
					SetTileType(tile_idx , GetRandomTileWithinUsingTiles());
				}
			}

			//4つ以上のマッチングのチェック．
			if(ret)
			{
				// Rescans the whole map, not only the rerolled cells, because a new tile can form
				// a run with neighbours outside the buffer. Recursion stops when a pass finds no
				// run or rerolls none of its cells, so runs made only of unfillable cells remain.
				var new_matching_indexs = CheckMatchingTilesIndexBuffer();
				if(new_matching_indexs.Count > 0)
				{
					FillRandomTileOnBuffer(new_matching_indexs.ToArray());
				}
			}
		}

		/// <summary>
		/// 指定したマップのインデックスにタイルをフィルできるかどうか．
		/// </summary>
		/// <returns><c>true</c>, if fill able tile was ised, <c>false</c> otherwise.</returns>
		/// <param name="idx">マップインデックス.</param>
		private bool IsFillAbleTile(int idx)
		{
			// fixed_map_[idx] is indexed before any null check, so idx must lie within fixed_map_,
			// even though the slot and tile getters tolerate out-of-range values.
			if(!fixed_map_[idx])
			{
				var slot = GetInfoSlot(idx);
				var tile = GetInfoTile(idx);
				
				if(slot != null && tile != null)
				{
					// Cells with a dark breedable or dark movable attribute are never refilled.
					if(slot.IsActiveAttr(eSlotAttr.kDarkBreedable)
					   || slot.IsActiveAttr(eSlotAttr.kDarkMovable)){
						return false;
					}else{
                        // IsRelocatableSlotAttr requires the kNone attribute to be active, and a
                        // kNone tile marks a cell holding no tile, which this method leaves alone.
                        if( slot.IsTileLocatableSlotType() && 
						    IsRelocatableSlotAttr(slot) && 
						    tile.GetType() != eTileType.kNone)
						{
								return true;
						}
					}
				}
			}
			return false;
		}

        /// <summary>
        /// パラメータを設定する.
        /// </summary>
        /// <param name="name">キー.</param>
        /// <param name="v">値.</param>
        public void SetParam(string name , int v)
        {
            params_[name] = v;
        }

        /// <summary>
        /// パラメータを取得する．未設定の場合は既定値を返す.
        /// </summary>
        /// <param name="name">キー.</param>
        public int GetParam(string name)
        {
            // TryGetValue leaves v at 0 when the key is missing, so a missing key and a stored 0
            // take the same path; after SetParam("MaxJumpingDarkCointInMap", 0), GetParam returns
            // 9.
            int v = 0;
            params_.TryGetValue(name , out v);

            if(v == 0)
            {
				// The fallen-leaves and magical-powder bounds fall back to 1; a name matching none
				// of the branches below returns 0.
				if(name == "MinFallenLeaves")
				{
					return 1;
				}else if(name == "MaxFallenLeaves"){
					return 1;
				}
				else if(name == "MinMagicalPowder")
				{
					return 1;
				}
				else if(name == "MaxMagicalPowder")
				{
					return 1;
				}

				// MaxJumpingDarkCointInMap falls back to 9 and the other jumping-dark names to 1;
				// callers must pass these exact spellings to get the fallbacks.
				if(name == "MaxJumpingDarkCointInMap")
				{
					return 9;
				}
                else if(name == "MinJumpingDarkAppearCoint")
				{
					return 1;
				}
				else if(name == "MaxJumpingDarkAppearCoint")
				{
					return 1;
				}
				else if(name == "JumpingDarkCooltime")
				{
					return 1;
				}
            }
            return v;
        }

		/// <summary>
		/// スロットが再配置できるものかどうか．
		/// </summary>
		/// <returns><c>true</c> if this instance is relocatable slot attr the specified idx; otherwise, <c>false</c>.</returns>
		/// <param name="slot">スロット.</param>
		private bool IsRelocatableSlotAttr(InfoSlot slot)
		{
			// Returns true only when IsActiveAttr reports kNone for the slot.
			if(slot.IsActiveAttr(eSlotAttr.kNone))
				return true;
			return false;
		}
        
		/// <summary>
		/// use_tile_の要素の中からランダムを取り出す．
		/// </summary>
		/// <returns>タイルの種類.</returns>
		public eTileType GetRandomTileWithinUsingTiles()
		{
			// Works on a copy so use_tile_ is untouched; rescue, fallen-leaves, magical-powder and
			// sieg tiles are not drawn for random fill, and a type listed twice in use_tile_ is
			// twice as likely to be picked.
			var tiles = new List<eTileType>();
			tiles.AddRange(use_tile_);
			tiles.Remove(eTileType.kRescue);
			tiles.Remove(eTileType.kFallenLeaves);
			tiles.Remove(eTileType.kMagicalPowder);
			tiles.Remove(eTileType.kSieg);

			// Random.Range with ints excludes the upper bound, so rnd is 0 to Count-1. If nothing
			// is left after the removals, Count is 0 and tiles[0] throws, so use_tile_ must hold
			// at least one other tile type.
			int rnd = UnityEngine.Random.Range(0, tiles.Count);		//範囲内の乱数.

			return tiles[rnd];
		}
        
        

		/// <summary>
		/// マッチングしているタイルのインデックスのバッファを取得する．
		/// </summary>
		/// <returns>マッチングしているインデックスのバッファ.</returns>
		public List<int> CheckMatchingTilesIndexBuffer()
		{
			var matching_indexs = new List<int>();

			// Horizontal groups come first, then vertical; a cell in both a row run and a column
			// run appears twice in the resulting index list.
			var tiles = GetMatchingTileGruopCoordinates();

			matching_indexs = ConvertMatingTilesGroupToTilesIndex(tiles);

			return matching_indexs;
		}

		/// <summary>
		/// マッチングしているタイルのグループのそれぞれの座標を取得する．
		/// </summary>
		/// <returns>タイルグループの座標.</returns>
		public List<Vector2[]> GetMatchingTileGruopCoordinates()
		{
			var matching_tiles = new List<Vector2[]>();

			//横方向のマッチを優先的に.
			matching_tiles.AddRange(CheckMatchTileInHorizontalLine());

			//その後縦方向.
			matching_tiles.AddRange(CheckMatchTileInVerticalLine());

			return matching_tiles;
		}


		/// <summary>
		/// 使用タイルの色を取得する．
		/// </summary>
		/// <returns>色の列.</returns>
		public List<string> GetUseTileColors()
		{
			var ret = new List<string>();

			foreach(var tile in use_tile_)
			{
				// Tiles with no color (null or empty from ToColor) are skipped, and each color is
				// kept once, in order of first appearance in use_tile_.
				var color = NewMatch3Global.ToColor(tile);
				if(!string.IsNullOrEmpty(color) && !ret.Contains(color))
				{
					ret.Add(color);
				}
			}

			return ret;
		}

		/// <summary>
		/// ステージ開始時に、ランダムでパーティの生成する．
		/// </summary>
		/// <returns><c>true</c> if this instance is random entry; otherwise, <c>false</c>.</returns>
		public bool IsRandomEntry()
		{
			// Boss battles never draw at random; GetPartyHeroes puts every hero in the party for
			// them.
			if(goal_type_ == eStageGoalType.kBossBattle)
				return false;

			
			var heros = GetHeros();
			// Random only when no hero tag is set or fewer heroes are tagged than
			// party_hero_count_ asks for; count 3 with tags red and blue gives true, count 2 gives
			// false.
			if(heros != null && party_hero_count_ <= heros.Length)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// ステージで使われるパーティメンバーを取得する．
		/// </summary>
		/// <returns>パーティのメンバー.</returns>
		public List<eHeroType> GetPartyHeroes()
		{
			var ret = new List<eHeroType>();
			if(goal_type_ == eStageGoalType.kBossBattle)
			{
				//ボス戦は全員出すから、これで良い
				foreach(eHeroType val in Enum.GetValues(typeof(eHeroType)))
				{
					// Enum.GetValues yields every eHeroType member, so the boss party contains
					// each hero once.
					ret.Add(val);
				}
			}
			else
			{

				var list = GetHeros();

				if(list == null)
				{
					if(party_hero_count_ == 0)
					{
						Debug.Log("party_hero_count_ is 0 and party heroes is null") ;
					}
					// With no hero tags, a party_hero_count_ of 0 is read as 3 random heroes; a
					// nonzero count draws that many, or fewer when the tile colors offer fewer
					// heroes.
					ret.AddRange(GetRandomHero(party_hero_count_ == 0 ? 3 : party_hero_count_));
				}
				else if(party_hero_count_ <= list.Length)
				{
					// When at least party_hero_count_ heroes are tagged, all tagged heroes join,
					// even beyond the count: count 2 with three tags gives three heroes.
					ret.AddRange(list);
				}//指定されている数よりも、v_list.Count 小さい
				else if(party_hero_count_ > list.Length){
					var without_heroes = list;
					ret.AddRange(list);
					// Tagged heroes come first and the rest are drawn with them excluded: count 4
					// with red and blue tagged adds two random heroes from the other colors in
					// use_tile_, so no hero appears twice.
					ret.AddRange(GetRandomHero(party_hero_count_ - list.Length , without_heroes));
				}
			}

			return ret;
		}

		/// <summary>
		/// ランダムでヒーローを選出する．
		/// </summary>
		/// <returns>ヒーローの列.</returns>
		/// <param name="hero_count">抽出するヒーローの数.</param>
		/// <param name="without_heroes">抽出から除外するヒーロー．.</param>
		private eHeroType[] GetRandomHero(int hero_count , params eHeroType[] without_heroes)
		{
			Debug.Log(hero_count);
			foreach(var h in without_heroes)
			{
				Debug.Log(" without : " + h);
			}
			
			//使用できるタイルを取得
			var use_colors = GetUseTileColors();

			//使用できるタイルからランダムでパーティを生成する
			var random_v_list = new List<eHeroType>();
			//抽出したヒーローを入れておくバッファ
			var random_v_list_buffer = new List<eHeroType>();

			// Candidates come only from the distinct colors of use_tile_, mapped through
			// HeroColor.ToHeroType.
			foreach(var color in use_colors)
			{
				random_v_list.Add(MatchThree.Heroes.HeroColor.ToHeroType(color));
			}

			foreach(var without_hero in without_heroes)
			{
				// Excluded heroes that are not in the pool are simply ignored.
				if(random_v_list.Contains(without_hero))
				{
					random_v_list.Remove(without_hero);
				}
			}
			
			// Draws without replacement: each pick leaves the pool, and the loop stops early once
			// the pool is empty, so the result can be shorter than hero_count; a hero_count of 0
			// or less returns an empty array.
			for(int key = 0 ; key < hero_count ; key++)
			{
				if(random_v_list.Count == 0)
					break;
				
				var random_hero = GetRandomHeroInBuffer(random_v_list.ToArray());
				random_v_list_buffer.Add(random_hero);
				
				random_v_list.Remove(random_hero);
			}

			return random_v_list_buffer.ToArray();
		}

		/// <summary>
		/// 与えたバッファ内で抽出する.
		/// </summary>
		/// <returns>ヒーローのタイプ.</returns>
		/// <param name="random_buffer">random_buffer.</param>
		private static eHeroType GetRandomHeroInBuffer(eHeroType[] random_buffer)
		{
			// The upper bound is exclusive, so rnd is a valid index of a non-empty buffer;
			// GetRandomHero calls this only while its pool has entries.
			int rnd = UnityEngine.Random.RandomRange(0, random_buffer.Length);
			
			return random_buffer[rnd];
		}

		/// <summary>
		/// タイルの座標のグループをタイルインデックスの形に変換する．
		/// </summary>
		/// <returns>インデックスの変換かかったもの.</returns>
		/// <param name="matching_tiles">タイルの座標.</param>
		private List<int> ConvertMatingTilesGroupToTilesIndex(List<Vector2[]> matching_tiles)
		{
			var indexBuffer = new List<int>();

			foreach(var matching_tile in matching_tiles)
			{
				foreach(var v in matching_tile)
				{
					// Inverse of the row-major layout: x 4, y 2 on a 9-wide map becomes 2*9+4 =
					// 22.
					int idx = ((int)v.y) * w_count_ + (int)v.x;
					indexBuffer.Add(idx);
				}
			}

			return indexBuffer;
		}
        
		/// <summary>
		/// 横ラインのマッチングをチェックする．
		/// 横のラインのタイルのうち３つ続いているタイルのグループをVector[]の配列の形で返す．
		/// </summary>
		/// <returns>横ラインのタイルのグループのVector.</returns>
		private List<Vector2[]> CheckMatchTileInHorizontalLine()
		{
			var matching_tiles = new List<Vector2[]>();

			// Scans each row y; each run returned as (start x, length) is expanded into that many
			// Vector2 coordinates, so (3, 4) in row 1 gives (3,1) through (6,1).
			for(int out_loop = 0; out_loop < h_count_ ; out_loop++)
			{
				eTileType[] tile_types_in_horizontal_line = GetTileTypeGroupInHorizontalLine(out_loop);
				var matching_tiles_group = CheckMatchTileInLine(tile_types_in_horizontal_line);
				foreach(var l in matching_tiles_group)
				{
					int start_x = l.Key;
					int length = l.Value;
					var vectors = new Vector2[length];
					for(int i = 0 ; i < length ; i++)
					{
						vectors[i] = new Vector2(start_x+i , out_loop);
					}
					matching_tiles.Add(vectors);
				}
			}

			return matching_tiles;
		}

		/// <summary>
		/// 高さ指定した横ラインのタイルのグループを取得する．
		/// </summary>
		/// <returns>高さ指定した横ラインのタイルのグループ.</returns>
		/// <param name="vertical_num">高さ.</param>
		private eTileType[] GetTileTypeGroupInHorizontalLine(int vertical_num)
		{
			var tile_types_in_horizontal_line = new List<eTileType> ();
			for(int in_loop = 0 ; in_loop < w_count_ ; in_loop++)
			{
				// Reads row vertical_num from x 0 to w_count_-1; an index beyond tile_map_ reads
				// as kNone through GetTileType.
				int idx = w_count_ * vertical_num + in_loop;
				
				tile_types_in_horizontal_line.Add(GetTileType(idx));
			}

			return tile_types_in_horizontal_line.ToArray();
		}

		/// <summary>
		/// 縦ラインのマッチングをチェックする．
		/// マッチタイルはVector2[]配列の形で取得できる．
		/// </summary>
		/// <returns>縦ラインのマッチタイルのそれぞれの座標.</returns>
		private List<Vector2[]> CheckMatchTileInVerticalLine()
		{
			var matching_tiles = new List<Vector2[]>();

			// Same expansion as the horizontal scan with the axes swapped: a run (start y, length)
			// in column x yields (x, start y), (x, start y+1) and so on.
			for(int in_loop = 0; in_loop < w_count_ ; in_loop++)
			{
				eTileType[] tile_types_in_horizontal_line = GetTileTypeGroupInVerticalLine(in_loop);
				var matching_tiles_group = CheckMatchTileInLine(tile_types_in_horizontal_line);
				foreach(var l in matching_tiles_group)
				{
					int start_y = l.Key;
					int length = l.Value;
					var vectors = new Vector2[length];
					for(int i = 0 ; i < length ; i++)
					{
						vectors[i] = new Vector2(in_loop , start_y+i);
					}
					matching_tiles.Add(vectors);
				}
			}

			return matching_tiles;
		}

		/// <summary>
		/// 縦ラインのタイルのグループを取得する．
		/// </summary>
		/// <returns>バッファ.</returns>
		/// <param name="horizontal_num">横対方向の座標.</param>
		private eTileType[] GetTileTypeGroupInVerticalLine(int horizontal_num)
		{
			var tile_types_in_horizontal_line = new List<eTileType> ();
			for(int out_loop = 0 ; out_loop < h_count_ ; out_loop++)
			{
				// Reads column horizontal_num from y 0 upward, stepping w_count_ indices per cell.
				int idx = w_count_ * out_loop + horizontal_num;

				tile_types_in_horizontal_line.Add(GetTileType(idx));
			}
			
			return tile_types_in_horizontal_line.ToArray();
		}

		/// <summary>
		/// 同じ種類のタイルが規定数があるかどうか
		/// </summary>
		/// <returns>同じ種類のタイルが前規定数存在する座標.</returns>
		private List<KeyValuePair<int , int>> CheckMatchTileInLine(eTileType[] tile_group)
		{

			// start marks the first cell of the current run and length its size; a cell that
			// breaks the run closes it, and a closed run of three or more is recorded as (start,
			// length).
			int start = 0;
			int length = 1;

			var result = new List<KeyValuePair<int, int>>();

			for(int inner = 1; inner < tile_group.Length; inner++)
			{
				// A kNone at start always resets, so empty cells never form runs, even with each
				// other. Trace [A, A, A, B, B]: length reaches 3 at index 2, index 3 breaks the
				// run and records (0, 3), then B, B ends at length 2 and is dropped.
				if(tile_group[start] == eTileType.kNone || tile_group[start] != tile_group[inner])
				{
					if(length >= 3)
					{
						result.Add(new KeyValuePair<int, int>(start , length));
					}
					start = inner;
					length = 1;
				}
				else if(tile_group[start] != eTileType.kNone)
				{
					length++;
					
					// A run that reaches the last cell is never followed by a breaking cell, so it
					// is recorded here: [B, A, A, A] records (1, 3) at inner 3. Lines shorter than
					// three cells never record a run.
					if(inner == (tile_group.Length-1) && length >= 3)
					{
						result.Add(new KeyValuePair<int, int>(start , length));
					}
				}
			}

			return result;
		}

		/// <summary>
		/// タイルインデックスから、タイルマップのx座標を取得する．
		/// </summary>
		/// <returns>タイルマップのx座標.</returns>
		/// <param name="idx">タイルインデックス.</param>
		public int GetTileXByTileIdx(int idx)
		{
			// With w_count_ 9, idx 20 gives column 2; the matching row is idx / w_count_.
			return idx % w_count_;
		}
    } 

	/// <summary>
	/// Plain public fields with neither the Serializable attribute nor ISerializable and no
	/// methods; it carries no params_ or jumping-dark fields.
	/// </summary>
	public class StageModelNewType {

		//以下、StageModelのコピペです。
		//これをJSON形式へのエクスポート用のクラスとして使う。

		public string name_;
		public eStageType type_;
		public eStageGoalType goal_type_;
		public int limit_point_;
		public int goal_score_;
		public int reward_id_;
		public int cool_time_for_bomb_;
		public int cool_time_for_band_;
		public int cool_time_for_rescue_;
		public int min_bomb_count_;
		public int max_bomb_count_;
		public int party_hero_count_;
		public int max_rescue_count_;
		public int bomb_count_for_placed_bomb_;

		public int w_count_ = 1;
		public int h_count_ = 1;

		public List<InfoSlot> slot_map_ = new List<InfoSlot>();
		public List<InfoTile> tile_map_ = new List<InfoTile>();
		public List<bool> fixed_map_ = new List<bool>();

		public Dictionary<int , int> goal_tile_ = new Dictionary<int , int>();
		public List<eTileType> use_tile_ = new List<eTileType>();
		public List<string> tags_ = new List<string>();
		/// <summary>
		/// Sized 100 like its StageModel counterpart, with one entry per column entry point.
		/// </summary>
		public PopTileRating[] pop_tile_rating_ = new PopTileRating[100];
		public Dictionary<string, int> info_rescue_ = new Dictionary<string, int>();
		public InfoBoss info_boss_ = new InfoBoss();

		public List<InfoMonsterNewType> info_monster = new List<InfoMonsterNewType> ();

		public List<InfoShapeMatch> info_shape_ = new List<InfoShapeMatch>();
		public int[] rank_score_for_star = new int[3];
	}


	/// <summary>
	/// 配置できるシェイプマッチ.
	/// </summary>
	[System.Serializable]
	public class InfoShapeMatch : ICloneable
	{
		public eShapeMatchType shape_type_;
		public eTileType color_type_;

		public InfoShapeMatch()
		{
			
		}
		
		public object Clone()
		{
			// Both fields are enums and so value types, which makes the copy fully independent of
			// its source.
			return new InfoShapeMatch(){color_type_ = color_type_ , shape_type_ = shape_type_};
		}
	}

	/// <summary>
	/// スポーンするタイルのレート
	/// </summary>
	[System.Serializable]
	public class InfoRating
	{
		public eTileType tile_type_;
		public int rating_;

		/// <summary>
		/// There is no parameterless constructor, so each entry is built with its tile type and a
		/// weight, which GetTileRatingForAllEntryPointSum adds up per type.
		/// </summary>
		public InfoRating(eTileType tile_type , int rating)
		{
			tile_type_ = tile_type;
			rating_ = rating;
		}
	}

	/// <summary>
	/// ステージに存在するアニマルのタグ
	/// </summary>
	[System.Serializable]
	public class RescueAnimalTag
	{
		public const string kTag_1 = "rescue_cat";
		public const string kTag_2 = "rescue_dog";

		/// <summary>
		/// Equals the number of tags GetTags returns; keep the two in step when a tag is added.
		/// </summary>
		public const int kCountTag = 2;

		/// <summary>
		/// アニマルのタグを取得する
		/// </summary>
		/// <returns>アニマルのタグ.</returns>
		public static string[] GetTags()
		{
			var list = new string[] {kTag_1 , kTag_2};
			return list;
		}

		/// <summary>
		/// タグが含まれているかどうか
		/// </summary>
		/// <returns><c>true</c> if this instance is contains the specified tag; otherwise, <c>false</c>.</returns>
		/// <param name="tag">Tag.</param>
		public static bool IsContains(string tag)
		{
			var list = GetTags();
			foreach(var t in list){
				// string.Equals compares by value and case-sensitively; a null tag matches
				// nothing, so the method returns false.
				if (t.Equals(tag)) {
					return true;
				}
			}
			return false;
		}
	}
	
	/// <summary>
	/// ヒーローのタグ．
	/// </summary>
	[System.Serializable]
	public class HeroTag
	{
		public const string kRed = "hero_red";
		public const string kOrange = "hero_orange";
		public const string kYellow = "hero_yellow";
		public const string kGreen = "hero_green";
		public const string kBlue = "hero_blue";
		public const string kViolet = "hero_violet";
		/// <summary>
		/// Equals the six tags GetTags returns.
		/// </summary>
		public const int kCountTag = 6;
		
		/// <summary>
		/// ヒーローのタグの一覧を取得する．
		/// </summary>
		/// <returns>ヒーローのタグ一覧.</returns>
		public static string[] GetTags()
		{
			// This order fixes the order of the heroes that StageModel.GetHeros returns.
			var list = new string[] {kRed ,kOrange,  kYellow, kGreen, kBlue, kViolet};
			return list;
		}
		
		/// <summary>
		/// タグが存在するかどうか．
		/// </summary>
		/// <returns><c>true</c> if this instance is contains the specified tag; otherwise, <c>false</c>.</returns>
		/// <param name="tag">タグ.</param>
		public static bool IsContains(string tag)
		{
			var list = GetTags();
			foreach(var t in list){
				if (t.Equals(tag)) {
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// ヒーローのタグをタイルの種類に変換する．
		/// </summary>
		/// <returns>タイルの種類.</returns>
		/// <param name="hero_tag">ヒーローのタグ.</param>
		public static eTileType ToTileType(string hero_tag)
		{
			// Tags map in order to kNormal_1 through kNormal_6; any other string, rescue tags
			// included, logs and yields kNone.
			switch(hero_tag)
			{
			case HeroTag.kRed:
				return eTileType.kNormal_1;
			case HeroTag.kOrange:
				return eTileType.kNormal_2;
			case HeroTag.kYellow:
				return eTileType.kNormal_3;
			case HeroTag.kGreen:
				return eTileType.kNormal_4;
			case HeroTag.kBlue:
				return eTileType.kNormal_5;
			case HeroTag.kViolet:
				return eTileType.kNormal_6;
			default:
				Debug.Log("unknown hero : " +hero_tag);
				return eTileType.kNone;
			}
		}
		
		/// <summary>
		/// ヒーローのタグをヒーロータイプに変換する．
		/// </summary>
		/// <returns>ヒーロータイプ.</returns>
		/// <param name="hero_tag">ヒーローのタグ.</param>
		public static eHeroType ToHeroType(string hero_tag)
		{
			switch(hero_tag)
			{
			case HeroTag.kRed:
				return eHeroType.kRed;
			case HeroTag.kOrange:
				return eHeroType.kOrange;
			case HeroTag.kYellow:
				return eHeroType.kYellow;
			case HeroTag.kGreen:
				return eHeroType.kGreen;
			case HeroTag.kBlue:
				return eHeroType.kBlue;
			case HeroTag.kViolet:
				return eHeroType.kViolet;
			// An unknown tag falls back to kRed, so the result alone cannot tell it apart from
			// hero_red; GetHeros passes only tags from GetTags and so never reaches this branch.
			default:
				Debug.Log("unknown hero : " +hero_tag);
				return eHeroType.kRed;
			}
		}

	}
}
