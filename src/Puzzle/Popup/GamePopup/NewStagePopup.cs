/*
 * Base class for the stage popups. Init is the shared builder. It computes the flat stage number
 * and reads the player's stars and reward flag for the stage. It also clones the stage model and
 * instantiates the popup prefab. Then it fills the background, the stage number, the stars and
 * crystal reward, and the mission panel, and finally calls the virtual SetEntries. The two stage
 * popups in this document call Init from Start or LoadStage and override SetEntries to draw the
 * hero party. The static SetHeroSprite is shared with them, and the leaderboard helpers open or
 * close the leaderboard around the popup.
 */
using System.Collections.Generic;
using Puzzle.Global;
using Puzzle.Language;
using Puzzle.Model;
using Puzzle.Social;
using Puzzle.UI;

namespace Puzzle.Popup.GamePopup
{
    public class NewStagePopup : PopupObject 
	{
		/// <summary>
		/// Flat stage number, 25 stages per episode, also shown on the badge.
		/// </summary>
		int mEpStage;

		StageModel mStageModel;


        //----------------------------------------

		protected StageModel StageModelData { get { return mStageModel; } }

        /// <summary>
        /// A stage with no saved record shows zero stars and counts as not rewarded. The popup
        /// works on a clone of the model returned by GameData. res_ is created here, so every later
        /// step, including the subclass SetEntries, needs Init to run first.
        /// </summary>
        protected void Init( int ep_no, int stage_no )
		{
			int earnedStarCount	= 0;
			bool isReswarded	= false;

			mEpStage = (25 * (ep_no - 1)) + stage_no;			

			NewUserData.Stage stage = NewUserData.GetStage( (short)ep_no, (short)stage_no );			
			if( stage != null )
			{
				earnedStarCount = (int)stage.mStar;
				isReswarded = (bool)stage.mIsRewarded;
			}

			mStageModel = Model.GameData.GetStageModel(ep_no, stage_no, mEpStage ).Clone() as StageModel;		

			res_ = Common.Res.LoadInstantiateAndNormalize( PopupManager.Obj, GetPopupPrefabPath(type_), out Common.Res.result_ );
			Common.GO.SetFamilyAndNormalize( PopupManager.Obj, res_ );
			
			// Places the new layout at height 80.
			InitPosAndLayer(80.0f);
			
			
			SetBG(ep_no, stage_no);
			UiManager.TextString( res_.transform.FindChild("wappen/stagecount").gameObject, mEpStage.ToString() );

			SetEarnedStar(earnedStarCount, isReswarded, mStageModel.reward_id_);
			SetMission(mStageModel);
			SetEntries( mStageModel.IsRandomEntry(), mStageModel.GetPartyHeroes() );
		
			// 세팅 끝나고 sorting layer 정함
            SetSortingLayer(res_, "+4");
		}
        protected virtual void SetEntries(bool isRandom, List<eHeroType> entries)
        {

        }


        /// <summary>
        /// The sprite name is "cha_&lt;color&gt;_&lt;name&gt;". Name "x" marks a hero the player
        /// does not own and drops alpha to 100/255, about 0.39, while every other name restores
        /// full alpha. For every hero but red, a step above 0 writes the unlock stage and shows the
        /// lock if the hero is unowned, and a step above 1 shows deselect for owned heroes. The
        /// default of 10 does both.
        /// </summary>
        public static  void SetHeroSprite(UnityEngine.GameObject hero, eHeroType heroType, string name, int step = 10)
        {
            string img_name = MatchThree.Heroes.HeroColor.GetHeroColor(heroType);
            UISprite select_border = hero.transform.FindChild("character").GetComponent<UISprite>();
            select_border.spriteName = "cha_" + img_name + "_" + name;
            if( name == "x" )
            {
                UnityEngine.Color tmp_color = select_border.color;
                tmp_color.a = 100.0f / 255.0f;
                select_border.color = tmp_color;
            }
            else
            {
                UnityEngine.Color tmp_color = select_border.color;
                tmp_color.a = 255.0f / 255.0f;
                select_border.color = tmp_color;
            }

            if( heroType != eHeroType.kRed )
            {
                if (step > 0)
                {
                    ScriptManager.Inst.WriteTextNumber(hero.transform.FindChild("lock/label").gameObject, NewHeroes.GetAppearHeroStage(heroType));
                    hero.transform.FindChild("lock").gameObject.SetActive(NewHeroes.IsContainHero(heroType) == false);
                }
                if (step > 1)
                {
                    hero.transform.FindChild("deselect").gameObject.SetActive(NewHeroes.IsContainHero(heroType));
                }
            }
            hero.transform.FindChild("bg").gameObject.GetComponent<UISprite>().color = MatchThree.Heroes.HeroColor.GetBGColor(heroType);
        }

        /// <summary>
        /// Star i of 1 to 3 is shown when i &lt;= earnedStarCount, so 2 stars light stars 1 and 2.
        /// The crystal is shown only if the reward is unclaimed and gives crystals.
        /// </summary>
        protected void SetEarnedStar(int earnedStarCount, bool isReswarded, int rewardId)
        {
            UnityEngine.Transform star_holder = this.res_.transform.FindChild("wappen/starholder");

            if (star_holder == null)
                return;

            for (int i = 1; i <= 3; i++)
            {
                star_holder.FindChild("earnedstar_" + i.ToString()).gameObject.SetActive(i <= earnedStarCount);
            }

            ModelReward_Data.Data reward = NewDataManager.RewardData.Get(rewardId);
            UnityEngine.GameObject crystal = res_.transform.FindChild("wappen/ico_crystal").gameObject;
            crystal.SetActive(isReswarded == false && reward != null && reward.crystal_ > 0);

            // activeInHierarchy also depends on the crystal's parents, not just the SetActive call
            // above.
            if( crystal.activeInHierarchy == true )
            {
                if( reward != null )
                {
                    ScriptManager.Inst.WriteTextNumber(res_.transform.FindChild("wappen/ico_crystal/amount").gameObject, reward.crystal_.ToString());
                }
            }
            else
            {
                // The crystal holder is hidden only when the reward gives no crystals. An already
                // claimed crystal reward keeps its holder.
                if( reward == null || reward.crystal_ < 1 ){
                    this.res_.transform.FindChild("wappen/starholder/bg/crystalholder").gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Adds a gray layer over the background when the stage lies beyond the saved progress:
        /// either the last episode index is below ep_num, or it is the same episode and the last
        /// stage index is at most stage_no. For example, with last index 5 in the same episode,
        /// stage 5 is grayed and stage 4 is not.
        /// </summary>
        protected void SetBG(int ep_num, int stage_no)
        {
			UnityEngine.GameObject bg_parent = res_.transform.FindChild("4_content1_stroke/_stage_bg").gameObject;

            bool clear = false;
            int clear_ep = NewUserData.GetLastEpisodeIndex();
            if (clear_ep < ep_num)
                clear = true;
            else if (clear_ep == ep_num && NewUserData.GetLastStageIndex() < stage_no + 1)
                clear = true;

            UISprite tint = res_.transform.FindChild("4_content1_stroke/tint").gameObject.GetComponent< UISprite >();

            // The tint is turned off. Its depth places the background one layer below and the gray
            // layer at the same depth.
            tint.enabled = false;
            BackGround.SetBackGround(bg_parent, (short)ep_num, tint.depth - 1, new UnityEngine.Rect(0.0f, 0.13f, 0.88f, 0.65f));
            if (clear == true)
                BackGround.AddGrayGround(bg_parent, bg_parent, (short)ep_num, tint.depth);
        }

        private void SetMission(StageModel stageModel)
        {
            // Hides every mission panel first. SetActiveByName keeps the mission root itself
            // active, so the one panel enabled below can show.
            SetActiveByName(res_, "4_content1_stroke/mission", false);

                switch( stageModel.goal_type_ )
                {
                    case eStageGoalType.kTree:

                        SetActiveByName(res_, "4_content1_stroke/mission/score", true);

                        break;
                    case eStageGoalType.kCollectTile:
                        {
                            int offset = 0;

                            SetActiveByName(res_, "4_content1_stroke/mission/collect", true);

                            foreach (KeyValuePair<int, int> pair in stageModel.goal_tile_)
                            {
                                // Integer arithmetic centres the tiles 152 apart. For three tiles,
                                // _x = 2 * -152 / 2 = -152, giving x = -152, 0 and 152.
                                float _x = (stageModel.goal_tile_.Count - 1) * -152 / 2;
                                MatchThree.eTileType type = (MatchThree.eTileType)pair.Key;
                                UnityEngine.GameObject tile = Spawner.Spawn("UI/prefab_parts/obj_stage_tile_" + MatchThree.Heroes.HeroColor.GetHeroColor(type), res_.transform.FindChild("4_content1_stroke/mission/collect").gameObject);

                                UiManager.TextString(Common.GO.GetChild(tile , "count"), pair.Value.ToString());

                                UnityEngine.Vector3 pos = new UnityEngine.Vector3(_x + 152 * offset, 60.0f);
                                tile.transform.localPosition = pos;

                                offset++;
                            }

                        }
                        break;
                    case eStageGoalType.kRemoveCloud:
                        {
                            int cloud_count = 0;

                            // Closed slots are skipped. Any other slot that has a black or gray
                            // cloud counts once.
                            foreach (InfoSlot info in stageModel.slot_map_)
                            {
                                if( info.GetType() == eSlotType.kClose )
                                {

                                }
                                else if ( info.IsActiveAttr(eSlotAttr.kCloudBlack) || info.IsActiveAttr(eSlotAttr.kCloudGray))
                                {
                                    cloud_count++;
                                }
                            }

                            SetActiveByName(res_, "4_content1_stroke/mission/cloud", true);
                            res_.transform.FindChild("4_content1_stroke/mission/cloud/target").gameObject.GetComponent<UILabel>().text = cloud_count.ToString();
                        }
                        break;
                    case eStageGoalType.kShapeMatch:
                        SetActiveByName(res_, "4_content1_stroke/mission/signpost", true);

                        res_.transform.FindChild("4_content1_stroke/mission/signpost/target").gameObject.GetComponent<UILabel>().text = stageModel.info_shape_.Count.ToString();
                        break;
                    case eStageGoalType.kRescue:
                        {
                            SetActiveByName(res_, "4_content1_stroke/mission/prisoner", true);

                            int pricancer_count = 0;
                            // Prisoners are spaced 220 apart from an offset start. For two, _x =
                            // -40 - 125 = -165, giving x = -165 and 55.
                            float _x = -40 + (stageModel.info_rescue_.Count - 1) * -125;

                            foreach (KeyValuePair<string, int> pair in stageModel.info_rescue_)
                            {
                                UnityEngine.GameObject prisoner_pref = ResourcePool.Clone(eResId.kStagePrisoner);
                                NGUI_Extend.NGUIRadioButtonGroup sc = Common.GO.GetChild(prisoner_pref, "object").AddComponent<NGUI_Extend.NGUIRadioButtonGroup>();
                                // The key "rescue_cat" selects the first animal type, and any
                                // other key selects the second.
                                sc.SetActiveOnly(pair.Key == "rescue_cat" ? NewMatch3Global.GetAnimalName(eRescueAnimalType.kType_1) : NewMatch3Global.GetAnimalName(eRescueAnimalType.kType_2));

                                Common.GO.SetFamilyAndNormalize(res_.transform.FindChild("4_content1_stroke/mission/prisoner").gameObject, prisoner_pref);
                                NGUI_Extend.NguiExtendUtils.ChangeUIDepth(prisoner_pref, 2000);

                                prisoner_pref.transform.localPosition = new UnityEngine.Vector3(_x + 220 * pricancer_count, -40.0f);

                                UiManager.TextString(prisoner_pref.transform.FindChild("target").gameObject, pair.Value.ToString());

                                pricancer_count++;
                            }
                        }
                        break;
                    case eStageGoalType.kBattle:
                        {
                            SetActiveByName(res_, "4_content1_stroke/mission/battle", true);

                            // Monsters are centred 180 apart at 0.8 scale. For two, _x = -90,
                            // giving x = -90 and 90.
                            float _x = (stageModel.info_monster.Count - 1) * -180 / 2;
                            int battle_count = 0;

                            foreach (InfoMonsterNewType infoType in stageModel.info_monster)
                            {
                                UnityEngine.GameObject boss_pref = PopupManager.AttachMonster(infoType.name_, MatchThree.Monsters.Monster.eResType.kCurse);
                                boss_pref.transform.parent = res_.transform.FindChild("4_content1_stroke/mission/battle").transform;
                                boss_pref.transform.localScale = new UnityEngine.Vector3(0.8f, 0.8f);

                                boss_pref.transform.localPosition = new UnityEngine.Vector3(_x + 180 * battle_count, -85.0f);
                                battle_count++;
                            }
                        }

                        break;
                    case eStageGoalType.kBossBattle:
                        {
                            SetActiveByName(res_, "4_content1_stroke/mission/boss", true);

                            UnityEngine.GameObject boss_pref = PopupManager.AttachMonster(stageModel.info_boss_.name_, MatchThree.Monsters.Monster.eResType.kCurse);
                            boss_pref.transform.parent = res_.transform.FindChild("4_content1_stroke/mission/boss").transform;
                            boss_pref.transform.localScale = UnityEngine.Vector3.one;

                            boss_pref.transform.localPosition = new UnityEngine.Vector3(0.0f, -85.0f);
                        }
                        break;
                    case eStageGoalType.kDefence:
                        SetActiveByName(res_, "4_content1_stroke/mission/defence", true);

                        res_.transform.FindChild("4_content1_stroke/mission/defence/target").gameObject.GetComponent<UILabel>().text = stageModel.goal_score_.ToString();
                        break;
                }
            }

        public override void Release()
        {
            base.Release();
        }


        /// <summary>
        /// GetComponentsInChildren lists the named object itself first. Deactivation starts at
        /// index 1, so the root stays active and only its descendants are hidden, while activation
        /// includes the root. On activation, sprites with depth below 10 are raised by 5, for
        /// example depth 3 becomes 8.
        /// </summary>
        void SetActiveByName( UnityEngine.GameObject go, string child_name, bool active )
        {
            UnityEngine.Transform [] transforms = go.transform.FindChild(child_name).gameObject.GetComponentsInChildren<UnityEngine.Transform >(true);

            int start = active ? 0 : 1;
            for(int i = start; i < transforms.Length; ++i )
            {
                transforms[i].gameObject.SetActive(active);
            }

            if (active)
            {
                UISprite[] sprite_renders = go.transform.FindChild(child_name).gameObject.GetComponentsInChildren<UISprite>(true);

                for(int i = 0; i < sprite_renders.Length; ++i)
                {
                    if (sprite_renders[i].depth < 10)
                        sprite_renders[i].depth = sprite_renders[i].depth + 5;
                }
            }
        }


        // 리더보드 열기
        protected void OpenLeaderBoard( int world_stage_no)
        {
            // The leaderboard opens either way. When logged in with no cached game friends, the
            // profile and the friend list are requested as well.
            if ( FB.IsLoggedIn )
            {
				NewLeaderBoard.Self.Open(world_stage_no);
                if (NewFriends.GameFriends.Count > 0)
                {
                    // 열기만.
                }
                else
                {
                    // 가져와서 열기
                    FBManager.Inst.RequestMyProfile();
                    FBManager.Inst.RequestFriends();
                }
            }
            else
            {
                NewLeaderBoard.Self.Open(world_stage_no);
            }
        }

        /// <summary>
        /// Closes every popup through the UI popup manager.
        /// </summary>
        protected void CloseWithLeaderBoard()
        {
			UiManager.Inst.popup_.CloseAll();
        }
    }
}
