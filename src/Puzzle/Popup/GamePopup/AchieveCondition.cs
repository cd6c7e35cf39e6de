/*
 * Builds a row of progress columns for a popup, one column per stage goal, reading live progress
 * from the match-three singletons according to the stage's goal type. AchieveCondition picks the
 * column class for that goal, gets an instance from its static Create, parents and spaces it under
 * the given parent, and keeps it so Release can tear all of them down. Each column class only
 * stores its values in Create and clones its prefab, fills labels, gauge and sprite later in
 * Unity's Start, so the caller can still parent and position the object in between. Every column
 * ends by moving its prefab to the "+4" sorting layer.
 */
using System;
using System.Collections.Generic;
using Common;
using MatchThree.Heroes;
using NGUI_Extend;
using Puzzle.Global;
using Puzzle.Model;
using Puzzle.UI;
using UnityEngine;

namespace Puzzle.Popup.GamePopup {
	/// <summary>
	/// All columns are built once, in the constructor; a goal type with no case in the switch
	/// produces no columns at all.
	/// </summary>
	public class AchieveCondition {
		/// <summary>
		/// Every column created for the goal, in creation order, so Release can reach each one.
		/// </summary>
		private List<IPlayOnColumn> play_on_column_group_ = new List<IPlayOnColumn>();

        /// <summary>
        /// depth is handed to every column and later applied to its cloned prefab; parent becomes
        /// the parent of each column object.
        /// </summary>
        public AchieveCondition(eStageGoalType stage_type, GameObject parent, int depth) {
            switch (stage_type) {
			case eStageGoalType.kTree:
                // Score progress is capped at 1 so the gauge cannot be drawn past full.
                float rate = NewGoalScore.Self.Percent;
                rate      = Mathf.Min(rate, 1.0f);
                PlayOnScore score_obj = PlayOnScore.Create(rate, depth);
                SetFamilyColumn(parent, score_obj.gameObject, 0, 1);
                play_on_column_group_.Add(score_obj);
                break;
			case eStageGoalType.kCollectTile:
                int count = 0;
                // One column per entry in goal_tile_; count supplies each column's slot index, and
                // the entry total is used for centring the row.
                foreach (var pair in NewMatch3Stage.Self.StageData.goal_tile_) {
                    int collected = NewCollectTile.Self.GetTileCount((MatchThree.eTileType)pair.Key);
                    // The count handed to the column is the goal minus GetTileCount, with the goal
                    // as total; for example a goal of 10 with 4 reported passes 6 of 10.
                    PlayOnLeftMultiple multiple_obj = PlayOnLeftMultiple.Create(HeroColor.GetHeroColor((MatchThree.eTileType)pair.Key), pair.Value - collected, pair.Value, depth);//collect_tile(eTileType)→Heroのスプライト名に変換
                    SetFamilyColumn(parent, multiple_obj.gameObject, count++, NewMatch3Stage.Self.StageData.goal_tile_.Count);
                    play_on_column_group_.Add(multiple_obj);
                }
				break;
			case eStageGoalType.kRemoveCloud:
                int left_cloud = NewCloud.Self.Count;
                int total_cloud = NewCloud.Self.TotalCount;
                // Cloud, shape and defence goals share the single-icon PlayOnLeft column; the goal
                // type passed last tells it which icon to show.
                PlayOnLeft cloud_obj = PlayOnLeft.Create(left_cloud, total_cloud, depth, eStageGoalType.kRemoveCloud);
                SetFamilyColumn(parent, cloud_obj.gameObject, 0, 1);
                play_on_column_group_.Add(cloud_obj);
				break;
			case eStageGoalType.kShapeMatch:
                int left_waypoint = NewShapeMatch.Self.Count;
                // The remaining count comes from NewShapeMatch while the total comes from the
                // stage's info_shape_ list.
                int goal_waypoint = NewMatch3Stage.Self.StageData.info_shape_.Count;
                PlayOnLeft waypoint_obj = PlayOnLeft.Create(left_waypoint, goal_waypoint, depth, eStageGoalType.kShapeMatch);
                SetFamilyColumn(parent, waypoint_obj.gameObject, 0, 1);
                play_on_column_group_.Add(waypoint_obj);
				break;
			case eStageGoalType.kRescue:
                int idx              = 0;
                foreach (NewRescue.Cage cage in NewRescue.Self.Cages) {
                    // Cage counts are cast to int, and the count passed is totalCount minus count,
                    // with totalCount as the goal.
                    PlayOnLeftMultiple rescue_obj = PlayOnLeftMultiple.Create(NewMatch3Global.GetAnimalName(cage.type), (int)(cage.totalCount - cage.count), (int)cage.totalCount, depth);
                    SetFamilyColumn(parent, rescue_obj.gameObject, idx++, NewRescue.Self.Cages.Count);
                    play_on_column_group_.Add(rescue_obj);
                }
				break;
			case eStageGoalType.kBattle:
                int count1 = 0;
                int max = NewMonsters.Self.Monsters.Count;
                foreach (NewMonster monster in NewMonsters.Self.Monsters) {
                    float hp_rate      = monster.Hp / monster.MaxHp;
                    // The HP ratio is capped at 1 so the damage fraction 1 - hp_rate handed to the
                    // column never goes below zero.
                    hp_rate           = Mathf.Min(hp_rate, 1.0f);
                    // IsNormal is passed as the success flag, which selects bg2, the _1 sprite and
                    // the 0.9 scale when true.
                    PlayOnBattle battle_obj = PlayOnBattle.Create(monster.Name, 1.0f - hp_rate, monster.IsNormal, depth);
                    SetFamilyColumn(parent, battle_obj.gameObject, count1++, NewMonsters.Self.Monsters.Count);
                    play_on_column_group_.Add(battle_obj);
                }
				break;
			case eStageGoalType.kBossBattle:
                // Only the first monster is shown, so a boss-battle stage needs at least one entry
                // in Monsters.
                NewMonster boss = NewMonsters.Self.Monsters[0];
                float boss_rate   = boss.Hp / boss.MaxHp;
                boss_rate        = Mathf.Min(boss_rate, 1.0f);
                PlayOnBossBattle boss_obj = PlayOnBossBattle.Create(boss.Name, 1.0f - boss_rate, depth);
                SetFamilyColumn(parent, boss_obj.gameObject, 0, 1);
                play_on_column_group_.Add(boss_obj);
				break;
			case eStageGoalType.kDefence:
                // ClearCount goes in as the left count and TotalCount as the goal, so the column's
                // progress label shows TotalCount minus ClearCount.
                PlayOnLeft defence_obj = PlayOnLeft.Create(NewDefence.Self.ClearCount, NewDefence.Self.TotalCount, depth, eStageGoalType.kDefence);
                SetFamilyColumn(parent, defence_obj.gameObject, 0, 1);
                play_on_column_group_.Add(defence_obj);
				break;
            }
        }

        /// <summary>
        /// Lays columns out horizontally 210 units apart, centred on the parent; centre is
        /// -(max-1)*105, so max 3 places columns at -210, 0 and 210, max 2 at -105 and 105, and a
        /// single column at 0.
        /// </summary>
        private void SetFamilyColumn(GameObject parent, GameObject column, int idx, int max) {
            float center = ((max - 1) * -210) / 2;

            GO.SetFamilyAndNormalize(parent, column);
            // localPosition is assigned after parenting, so the offset is measured in the parent's
            // space.
            column.transform.localPosition = new Vector3(center + (210 * idx), 0);
        }

		/// <summary>
		/// Asks each column to release its cloned prefab; the column objects made by Create are not
		/// destroyed here.
		/// </summary>
		public void Release() {
			foreach (var obj in play_on_column_group_) {
				obj.Release();
			}
		}
	}


    /// <summary>
    /// Column for one normal-battle monster: a damage gauge plus the monster sprite, shown either
    /// with a success look (bg2, sprite suffix _1, scaled to 0.9) or a failure look (bg1, sprite
    /// suffix _0, percentage balloon).
    /// </summary>
    class PlayOnBattle : MonoBehaviour, IPlayOnColumn {
        private GameObject res_;
        private float rate_;
        private int depth_;
        private string monster_type_;
        private bool is_sucess_;

        /// <summary>
        /// Only stores arguments; the visuals are built in Start, which Unity runs later, after
        /// AchieveCondition has parented and positioned the returned object.
        /// </summary>
        public static PlayOnBattle Create(string monster_type, float rate, bool is_sucess, int depth) {
            GameObject go   = Common.GO.Create("play_on_battle");
            PlayOnBattle obj = go.AddComponent<PlayOnBattle>();
            obj.monster_type_ = monster_type;
            obj.rate_        = rate;
            obj.depth_       = depth;
            obj.is_sucess_   = is_sucess;
            return obj;
        }

        private void Start() {
            // The prefab is cloned fresh for each column and parented under this object, so
            // scaling this object in SetSucess also scales the prefab.
            res_              = ResourcePool.Clone(eResId.kAchieveConditionBattle);
            GO.SetFamilyAndNormalize(gameObject, res_);
            res_.ChangeUIDepth(depth_);

            if (is_sucess_) {
                SetSucess();
            } else {
                SetFail();
            }
            // rate_ is the damage fraction, so a rate of 0.756 draws a gauge about three quarters
            // full.
            UiManager.DrawGaugeAddShadow(GO.GetChild(res_, "gauge"), this.rate_, true);
            SetMonster();
            PopupObject.SetSortingLayer(res_, "+4");
        }

        //--------------------------------------------------------------------------------------------------------------
        private void SetMonster() {
            // The character renderer is looked up under bg2 for a success and bg1 otherwise,
            // matching the background SetSucess or SetFail left active.
            SpriteRenderer sprite_0    = res_.transform.FindChild(((is_sucess_) ? "bg2" : "bg1") + "/window/character").GetComponent<SpriteRenderer>();
            string         sprite_name = NewMatch3Global.GetSpriteName(monster_type_);
            string         name_0      = sprite_name + ((is_sucess_) ? "_1" : "_0");
            Sprite[]       sprites     = Resources.LoadAll<Sprite>(NewMatch3Global.GetAtlasName(monster_type_));
            // The whole atlas is loaded and scanned for the first sprite whose name is the sprite
            // name plus the suffix; if none matches, the renderer keeps whatever sprite it had.
            for (int i = 0; i < sprites.Length; ++i) {
                if (sprites[i].name == name_0) {
                    sprite_0.sprite = sprites[i];
                    break;
                }
            }
            // The layer is set whether or not a matching sprite was found.
            GO.SetLayer(sprite_0.gameObject, "PopupLayer");
        }

        //--------------------------------------------------------------------------------------------------------------
        private void SetSucess() {
            GO.GetChild(res_, "bg1").SetActive(false);
            GO.GetChild(res_, "bg2").SetActive(true);
            // Scales the whole column object, including the cloned prefab under it, to 90%.
            gameObject.transform.localScale = new Vector3(0.9f, 0.9f);
        }
        //--------------------------------------------------------------------------------------------------------------
        private void SetFail() {
            GO.GetChild(res_, "bg1").SetActive(true);
            GO.GetChild(res_, "bg2").SetActive(false);
            // rate_ is truncated to a whole percentage, so 0.756 shows "75".
            UiManager.TextString(GO.GetChild(res_, "balloon", "Label1"), ((int)(rate_ * 100)).ToString());
        }

        /// <summary>
        /// Destroys only the cloned prefab; the column object made in Create stays in place.
        /// </summary>
        public void Release() {
            DestroyImmediate(res_);
        }
    }

    //--------------------------------------------------------------------------------------------------------------
    class PlayOnBossBattle : MonoBehaviour , IPlayOnColumn {
        private GameObject res_;
        private float rate_;
        private int depth_;
        private string monster_type_;
        private bool Init_;

        /// <summary>
        /// Column for a single boss: same prefab-then-sprite steps as PlayOnBattle but one layout,
        /// with no success branch.
        /// </summary>
        public static PlayOnBossBattle Create(string monster_type, float rate, int depth) {
            GameObject go   = Common.GO.Create("play_on_boss_battle");
            PlayOnBossBattle obj = go.AddComponent<PlayOnBossBattle>();
            obj.monster_type_ = monster_type;
            obj.rate_ = rate;
            obj.depth_ = depth;
            return obj;
        }

        private void Start() {
            res_ = ResourcePool.Clone(eResId.kAchieveConditionBossBattle);
            GO.SetFamilyAndNormalize(gameObject, res_);
            res_.ChangeUIDepth(depth_);
            UiManager.DrawGaugeAddShadow(GO.GetChild(res_, "gauge"), rate_, true);
            // Gauge and balloon both come from rate_, the balloon as a truncated percentage such
            // as "40" for 0.4.
            UiManager.TextString(GO.GetChild(res_, "balloon", "Label1"), ((int)(rate_ * 100)).ToString());
            SetMonster();
            PopupObject.SetSortingLayer(res_, "+4");
        }

        //--------------------------------------------------------------------------------------------------------------
        public void Update() {
            if (Init_) { return; }
            Init_ = true;
        }

        //--------------------------------------------------------------------------------------------------------------
        private void SetMonster() {
            // Always uses the _0 sprite, placed under window/item; if no sprite of that name
            // exists the renderer is left unchanged.
            SpriteRenderer sprite_0    = res_.transform.FindChild("window/item").GetComponent<SpriteRenderer>();
            string         sprite_name = NewMatch3Global.GetSpriteName(monster_type_);
            string         name_0      = sprite_name + "_0";
            Sprite[]       sprites     = Resources.LoadAll<Sprite>(NewMatch3Global.GetAtlasName(monster_type_));
            for (int i = 0; i < sprites.Length; ++i) {
                if (sprites[i].name == name_0) {
                    sprite_0.sprite = sprites[i];
                    break;
                }
            }
            GO.SetLayer(sprite_0.gameObject, "PopupLayer");
        }

        /// <summary>
        /// Destroys only the cloned prefab, not this column object.
        /// </summary>
        public void Release() {
            DestroyImmediate(res_);
        }
    }

    //--------------------------------------------------------------------------------------------------------------
	class PlayOnLeft : MonoBehaviour, IPlayOnColumn {
        /// <summary>
        /// Chooses the icon: kRemoveCloud shows "cloud", kShapeMatch "signpost", and any other type
        /// "defence".
        /// </summary>
        private eStageGoalType goal_type_;
        private GameObject res_;
		private int left_count_;
		private int goal_count_;
		private int depth_;

        /// <summary>
        /// Stores counts only; Start renders them once Unity calls it.
        /// </summary>
        public static PlayOnLeft Create(int left_count, int goal_count, int depth, eStageGoalType goal_type) {
            GameObject go   = Common.GO.Create("play_on_defence");
            PlayOnLeft obj = go.AddComponent<PlayOnLeft>();
            obj.goal_type_ = goal_type;
            obj.left_count_ = left_count;
            obj.goal_count_ = goal_count;
            obj.depth_ = depth;
            return obj;
        }

        private void Start() {
            res_              = ResourcePool.Clone(eResId.kAchieveConditionLeft);
            GO.SetFamilyAndNormalize(gameObject, res_);
            res_.ChangeUIDepth(depth_);

            NGUIRadioButtonGroup radio_group = GO.GetChild(res_, "window", "item").AddComponent<NGUIRadioButtonGroup>();
            if (goal_type_ == eStageGoalType.kRemoveCloud) {
                radio_group.SetActiveOnly("cloud");
            } else if (goal_type_ == eStageGoalType.kShapeMatch) {
                radio_group.SetActiveOnly("signpost");
            } else {
                radio_group.SetActiveOnly("defence");
            }
			// Progress is goal minus left; for example 3 left of 10 shows current 7, goal 10, a
			// 0.7 gauge and 3 in the balloon.
			UiManager.TextString(GO.GetChild(res_, "label_progress", "current"), (this.goal_count_ - this.left_count_).ToString());
			UiManager.TextString(GO.GetChild(res_, "label_progress", "goal"), this.goal_count_.ToString());
			// Float division, so a goal count of 0 yields NaN or infinity rather than throwing.
			float rate = (float)(this.goal_count_ - this.left_count_) / (float)this.goal_count_;
			UiManager.DrawGaugeAddShadow(GO.GetChild(res_, "gauge"), rate, true);
			UiManager.TextString(GO.GetChild(res_, "balloon", "Label1"), this.left_count_.ToString());
            PopupObject.SetSortingLayer(res_, "+4");
		}

		public void Release() {
			DestroyImmediate(res_);
		}
	}

	//------------------------------------------------------------
	class PlayOnLeftMultiple : MonoBehaviour, IPlayOnColumn {
        private GameObject res_;
		private string item_name_;
        private int collected_count_;
		private int goal_count_;
		private int depth_;
		
		//------------------------------------------------------------
        public static PlayOnLeftMultiple Create(string item_name, int collected_count, int goal_count, int depth) {
            GameObject go   = Common.GO.Create("play_on_score");
            PlayOnLeftMultiple obj = go.AddComponent<PlayOnLeftMultiple>();
            obj.item_name_ = item_name;
            obj.collected_count_ = collected_count;
            obj.goal_count_ = goal_count;
            obj.depth_ = depth;
            return obj;
        }

        //------------------------------------------------------------
        private void Start() {
            res_              = ResourcePool.Clone(eResId.kAchieveConditionLeftMultiple);
            GO.SetFamilyAndNormalize(gameObject, res_);
            res_.ChangeUIDepth(depth_);

            // Success needs an exact match; a count above the goal takes the failure branch.
            if (collected_count_ == goal_count_) {
                SetSucess();
            } else {
                SetFail();
            }
            // For example 4 of 10 draws a 0.4 gauge.
            float rate = (float)collected_count_ / (float)goal_count_;
			UiManager.DrawGaugeAddShadow(GO.GetChild(res_, "gauge"), rate, true);
            PopupObject.SetSortingLayer(res_, "+4");
        }

        //------------------------------------------------------------
        private void SetSucess() {
            GO.GetChild(res_, "bg1").SetActive(false);
            GO.GetChild(res_, "bg2").SetActive(true);
            // Each background holds its own item icon group, so the icon is chosen under the
            // background being shown, using item_name_ as the child to keep.
            var radio_group =    GO.GetChild(res_, "bg2", "window", "item").AddComponent<NGUIRadioButtonGroup>();
            radio_group.SetActiveOnly(item_name_);
            gameObject.transform.localScale = new Vector3(0.9f, 0.9f);
        }

        //------------------------------------------------------------
        private void SetFail() {
            GO.GetChild(res_, "bg1").SetActive(true);
            GO.GetChild(res_, "bg2").SetActive(false);
            NGUIRadioButtonGroup radio_group =   GO.GetChild(res_, "bg1", "window", "item").AddComponent<NGUIRadioButtonGroup>();
            radio_group.SetActiveOnly(item_name_);
            UiManager.TextString(GO.GetChild(res_, "bg1", "label_progress", "current"), collected_count_.ToString());
            UiManager.TextString(GO.GetChild(res_, "bg1", "label_progress", "goal"),  goal_count_.ToString());
            // The balloon shows the shortfall, so 4 of 10 shows 6.
            UiManager.TextString(GO.GetChild(res_, "bg1", "balloon", "Label1"),  (goal_count_ - collected_count_).ToString());
        }

        public void Release() {
            DestroyImmediate(res_);
        }
	}
}
