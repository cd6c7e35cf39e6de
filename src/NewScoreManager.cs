/*
 * Accumulates a match-3 stage's score in static state. Init resets everything for a stage and its
 * hero team, and CollectTile records collected tiles and bombs. UpdateScore rebuilds every partial
 * score and the star count from those records plus the remaining turn, time and skill counts.
 * Scores come from stage-score table lookups keyed by score type and by whether the tile's hero is
 * in the team. The C2S getters package the records, and those returning a score or star count call
 * UpdateScore first. Init must run before collecting, since nothing else clears the lists.
 */
using UnityEngine;
using System.Collections.Generic;

using Puzzle.Model;
using MatchThree;

public class NewScoreManager
{
    /// <summary>
    /// One record per tile type. Counts are summed across CollectTile calls, while hero_lv_ and
    /// score_bonus_ are looked up once, when the type is first seen.
    /// </summary>
    public class CollectedTile
    {
        public int tile_count_;
        public int tile_bonus_count_;
        public int score_bonus_;
        public int hero_lv_;
        public eTileType tile_type_ = eTileType.kNormal_1;

        public void IncreaseTileCount(int val)
        {
            tile_count_ += val;
        }

        public void IncreaseBonusCount(int val)
        {
            tile_bonus_count_ += val;
        }
    }

    public static int remaining_turn_;
    public static int remaining_time_;
    public static int remaining_skill_;
    public static int remaining_sieg_;

    public static int score_total_;
    public static int score_tile_;
    public static int score_bomb_;
    public static int score_remaining_turn_;
    public static int score_remaining_time_;
    public static int score_remaining_skill_;
    public static int score_tile_bonus_;
    
    public static int star_count_;

    public static int game_score_;
    public static int bonus_score_;
    public static int hero_score_;
    public static short world_stage_no_;

    /// <summary>
    /// Team heroes copied in Init. IsUseHero checks tiles against this list to choose matched
    /// scoring and the tile bonus.
    /// </summary>
    public static List<Puzzle.Global.eHeroType> heroes_ = new List<Puzzle.Global.eHeroType>();
    public static List<CollectedTile> collected_tile_ = new List<CollectedTile>();
    /// <summary>
    /// One entry per collected bomb, duplicates kept, so each bomb is scored separately.
    /// </summary>
    public static List<eTileType> collected_bomb_ = new List<eTileType>();

    public static void Init(short world_stage_no, List<Puzzle.Global.eHeroType> heroes)
    {
        world_stage_no_ = world_stage_no;

        score_total_ = 0;
        score_tile_ = 0;
        score_bomb_ = 0;
        score_remaining_turn_ = 0;
        score_remaining_time_ = 0;
        score_remaining_skill_ = 0;
        score_tile_bonus_ = 0;
        collected_bomb_.Clear();

        remaining_skill_ = 0;
        remaining_turn_ = 0;
        remaining_time_ = 0;
        
        bonus_score_ = 0;
        game_score_ = 0;
        hero_score_ = 0;

        star_count_ = 0;

        collected_tile_.Clear();
        heroes_.Clear();
        for (int i = 0; i < heroes.Count; ++i)
        {
            heroes_.Add(heroes[i]);
        }
    }


    public static void IncreaseBomb(eTileType tile_type)
    {
        collected_bomb_.Add(tile_type);
    }

    // 일반타일, 화석타일
    public static void CollectTile(eTileType tile_type, int tile_count, int bonus_count, bool is_bomb = false)
    {
        // Bombs are only appended to the bomb list. Other tiles merge into the existing record of
        // the same type or create a new one, so collected_tile_ never holds two records for a
        // type.
        if (is_bomb)
        {
            IncreaseBomb(tile_type);
        }
        else
        {
            bool have_tile = false;
            for (int i = 0; i < collected_tile_.Count; ++i)
            {
                if (collected_tile_[i].tile_type_ == tile_type)
                {
                    collected_tile_[i].IncreaseTileCount(tile_count);
                    collected_tile_[i].IncreaseBonusCount(bonus_count);
                    have_tile = true;
                    break;
                }
            }

            if (have_tile == false)
            {
                Puzzle.Global.eHeroType hero_type = NewMatch3Global.GetHeroType(tile_type);
                CollectedTile val_tile = new CollectedTile();
                val_tile.tile_count_ = tile_count;
                val_tile.tile_bonus_count_ = bonus_count;
                val_tile.tile_type_ = tile_type;
                // The hero level comes from the equipment class for the user's star count. That
                // level's score_bonus_ is stored for GetTileBonusScore and GetScoreBonus.
                val_tile.hero_lv_ = EquipmentStats.GetEquipClassForStarCount(hero_type, NewUserData.GetStarCountForHeroLv());
                ModelHeroLevel_Data.Data lv_data = Puzzle.HeroLevelDataManager.Get(hero_type, val_tile.hero_lv_);
                val_tile.score_bonus_ = lv_data.score_bonus_;
                collected_tile_.Add(val_tile);
            }
        }

        // Recomputes the whole score on every collection, then logs the raw counts and shows the
        // new total.
        UpdateScore();
        NewMatch3Stage.Self.PlayLogger.CollectTile(tile_type, tile_count, bonus_count);
        NewMatch3UI.Self.SetScore(score_total_);
    }

    public static void SetRemainingValue(int turn, int time, int skill)
    {
        // These counts feed the turn, time and skill parts of UpdateScore; they stay 0 after Init
        // until this is called.
        remaining_turn_ = turn;
        remaining_time_ = time;
        remaining_skill_ = skill;
    }

    public static Dictionary<eTileType, int> GetCollectedTilesForC2SData()
    {
        Dictionary<eTileType, int> ret = new Dictionary<eTileType, int>();

        for (int i = 0; i < collected_tile_.Count; i++)
        {
            // Maps each type to its bonus count. Add cannot meet a duplicate key because
            // CollectTile keeps one record per type.
            ret.Add(collected_tile_[i].tile_type_, collected_tile_[i].tile_bonus_count_);
        }

        return ret;
    }

    public static List<Puzzle.Global.eHeroType> GetHeroesForC2SData()
    {
        List<Puzzle.Global.eHeroType> ret = new List<Puzzle.Global.eHeroType>();

        for (int i = 0; i < heroes_.Count; i++)
        {
            ret.Add(heroes_[i]);
        }

        return ret;
    }
     
        
    public static List<eTileType> GetCollectedBombForC2SData()
    {
        // Returns the list itself rather than a copy, so the caller sees later bombs and Init's
        // Clear.
        List<eTileType> ret = collected_bomb_;

        return ret;
    }

    public static int GetScoreForC2SData()
    {
        // UpdateScore runs first so the total includes the latest remaining turn, time and skill
        // values.
        UpdateScore();
        return score_total_;
    }

    public static byte GetStarCountForC2SData()
    {
        UpdateScore();
        return (byte)star_count_;
    }

    /// <summary>
    /// Rebuilds every part from scratch instead of adding to it, so it can be called any number of
    /// times. Example: tile score 500, bombs 200, 3 turns left at 100 each and a tile bonus of 50
    /// give 1050 with no time or skill left.
    /// </summary>
    public static void UpdateScore()
    {
        score_tile_ = GetCollectedTileScore();
        score_bomb_ = GetCollectedBombScore();
        score_remaining_turn_ = GameData.TableData.GetStageScore(Puzzle.Global.eScoreType.kTurn, Puzzle.Global.eColorMatchType.kNone) * remaining_turn_;
        score_remaining_time_ = GameData.TableData.GetStageScore(Puzzle.Global.eScoreType.kTime, Puzzle.Global.eColorMatchType.kNone) * remaining_time_;
        score_remaining_skill_ = GameData.TableData.GetStageScore(Puzzle.Global.eScoreType.kSkill, Puzzle.Global.eColorMatchType.kNone) * remaining_skill_;
        score_tile_bonus_ = GetTileBonusScore();

        score_total_ = score_tile_ + score_bomb_ + score_remaining_skill_ + score_remaining_time_ + score_remaining_turn_ + score_tile_bonus_;
        star_count_ = GetStarCount(world_stage_no_, score_total_);
    }

    /// <summary>
    /// Returns hero_lv_ from the first tile record whose type maps to this hero, or 1 when the hero
    /// has no record.
    /// </summary>
    private static int GetHeroLv(Puzzle.Global.eHeroType hero)
    {
        for (int i = 0; i < collected_tile_.Count; ++i)
        {
            Puzzle.Global.eHeroType collected_hero = NewMatch3Global.GetHeroType(collected_tile_[i].tile_type_);
            if (hero == collected_hero)
            {
                return collected_tile_[i].hero_lv_;
            }
        }
        return 1;
    }

    /// <summary>
    /// Same search as GetHeroLv but yields score_bonus_, or 0 when no tile of this hero was
    /// collected. A bomb therefore earns a bonus only if a plain or fossil tile of the same hero
    /// was collected.
    /// </summary>
    private static int GetScoreBonus(Puzzle.Global.eHeroType hero)
    {
        for (int i = 0; i < collected_tile_.Count; ++i)
        {
            Puzzle.Global.eHeroType collected_hero = NewMatch3Global.GetHeroType(collected_tile_[i].tile_type_);
            if (hero == collected_hero)
            {
                return collected_tile_[i].score_bonus_;
            }
        }
        return 0;
    }

    /// <summary>
    /// Counts team heroes only. Each tile record adds score_bonus_ times its bonus count, and each
    /// bomb adds its hero's score_bonus_ once. A team-hero record with bonus 5 and bonus count 12
    /// adds 60.
    /// </summary>
    private static int GetTileBonusScore()
    {
        int score = 0;

        for (int i = 0; i < collected_tile_.Count; ++i)
        {
            if (IsUseHero(collected_tile_[i].tile_type_))
            {
               score += collected_tile_[i].score_bonus_ * collected_tile_[i].tile_bonus_count_;
            }
        }

        for (int i = 0; i < collected_bomb_.Count; ++i)
        {
            if (IsUseHero(collected_bomb_[i]))
            {
                score += GetScoreBonus(NewMatch3Global.GetHeroType(collected_bomb_[i]));
            }
        }

        return score;
    }

    /// <summary>
    /// Tiles outside the normal and fossil ranges score nothing. Every other record uses the stage
    /// score for its type and match state, times tile_bonus_count_.
    /// </summary>
    private static int GetCollectedTileScore()
    {
        int score = 0;

        for (int i = 0; i < collected_tile_.Count; ++i)
        {
            Puzzle.Global.eScoreType score_type = GetScoreType(collected_tile_[i].tile_type_);

            if (score_type != Puzzle.Global.eScoreType.kNone)
            {
                Puzzle.Global.eColorMatchType color_type = GetColorMatchType(collected_tile_[i].tile_type_, score_type);
                int stage_score = GameData.TableData.GetStageScore(score_type, color_type);
                score += stage_score * collected_tile_[i].tile_bonus_count_;
                
            }
        }
        
        return score;
    }

    /// <summary>
    /// Every bomb adds one kBomb stage score, matched or mismatched according to its hero.
    /// </summary>
    private static int GetCollectedBombScore()
    {
        int score = 0;

        for (int i = 0; i < collected_bomb_.Count; ++i)
        {
            Puzzle.Global.eColorMatchType color_type = GetColorMatchType(collected_bomb_[i], Puzzle.Global.eScoreType.kBomb);
            int stage_score = GameData.TableData.GetStageScore(Puzzle.Global.eScoreType.kBomb, color_type);
            score += stage_score;
        }

        return score;
    }

    /// <summary>
    /// Types 1 to 6 of the normal and fossil ranges get their score type; anything else returns
    /// kNone.
    /// </summary>
    private static Puzzle.Global.eScoreType GetScoreType(eTileType tile_type)
    {
       switch (tile_type)
        {
            case eTileType.kNormal_1:
            case eTileType.kNormal_2:
            case eTileType.kNormal_3:
            case eTileType.kNormal_4:
            case eTileType.kNormal_5:
            case eTileType.kNormal_6:
                return Puzzle.Global.eScoreType.kNormalTile;

            case eTileType.kFossil_1:
            case eTileType.kFossil_2:
            case eTileType.kFossil_3:
            case eTileType.kFossil_4:
            case eTileType.kFossil_5:
            case eTileType.kFossil_6:
                return Puzzle.Global.eScoreType.kFossilTile;
        }
        return Puzzle.Global.eScoreType.kNone;
    }

    private static bool IsUseHero(eTileType tile_type)
    {
        Puzzle.Global.eHeroType hero_type = NewMatch3Global.GetHeroType(tile_type);
        for (int i = 0; i < heroes_.Count; ++i)
        {
            if (heroes_[i] == hero_type)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Tile, fossil and bomb scores are matched when the tile's hero is in the team and mismatched
    /// otherwise; any other score type gets kNone.
    /// </summary>
    private static Puzzle.Global.eColorMatchType GetColorMatchType(eTileType tile_type, Puzzle.Global.eScoreType score_type)
    {
        switch (score_type)
        {
            case Puzzle.Global.eScoreType.kNormalTile:
            case Puzzle.Global.eScoreType.kFossilTile:
            case Puzzle.Global.eScoreType.kBomb:
                {
                    if (IsUseHero(tile_type))
                    {
                        return Puzzle.Global.eColorMatchType.kMatch;
                    }
                    return Puzzle.Global.eColorMatchType.kMismatch;
                }
        }

        return Puzzle.Global.eColorMatchType.kNone;
    }

    /// <summary>
    /// Returns the one-, two- and three-star thresholds in that order, or an empty list when the
    /// stage has no guide data.
    /// </summary>
    public static List<int> GetStarScores(int world_stage_no)
    {
        List<int> ret = new List<int>();
        int star_key = GameData.TableKey.GetStarScore((short)world_stage_no);
        ModelStageGuide_Data.Data stage_guide_data = NewDataManager.StageGuideData.Get(star_key);

        if (stage_guide_data != null)
        {
            ret.Add(stage_guide_data.star_1_score_);
            ret.Add(stage_guide_data.star_2_score_);
            ret.Add(stage_guide_data.star_3_score_);
        }

        return ret;
    }

    /// <summary>
    /// Picks the highest threshold reached. With thresholds 1000, 2000 and 3000, a score of 2500
    /// gives 2 stars and 999 gives 0. Without guide data the count stays 0.
    /// </summary>
    public static int GetStarCount(short world_stage_no, int score)
    {
        int star_count = 0;
        int star_key = GameData.TableKey.GetStarScore(world_stage_no);

        ModelStageGuide_Data.Data data = NewDataManager.StageGuideData.Get(star_key);
        if(data != null)
        {
            if(score >= data.star_3_score_)
            {
                star_count = 3;
            }
            else if(score >= data.star_2_score_)
            {
                star_count = 2;
            }
            else if(score >= data.star_1_score_)
            {
                star_count = 1;
            }
            else
            {
                star_count = 0;
            }
        }

        return star_count;
    }
}
