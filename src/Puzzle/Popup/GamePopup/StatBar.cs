/*
 * Drives the stat panel of a hero popup: three rows for skill, score bonus and shield of a hero's
 * level data, plus a detail box opened by tapping a row header. Create attaches the component and
 * links the HeroesPopup parent, Start looks up children, writes fixed texts and wires the header
 * buttons, and DrawSkillInfo fills the rows. OpenStatboxDetail toggles the box and
 * SetStatboxDetail fills it, marking the slot for the hero's current level; with levelup it slides
 * the mNow marker from the previous slot, and TurnOnNow finishes the swap. While the box is open
 * the parent's scroll view is disabled, and Update closes the box on a mouse-up outside it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Puzzle.Language;
using Puzzle.Global;
using Puzzle.Model;
using MatchThree.Heroes;

namespace Puzzle.Popup.GamePopup
{
	class StatBar : MonoBehaviour
	{
		/// <summary>
		/// Which sub-panel the detail box shows; kNone is the state before any detail has been
		/// opened.
		/// </summary>
		public enum eStatboxDetail
		{
			kNone = -1,
			kSkill,
			kScore,
			kShield
		}
		
		/// <summary>
		/// Static, so it is shared by every StatBar; each Start clears it and refills it with its
		/// own colorbar sprites, replacing any entries from another instance.
		/// </summary>
		static List<UISprite> mStateBoxSprite = new List<UISprite>();
		eStatboxDetail mCurDetailType = eStatboxDetail.kNone;
		public eStatboxDetail CurDetailType { get { return mCurDetailType; } }
		GameObject mStatboxDetail, 
				   mStatboxDetailTitle,
		           mStatboxSummary,
		           mStatboxSkill, 
		           mStatboxScore,
		           mStatboxShield,
				   mNow;
		
		/// <summary>
		/// mNowSlot is the slot matching the hero's current level; mBeforeSlot is the slot for the
		/// previous level during a level-up, or null at level 1. TurnOnNow reads both after the
		/// tween.
		/// </summary>
		GameObject	mNowSlot,
					mBeforeSlot;
		
		HeroesPopup mParent;
		
		/// <summary>
		/// Reuses an existing component if present. mParent is set here, before Start and any
		/// button press, and the handlers and CloseStatboxDetail rely on it.
		/// </summary>
		public static StatBar Create(GameObject go, HeroesPopup parent)
		{
			StatBar td = go.GetComponent<StatBar>();
			if(td == null)
				td = go.AddComponent<StatBar>();
			
			td.mParent = parent; 
			
			return td;
		}
		
		void Start()
		{
			mCurDetailType = eStatboxDetail.kNone;
			
			mStateBoxSprite.Clear();
			// ii runs 1..3, matching children colorbar1, colorbar2 and colorbar3.
			for(int ii = 1; ii < 4; ++ii)
			{
				UISprite sprite = gameObject.transform.FindChild("colorbar" + ii).gameObject.GetComponentInChildren<UISprite>();
				
				mStateBoxSprite.Add(sprite);
			}
			
			ScriptManager.Inst.WriteTextWithScriptID(gameObject.transform.FindChild("line1/head/Label").gameObject, 300031);
			ScriptManager.Inst.WriteTextWithScriptID(gameObject.transform.FindChild("line2/head/Label").gameObject, 300032);
			ScriptManager.Inst.WriteTextWithScriptID(gameObject.transform.FindChild("line3/head/Label").gameObject, 300033);
			
			ScriptManager.Inst.WriteTextWithScriptID(gameObject.transform.FindChild("line1/value/0/label").gameObject, 400042);
			ScriptManager.Inst.WriteTextWithScriptID(gameObject.transform.FindChild("line2/value/0/label").gameObject, 400042);
			ScriptManager.Inst.WriteTextWithScriptID(gameObject.transform.FindChild("line3/value/0/label").gameObject, 400042);
			
			// Each row header becomes a button that sends the named message to this object,
			// handled by the OnBtnMsg methods below.
			new NGUI_Extend.NguiButton(gameObject.transform.FindChild("line1/head").gameObject, gameObject, "OnBtnMsgSkill");
		    new NGUI_Extend.NguiButton(gameObject.transform.FindChild("line2/head").gameObject, gameObject, "OnBtnMsgBonusScore");
		    new NGUI_Extend.NguiButton(gameObject.transform.FindChild("line3/head").gameObject, gameObject, "OnBtnMsgSheild");
		
			mStatboxDetail = gameObject.transform.FindChild("statbox_detail").gameObject;
			// Hidden at start; Update, DoOpenDetailPop and OpenStatboxDetail test its
			// activeInHierarchy.
			mStatboxDetail.SetActive(false);
			mStatboxDetailTitle = mStatboxDetail.transform.FindChild("title").gameObject;
			mStatboxSkill = mStatboxDetail.transform.FindChild("skill").gameObject;
			mStatboxScore = mStatboxDetail.transform.FindChild("score").gameObject;
			mStatboxShield = mStatboxDetail.transform.FindChild("shield").gameObject;
			mStatboxSummary = mStatboxDetail.transform.FindChild("summary").gameObject;
			mNow = mStatboxDetail.transform.FindChild("now").gameObject;

			ScriptManager.Inst.WriteTextWithScriptID(mStatboxDetail.transform.FindChild("shield/all/1/label").gameObject, 400042);
			ScriptManager.Inst.WriteTextWithScriptID(mStatboxDetail.transform.FindChild("now/Label").gameObject, 300204);
		}
		
		void Update()
		{
			// Only while the box is shown does a left mouse-up outside the hit objects checked by
			// IsContainStatBox close it.
			if(mStatboxDetail.activeInHierarchy == true)
			{
				if(Input.GetMouseButtonUp(0))
				{
					if(IsContainStatBox() == false)
					{
						CloseStatboxDetail();
					}
				}
			}
		}
		
		public bool DoOpenDetailPop()
		{
			return mStatboxDetail.activeInHierarchy;
		}
			
		/// <summary>
		/// Maps a level to a detail kind: 1 to 3 give kSkill, 4 and 5 give kShield, and anything
		/// else, including 0, negatives and 6 or more, gives kScore.
		/// </summary>
		public eStatboxDetail GetStatDetail(int lv)
		{
			switch(lv)
			{
			case 1:
			case 2:
			case 3: return eStatboxDetail.kSkill;
			case 4:
			case 5: return eStatboxDetail.kShield;
			default: return eStatboxDetail.kScore;
			}
		}
		
		/// <summary>
		/// Re-enables the scroll view that SetStatboxDetail disabled. mCurDetailType is left as is,
		/// so the toggle in OpenStatboxDetail also checks whether the box is active.
		/// </summary>
		public void CloseStatboxDetail()
		{
			mParent.SetEnableScrollView(true);
			
			mStatboxDetail.SetActive(false);
			
			
			// On every close in match-3 stage index 3, the tutorial popup is shown under this
			// object's parent.
			if(GameManager.Scene == GameManager.eScene.kMatch3 && NewMatch3Manager.Self.StageIndex == 3)
			{
				NewTutorialManager.Self.Show3StagePopup(gameObject.transform.parent);
			}
		}
		
		/// <summary>
		/// Casts from the popup camera through the mouse position and checks every hit; a hit named
		/// statbox or btn_tab_group counts as inside, so clicks there keep the box open.
		/// </summary>
		bool IsContainStatBox()
		{
			Ray ray = PopupManager.Cam.ScreenPointToRay(Input.mousePosition);
			RaycastHit[] hitArray = Physics.RaycastAll(ray.origin, ray.direction);
			
			foreach(RaycastHit hitTarget in hitArray)
			{
				if(hitTarget.transform.name == "statbox" || hitTarget.transform.name == "btn_tab_group")
				{
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Fills the rows on this object and tints every cached colorbar sprite with the hero's
		/// background colour.
		/// </summary>
		public void DrawSkillInfo(eHeroType hero_type, int heroClass)
		{
			DrawSkillInfo(gameObject, hero_type, heroClass);
			
			for(int ii = 0; ii < mStateBoxSprite.Count; ++ii)
			{
				mStateBoxSprite[ii].color = HeroColor.GetBGColor(hero_type);
			}
		}
		
		/// <summary>
		/// Static so any object with the same line1..line3 child layout can be filled. In each row,
		/// value/0 shows when the stat is zero and value/1 when it is positive, so a negative value
		/// hides both.
		/// </summary>
		public static void DrawSkillInfo(GameObject go, eHeroType hero_type, int heroClass)
		{
			ModelHeroLevel_Data.Data data = HeroLevelDataManager.Get(hero_type, heroClass);
			string[] skill_effect = data.skill_effect_.Split(new char[] { '`' } );
			int score_bonus = data.score_bonus_;
			int shield = data.shield_;
			string[] tags = HeroColor.GetTags();
			
			int skillLevel = data.skill_level_;
			
			go.transform.FindChild("line1/value/0").gameObject.SetActive((skillLevel == 0));
			go.transform.FindChild("line1/value/1").gameObject.SetActive((skillLevel > 0));
			if(skillLevel > 0)
			{
				// Only the child whose tag maps to hero_type is shown. Among skilllevel/1..3, the
				// third covers level 3 and above; for example, skill level 5 shows skilllevel/3.
				for(int ii = 0; ii < tags.Length; ++ii)
				{
					GameObject skillObject = go.transform.FindChild("line1/value/1/in/" + tags[ii]).gameObject;
					if(HeroColor.ToHeroType(tags[ii]) == hero_type)
					{/// 해당히어로
						if(skillObject != null)
						{
							skillObject.SetActive(true);
							skillObject.transform.FindChild("skilllevel/1").gameObject.SetActive(skillLevel == 1);
							skillObject.transform.FindChild("skilllevel/2").gameObject.SetActive(skillLevel == 2);
							skillObject.transform.FindChild("skilllevel/3").gameObject.SetActive((skillLevel >= 3));
						}
					}
					else
					{
						skillObject.SetActive(false);
					}
				}
			}

			
			go.transform.FindChild("line2/value/0").gameObject.SetActive(score_bonus == 0);
			go.transform.FindChild("line2/value/1").gameObject.SetActive((score_bonus > 0));
			if(score_bonus > 0)
			{
				// The true argument includes inactive icons; index 0 is the ico object itself, so
				// the loop starts at 1 and activates only the icon named after the hero's colour.
				Transform[] arrayChild = go.transform.FindChild("line2/value/1/ico").GetComponentsInChildren<Transform>(true);
				for(int ii = 1; ii < arrayChild.Length; ++ii)
				{
					arrayChild[ii].gameObject.SetActive(arrayChild[ii].gameObject.name == HeroColor.GetHeroColor(hero_type));
					ScriptManager.Inst.WriteTextNumber(go.transform.FindChild("line2/value/1/label_amount").gameObject, "+"+score_bonus);
				}
			}
			
			ScriptManager.Inst.WriteTextWithScriptID(go.transform.FindChild("line3/value/0/label").gameObject, 400042);
			go.transform.FindChild("line3/value/0").gameObject.SetActive(shield == 0);
			go.transform.FindChild("line3/value/1").gameObject.SetActive((shield > 0));
			if(shield > 0)
			{
				ScriptManager.Inst.WriteTextNumber(go.transform.FindChild("line3/value/1/label_amount").gameObject, shield);
			}
		}
		
		/// <summary>
		/// Message targets wired in Start; each opens its kind for the parent's currently selected
		/// hero.
		/// </summary>
		void OnBtnMsgSkill()
		{
			OpenStatboxDetail(eStatboxDetail.kSkill, mParent.SelectHero);
		}
		
		void OnBtnMsgBonusScore()
		{
			OpenStatboxDetail(eStatboxDetail.kScore, mParent.SelectHero);
		}
		
		void OnBtnMsgSheild()
		{
			OpenStatboxDetail(eStatboxDetail.kShield, mParent.SelectHero);			
		}
		
		/// <summary>
		/// Does nothing during the stage-3 tutorial or while the parent animates a level-up.
		/// Tapping the kind already shown closes the box, while another kind switches the content
		/// without closing.
		/// </summary>
		public void OpenStatboxDetail(eStatboxDetail kind, eHeroType selectHero, bool levelup = false)
		{
			if(GameManager.Scene == GameManager.eScene.kMatch3 
				&& NewMatch3Manager.Self.StageIndex == 3 
				&& NewTutorialManager.Self.IsStage3Tutorial())
			{
				return;
			}
			
			if(mParent.BeAnimatingLevelUp)
			{
				return;
			}
			
			if (mStatboxDetail.activeInHierarchy && kind == mCurDetailType)
			{
				CloseStatboxDetail();
				return;
			}
			
			SetStatboxDetail(kind, selectHero, levelup);
		}
		
		/// <summary>
		/// Disables the parent's scroll view, shows only the sub-panel for kind, and fills its
		/// title, slots and summary. It then places or animates the mNow marker at mNowSlot.
		/// </summary>
		public void SetStatboxDetail(eStatboxDetail kind, eHeroType selectHero, bool levelup = false)
		{
			mParent.SetEnableScrollView(false);
			mCurDetailType = kind;
			mStatboxDetail.SetActive(true);
			mStatboxSkill.SetActive(kind == eStatboxDetail.kSkill);
			mStatboxScore.SetActive(kind == eStatboxDetail.kScore);
			mStatboxShield.SetActive(kind == eStatboxDetail.kShield);
			
			switch(kind)
			{
			case eStatboxDetail.kSkill:
			{
				// The title template's <r>heroName</r> placeholder becomes {0} and is filled with
				// the text at ID 300008 plus the hero's enum value.
				string strTitle = string.Format(ScriptManager.Inst.GetTextWithScriptID(300201).Replace("<r>heroName</r>", "{0}"), ScriptManager.Inst.GetTextWithScriptID(300008 + (int)selectHero));
		    	ScriptManager.Inst.WriteText(mStatboxDetailTitle, strTitle);

				GameObject skill = null;
		        // Shows only the child named by the hero's colour tag. If no tag matches, skill
		        // stays null for the slot loop below.
		        for(int ii = 0; ii < mParent.mTags.Length; ++ii)
				{
		      		if(mParent.mTags[ii] == HeroColor.GetHeroColor(selectHero))
		      		{
		      			skill = mStatboxSkill.transform.FindChild(mParent.mTags[ii]).gameObject;
		        		skill.SetActive(true);
		       		}
		       		else
		       		{
		        		mStatboxSkill.transform.FindChild(mParent.mTags[ii]).gameObject.SetActive(false);
		       		}
		    	}
		
			    // Slots "1" and "2" light up on an exact level match, while slot "3" lights up at
			    // level 3 or above. For example, at hero level 5 only slot 3 is on; at level 0
			    // none is on and mNowSlot keeps its earlier value.
			    for(int ii = 1; ii < 4; ++ii)
			    {
			        GameObject go = skill.transform.FindChild(ii.ToString()).gameObject;
			        bool check = (ii == 3)? mParent.mHeroLv[selectHero] >= ii : mParent.mHeroLv[selectHero] == ii;
			        go.transform.FindChild("on").gameObject.SetActive(check);
			        go.transform.FindChild("off").gameObject.SetActive((ii == 3)? mParent.mHeroLv[selectHero] < ii : !(mParent.mHeroLv[selectHero] == ii));
			        if(check)
			        {
			        	mNowSlot = go;
			            if(levelup == true)
			            {
			                // On a level-up, the previous slot is the one for level minus one.
			                // Level 1 has none, and above level 3 the hero stays in slot 3, so the
			                // before and now slots are the same.
			                switch(mParent.mHeroLv[selectHero])
			                {
			                case 1: mBeforeSlot = null; break;
			                case 2: mBeforeSlot = skill.transform.FindChild("1").gameObject; break;
			                case 3: mBeforeSlot = skill.transform.FindChild("2").gameObject; break;
			                default: mBeforeSlot = mNowSlot; break;
			                }
			            }
					}
	            
					// Slot 3 shows a range from level 3 to the value returned by
					// EquipmentStats.GetMaxEquipClass.
					ScriptManager.Inst.WriteTextNumber(go.transform.FindChild("level").gameObject, (ii == 3)? "LV. " + ii + "~" + EquipmentStats.GetMaxEquipClass() : "LV. " + ii);
	            
					// For red, orange, green and blue the value is the level's skill_effect_ text;
					// for violet and yellow it is the first GetSkillEff entry with a plus sign.
					// The label text comes from GetStringSkillContents either way.
					switch(selectHero)
					{
			          case eHeroType.kRed:
			          case eHeroType.kOrange:
			          case eHeroType.kGreen:
			          case eHeroType.kBlue:
			          {
			            ScriptManager.Inst.WriteTextNumber(go.transform.FindChild("value").gameObject, HeroLevelDataManager.Get(selectHero, ii).skill_effect_.ToString());
			            ScriptManager.Inst.WriteText(go.transform.FindChild("label").gameObject, GetStringSkillContents(selectHero, HeroLevelDataManager.GetSkillEff(selectHero, ii)[0]));
			            break;
			          }
			          case eHeroType.kViolet:
			          case eHeroType.kYellow:
			          {
			            ScriptManager.Inst.WriteTextNumber(go.transform.FindChild("value").gameObject, "+" + HeroLevelDataManager.GetSkillEff(selectHero, ii)[0]);
			            ScriptManager.Inst.WriteText(go.transform.FindChild("label").gameObject, GetStringSkillContents(selectHero, HeroLevelDataManager.GetSkillEff(selectHero, ii)[0]));
			          }
				      		break;
			          }
		        }
		       
		        // Summary text ID is 300206 plus the hero's enum value.
		        ScriptManager.Inst.WriteTextWithScriptID(mStatboxSummary, 300206 + (int)selectHero);             
     		}
			 break;
			 
		    case eStatboxDetail.kScore:
		    {   
         		string strTitle = string.Format(ScriptManager.Inst.GetTextWithScriptID(300202).Replace("<r>heroName</r>", "{0}"), ScriptManager.Inst.GetTextWithScriptID(300008 + (int)selectHero));
        		ScriptManager.Inst.WriteText(mStatboxDetailTitle, strTitle);
        		
		        // One slot per level, all/<level>, each showing that level's score bonus.
		        Dictionary<int, int> dict = GetScoreData(selectHero);
		        
		    	foreach(KeyValuePair<int, int> kvp in dict)
                {
                    GameObject go = mStatboxScore.transform.FindChild("all/" + kvp.Key).gameObject;
                	GameObject on = go.transform.FindChild("on").gameObject;

					on.SetActive(mParent.mHeroLv[selectHero] == kvp.Key);
					go.transform.FindChild("off").gameObject.SetActive(!(mParent.mHeroLv[selectHero] == kvp.Key));
                    if (mParent.mHeroLv[selectHero] == kvp.Key)
                    {
                    	mNowSlot = go;
                        if(levelup == true)
                        {
                            // Level 1 has no previous slot and level 7 keeps the same slot.
                            // Otherwise the previous slot is all/(level-1); for example, level 4
                            // slides from all/3 to all/4.
                            switch(mParent.mHeroLv[selectHero])
                           	{
                            case 1: mBeforeSlot = null; break;
                           	case 7: mBeforeSlot = mNowSlot; break;
                           	default: mBeforeSlot = mStatboxScore.transform.FindChild("all/" + (kvp.Key - 1)).gameObject; break;
                           	}
                        }
                   	}
                   	
                   	ScriptManager.Inst.WriteTextNumber(go.transform.FindChild("level").gameObject, "LV. " + kvp.Key);
                   	ScriptManager.Inst.WriteTextNumber(go.transform.FindChild("value").gameObject, "+" + kvp.Value);
                   	
					string hero_color = HeroColor.GetHeroColor(selectHero);
					UISprite spriteTarget = go.transform.FindChild("img").GetComponent<UISprite>();
					spriteTarget.spriteName = string.Format("tile_{0}_s",hero_color);
                }
                
                ScriptManager.Inst.WriteTextWithScriptID(mStatboxSummary, 300214);
                break;
            }
                case eStatboxDetail.kShield:
                {
                    	string strTitle = string.Format(ScriptManager.Inst.GetTextWithScriptID(300203).Replace("<r>heroName</r>", "{0}"), ScriptManager.Inst.GetTextWithScriptID(300008 + (int)selectHero));
                    	ScriptManager.Inst.WriteText(mStatboxDetailTitle, strTitle);

                        // Levels are grouped by shield value and a group's slot is all/(shield+1),
                        // so shield 0 uses all/1. A slot is on when its level list contains the
                        // hero's level.
                        Dictionary<int, List<int>> dict = GetShieldData(selectHero);                        
                    	foreach(KeyValuePair<int, List<int>> kvp in dict)
                    	{
                      		GameObject go = mStatboxShield.transform.FindChild("all/" + (kvp.Key + 1)).gameObject;
                      		go.transform.FindChild("on").gameObject.SetActive(kvp.Value.Contains(mParent.mHeroLv[selectHero]));
                      		go.transform.FindChild("off").gameObject.SetActive(!(kvp.Value.Contains(mParent.mHeroLv[selectHero])));

                            if(kvp.Value.Contains(mParent.mHeroLv[selectHero]))
                            {
                                mNowSlot = go;
                                if(levelup == true)
                                {
                                	// Level 4 slides from all/1, level 5 from all/2, level 1 has
                                	// no previous slot, and other levels keep the same slot.
                                	switch (mParent.mHeroLv[selectHero])
                                	{
                                	case 1: mBeforeSlot = null; break;
                                	case 4: mBeforeSlot = mStatboxShield.transform.FindChild("all/1").gameObject; break;
                                	case 5: mBeforeSlot = mStatboxShield.transform.FindChild("all/2").gameObject; break;
                                	default: mBeforeSlot = mNowSlot; break;
                                	}
                             	}
                            }
                            
                      	 	// Shows the first and last levels of the group in data order, for
                      	 	// example [1,2,3] gives "LV. 1~3", or a single level when the group
                      	 	// has one entry.
                      	 	ScriptManager.Inst.WriteTextNumber(go.transform.FindChild("level").gameObject, (kvp.Value.Count > 1)? "LV. "+ kvp.Value[0] +"~"+ kvp.Value[kvp.Value.Count - 1] : "LV. " + kvp.Value[0]);
                    	}
                    	
                    	ScriptManager.Inst.WriteTextWithScriptID(mStatboxSummary, 300216);
                    }
                    break;
			}
			
			// During a level-up the previous slot is drawn on and the current one off while mNow
			// slides between them, and TurnOnNow swaps them when the tween ends. Without a
			// previous slot, the current slot is simply lit and the marker is not moved.
			if(levelup == true)
			{
           		if(mBeforeSlot != null)
           		{
               		mBeforeSlot.transform.FindChild("on").gameObject.SetActive(true);
               		mBeforeSlot.transform.FindChild("off").gameObject.SetActive(false);
               		
               		mNowSlot.transform.FindChild("on").gameObject.SetActive(false);
               		mNowSlot.transform.FindChild("off").gameObject.SetActive(true);
               		
               		TweenPosition gonsp = mNow.GetComponent<TweenPosition>();
               		if(gonsp == null)
               			gonsp = mNow.AddComponent<TweenPosition>();
               		
               		gonsp.method = UITweener.Method.EaseIn;
               		// Both ends use the same per-kind vertical offset as the direct placement
               		// below, so the tween ends where a non-animated open would put the marker.
               		gonsp.from = new Vector3(mBeforeSlot.transform.localPosition.x, mBeforeSlot.transform.localPosition.y + ((kind == eStatboxDetail.kScore) ? 132 : 197));
               		gonsp.to = new Vector3(mNowSlot.transform.localPosition.x, mNowSlot.transform.localPosition.y + ((kind == eStatboxDetail.kScore) ? 132 : 197));
               		gonsp.eventReceiver = gameObject;
               		gonsp.callWhenFinished = "TurnOnNow";
               		gonsp.duration = .5f;
               		// Resetting first makes a reused tween start again from the new from point.
               		gonsp.ResetToBeginning();
               		gonsp.Play(true);
				}
				else
				{
               		mNowSlot.transform.FindChild("on").gameObject.SetActive(true);
               		mNowSlot.transform.FindChild("off").gameObject.SetActive(false);
				}
			}
			else
			{
				// Uses mNowSlot as set by the switch above, or as left by an earlier call if no
				// slot matched the current level.
				mNow.transform.localPosition = new Vector3(mNowSlot.transform.localPosition.x, mNowSlot.transform.localPosition.y + ((kind == eStatboxDetail.kScore) ? 132 : 197));
			}

		}
		
		/// <summary>
		/// Called by name from the tween when it finishes; turns the previous slot off and the
		/// current one on, skipping either one if it is null.
		/// </summary>
		void TurnOnNow()
		{
    		if(mBeforeSlot != null)
    		{
        		mBeforeSlot.transform.FindChild("on").gameObject.SetActive(false);
        		mBeforeSlot.transform.FindChild("off").gameObject.SetActive(true);
    		}
    		
    		if(mNowSlot != null)
    		{
        		mNowSlot.transform.FindChild("on").gameObject.SetActive(true);
        		mNowSlot.transform.FindChild("off").gameObject.SetActive(false);
    		}
		}

        /// <summary>
        /// Scans all level rows and keeps this hero's rows with level 1 or more, keyed by level.
        /// Dictionary.Add throws if two rows share a level.
        /// </summary>
        Dictionary<int, int> GetScoreData(eHeroType heroType)
        {
        	Dictionary<int, int> retVal = new Dictionary<int, int>();

        	for(int i = 0; i < NewDataManager.HeroLevelData.datas.Count; ++i)
        	{
        		ModelHeroLevel_Data.Data data = NewDataManager.HeroLevelData.datas[i];
        		
        		if(data.hero_type_ != (int)heroType)
        			continue;

        		if(data.level_ < 1)
        			continue;

        		retVal.Add(data.level_, data.score_bonus_);
        	}
        	
        	return retVal;
        }

        /// <summary>
        /// Groups this hero's levels of 1 or more by shield value, with each list in data order.
        /// </summary>
        Dictionary<int, List<int>> GetShieldData(eHeroType heroType)
        {
        	Dictionary<int, List<int>> retVal = new Dictionary<int, List<int>>();

        	for(int i = 0; i < NewDataManager.HeroLevelData.datas.Count; ++i)
        	{
        		ModelHeroLevel_Data.Data data = NewDataManager.HeroLevelData.datas[i];
        		
        		if(data.hero_type_ != (int)heroType)
        			continue;

        		if(data.level_ < 1)
        			continue;

        		if(retVal.ContainsKey(data.shield_) == false)
        		{
        			retVal.Add(data.shield_, new List<int>());
        		}
        		
        		retVal[data.shield_].Add(data.level_);
        	}

        	return retVal;
        }
        
        /// <summary>
        /// Only violet depends on count: below 2 it uses one text ID, otherwise the other. Hero
        /// types not listed return an empty string.
        /// </summary>
        public static string GetStringSkillContents(eHeroType hero_type, int count)
        {
            switch(hero_type)
            {
			case eHeroType.kRed:
			case eHeroType.kOrange:
			case eHeroType.kGreen:
                return ScriptManager.Inst.GetTextWithScriptID(300039);
            case eHeroType.kBlue:
                return ScriptManager.Inst.GetTextWithScriptID(300041);
            case eHeroType.kYellow:
                return ScriptManager.Inst.GetTextWithScriptID(300040);
            case eHeroType.kViolet:
                return ScriptManager.Inst.GetTextWithScriptID((count < 2)? 300042 : 300043);
            }
            
            return string.Empty;
        }
	}
}
