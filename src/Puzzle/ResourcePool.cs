/*
 * Caches prefab GameObjects by integer resource id and hands out instances of them, with all state
 * held in static fields shared by every caller. LoadGamePrefabWithTableGuide loads each table
 * prefab from its path and name. It then either hands the prefab to Spawner, when IsSpawner gives
 * a positive count, or stores it in pool_ through Add. The typed Clone overloads turn enums into
 * an int key and all end in the private Clone(int). That method uses Spawner.Spawn for spawner
 * ids, instantiates from pool_ for cached ids, and on a miss loads the prefab from
 * NewDataManager.ResPrefabData, caches it and then instantiates it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace Puzzle
{
	public class ResourcePool
	{
		/// <summary>
		/// One pool entry; go_ is the loaded prefab used as the template for
		/// GameObject.Instantiate, not a live instance, and the calls in this file store
		/// string.Empty in path_.
		/// </summary>
		public class Data
		{
			public GameObject go_;
			public int id_;
			public string path_;
			public string name_;
		}

		/// <summary>
		/// Keyed by resource id; the first Add for a key wins and later ones are only logged, and
		/// ClearPool empties it so Clone falls back to lazy loading.
		/// </summary>
		private static Dictionary<int, Data> pool_ = new Dictionary<int, Data>();
		/// <summary>
		/// Reset to 0 at the start of each table load and read back through GetLoadErrorCount.
		/// </summary>
		private static int load_error_count_ = 0;

		public ResourcePool()
		{
		}

		/// <summary>
		/// Expects a non-null table; rows whose prefab fails to load are passed over without a log,
		/// and later Clone calls will try to load them again.
		/// </summary>
		public static void LoadGamePrefabWithTableGuide( List<ModelResPrefab_Data.Data> prefab_table )
		{
			load_error_count_ = 0;
			int total_count = 0; //카운팅용~
			for ( int i=0 ; i<prefab_table.Count ; i++ )
			{
				ModelResPrefab_Data.Data item = prefab_table[i];

				// Joins folder and file name with the platform separator, so a res_path_ of "Fx"
				// and res_name_ of "Star" give "Fx/Star" on Unity's usual targets.
				string path = Path.Combine( item.res_path_, item.res_name_ );

				GameObject go = Common.Res.LoadPrefab(path);
				if( go != null )
				{
					// Skipped before any registration, even though IsSpawner gives this id a count
					// of 15, so this method neither pools nor spawns it.
					if( item.id_ == (int)Global.eResId.kCloudGroupManager ) //fx 안만들도
						continue;

					int spawner_count = IsSpawner(item.id_);
					// These treasure box ids are loaded but neither pooled nor spawned; since they
					// are not spawner ids, a later Clone on one misses pool_ and loads it lazily
					// from the table.
					switch(item.id_)
					{
					case (int)Global.eFxResId.kJungleSeatTreasureBox5:
					case (int)Global.eFxResId.kJungleSeatTreasureBoxGold5:
					case (int)Global.eFxResId.kJungleSeatTreasureBox10:
					case (int)Global.eFxResId.kJungleSeatTreasureBoxGold10:
					case (int)Global.eFxResId.kRacingSeatTreasureBox5:
					case (int)Global.eFxResId.kRacingSeatTreasureBoxGold5:
					case (int)Global.eFxResId.kRacingSeatTreasureBox10:
					case (int)Global.eFxResId.kRacingSeatTreasureBoxGold10:
					case (int)Global.eFxResId.kSnowSeatTreasureBox3:
					case (int)Global.eFxResId.kSnowSeatTreasureBoxGold3:
					case (int)Global.eFxResId.kGhostSeatTreasureBox5:
					case (int)Global.eFxResId.kGhostSeatTreasureBoxGold5:
						continue;
					}

					// For example kSelectedTileBgSpriteAnim gets 81 from IsSpawner and goes to
					// Spawner.Create with that count instead of pool_.
					if( spawner_count > 0 )
					{
						Spawner.Create( go, item.id_, spawner_count, false );
					}
					else
						Add(item.id_, go, item.res_name_, string.Empty);
		
					total_count++;
				}
			}
		}

		public static int GetLoadErrorCount()		{			return load_error_count_;		}

		/// <summary>
		/// A null go is logged and ignored; a duplicate key is logged and the existing entry is
		/// kept, so loading the same table twice does not replace prefabs.
		/// </summary>
		public static void Add(int key, GameObject go,  string name = "", string path = "")
		{
			if (go == null)
			{
				Debug.Log("go is null");
				return;
			}

			if( pool_.ContainsKey(key) == false )
			{
				Data data = new Data();
				data.go_ = go;
				data.id_ = key;
				data.path_ = path;
				data.name_ = name;

				pool_.Add(key,data);
			}
			else
			{
				Debug.Log("already used key : " + key);
			}
		}

		public static bool ContainsKey(int key)
		{
			return pool_.ContainsKey(key);
		}

		public static GameObject Clone(MatchThree.eTileType tile_type)
		{
			int res_key = (int)GetResIdForTileType(tile_type);
			return Clone(res_key);
		}

		public static GameObject Clone(Global.eFxResIdMonster monster_type)
		{
			return Clone((int)monster_type);
		}

		public static GameObject Clone(Global.eFxResIdForEpEff ep_eff)
		{
			return Clone((int)ep_eff);
		}

		/// <summary>
		/// Slot types without a mapping become kNone, which Clone(int) then looks up like any other
		/// key.
		/// </summary>
		public static GameObject Clone(Model.eSlotType slot_type)
		{
			int res_key = (int)GetResIdForSlotType(slot_type);
			return Clone(res_key);
		}

		public static GameObject Clone(Model.eSlotAttr slot_attr)
		{
			int res_key = (int)GetResIdForSlotAttr(slot_attr);
			return Clone(res_key);
		}

		public static GameObject Clone(Global.eResId key)
		{
			return Clone((int)key);
		}

		public static GameObject Clone(Global.eFxResIdForUIEff key)
		{
			return Clone((int)key);
		}

		public static GameObject Clone(Global.eFxResIdForGameUI key)
		{
			return Clone((int)key);
		}

		/// <summary>
		/// Only kType_1 and kType_2 are matched; every other value, including any added later to
		/// the enum, gets sequence 3.
		/// </summary>
		public static GameObject Clone( Model.eRescueAnimalType rescue_animal )
		{
			switch( rescue_animal )
			{
			case Model.eRescueAnimalType.kType_1: return Clone( (int)Global.eFxResId.kRescueAnimalFxSeq_1 );
			case Model.eRescueAnimalType.kType_2: return Clone( (int)Global.eFxResId.kRescueAnimalFxSeq_2 );
			default: return Clone( (int)Global.eFxResId.kRescueAnimalFxSeq_3 ); //사냥개.
			}
		}

		public static GameObject Clone(Global.eFxResId res_id)
		{
			return Clone((int)res_id);	
		}

		public static GameObject Clone(Global.eFxResIdForSkill res_id)
		{
			return Clone((int)res_id);	
		}

		public static GameObject Clone(Global.eFxResIdForHeroes res_id)
		{
			return Clone((int)res_id);	
		}

		/// <summary>
		/// Every public Clone ends here; the result is a new instance, or null after a "not
		/// contains key" log when no prefab can be found or loaded.
		/// </summary>
		private static GameObject Clone(int key)
		{
			Debug.Log("Clone:" + key.ToString() + "\n");

			GameObject go = null;
			// Spawner ids are checked first and never touch pool_, and the spawned object is
			// returned as is, without the name trimming below.
			if( IsSpawner(key) > 0 )
			{
				go = Spawner.Spawn( key );            
				return go;
			}

			if (pool_.ContainsKey(key))
			{
				go = GameObject.Instantiate(pool_[key].go_ ) as GameObject;
			}
			else
			{
				// Linear search of the global prefab table; the first row with a matching id is
				// used.
				ModelResPrefab_Data.Data res_data = null;
				for( int i=0; i<NewDataManager.ResPrefabData.datas.Count; i++ )
				{
					ModelResPrefab_Data.Data item = NewDataManager.ResPrefabData.datas[i];
					if( item.id_ == key )
					{
						res_data = item;
						break;
					}
				}

				if( res_data != null )
				{
					string path = Path.Combine( res_data.res_path_, res_data.res_name_ );
					GameObject prefab_go = Common.Res.LoadPrefab(path);

					if( prefab_go != null )
					{
						// res_data.id_ equals key, so the pool_[key] lookup on the next line finds
						// the entry just added; if the load fails go stays null and the miss is
						// logged below.
						ResourcePool.Add(res_data.id_, prefab_go, res_data.res_name_, string.Empty);

						go = GameObject.Instantiate(pool_[key].go_ ) as GameObject;
					}
				}
			}
			

			if (go != null)
			{
				// Instantiate appends "(Clone)" to the instance name, so removing that many
				// trailing characters turns "Bomb(Clone)" back into "Bomb".
				if (go.name.Contains("(Clone)"))
				{
					go.name = go.name.Remove(go.name.Length - "(Clone)".Length);
				}

				return go;
			}
			else
			{
				Debug.Log("not contains key : " + key);
			}

			return null;
		}

		/// <summary>
		/// Returns the count that LoadGamePrefabWithTableGuide passes to Spawner.Create and that
		/// Clone(int) uses to route to Spawner.Spawn; 0 means an ordinary pooled prefab.
		/// </summary>
		private static int IsSpawner(int key)
		{
			switch( key )
			{
			case (int)Global.eFxResIdOnCell.kEpResFxResAttack_1:
			case (int)Global.eFxResIdOnCell.kEpResFxResAttack_2:
			case (int)Global.eFxResIdOnCell.kEpResFxResAttack_3:
			case (int)Global.eFxResIdOnCell.kEpResFxResAttack_4:
			case (int)Global.eFxResIdOnCell.kEpResFxResAttack_5:
			case (int)Global.eFxResIdOnCell.kEpResFxResAttack_6:

			case (int)Global.eFxResIdOnCell.kEpResFxAreaEnemy_1:
			case (int)Global.eFxResIdOnCell.kEpResFxAreaEnemy_2:
			case (int)Global.eFxResIdOnCell.kEpResFxAreaEnemy_3:

			case (int)Global.eFxResIdOnCell.kEpResFxBuffEffect_2:
			case (int)Global.eFxResIdOnCell.kEpResFxBuffEffect_3:
			case (int)Global.eFxResIdOnCell.kEpResFxBuffEffect_4:
			case (int)Global.eFxResIdOnCell.kEpResFxBuffEffect_5:

			case (int)Global.eFxResId.kSeatDeadEffectForEp5:
			case (int)Global.eFxResId.kCircusSeatGlassBreak3:
			case (int)Global.eFxResId.kTreasureBoxSnowSeatGoldApear:
			case (int)Global.eFxResId.kSeatDestroyDustBlow:
			case (int)Global.eFxResId.kDebuffSeatIconForEp5:
			case (int)Global.eFxResId.kFallCarpet:

			case (int)Global.eFxResIdOnCell.kEpResFxDoingEffect_1:
			case (int)Global.eFxResIdOnCell.kEpResFxDoingEffect_2:
			case (int)Global.eFxResIdOnCell.kEpResFxDoingEffect_3:
			case (int)Global.eFxResIdOnCell.kEpResFxDoingEffect_4:
			case (int)Global.eFxResIdOnCell.kEpResFxDoingEffect_5:
			case (int)Global.eFxResIdOnCell.kEpResFxDoingEffect_6:

			case (int)Global.eFxResIdOnCell.kAttackByMonster_1:
			case (int)Global.eFxResIdOnCell.kAttackByMonster_2:
				return 30;

			case (int)Global.eResId.kCloudGroupManager:
				return 15;

			case (int)Global.eFxResId.kSpinCountdown:
				return 1;

			case (int)Global.eFxResId.kHotAirBalloonProjecttile:
				return 3;

			case (int)Global.eFxResIdOnCell.kItemIceCardLvUp:
			case (int)Global.eFxResIdOnCell.kItemRainbowCardLvUp:
			case (int)Global.eFxResIdOnCell.kItemWhipCardLvUp:
			case (int)Global.eFxResIdOnCell.kItemIceCardFade:
			case (int)Global.eFxResIdOnCell.kItemRainbowCardFade:
			case (int)Global.eFxResIdOnCell.kItemWhipCardFade:
			case (int)Global.eFxResId.kBombCollpath:
			case (int)Global.eFxResIdOnCell.kWaterBrush_1:
			case (int)Global.eFxResIdOnCell.kWaterBrush_2:
				return 10;

			case (int)Global.eFxResId.kSelectedTileBgSpriteAnim:
				return 81;

			default:
				break;
			}

			return 0;
		}

		/// <summary>
		/// True for a subset of the ids IsSpawner counts; for example kEpResFxAreaEnemy_3 and
		/// kFallCarpet are spawner ids here but return false.
		/// </summary>
		private static bool IsSpawnerEffect( int key )
		{
			switch( key )
			{
			case (int)Global.eFxResIdOnCell.kEpResFxResAttack_1:
			case (int)Global.eFxResIdOnCell.kEpResFxResAttack_2:
			case (int)Global.eFxResIdOnCell.kEpResFxResAttack_3:
			case (int)Global.eFxResIdOnCell.kEpResFxResAttack_4:
			case (int)Global.eFxResIdOnCell.kEpResFxResAttack_5:
			case (int)Global.eFxResIdOnCell.kEpResFxResAttack_6:

			case (int)Global.eFxResIdOnCell.kEpResFxAreaEnemy_1:
			case (int)Global.eFxResIdOnCell.kEpResFxAreaEnemy_2:

			case (int)Global.eFxResIdOnCell.kEpResFxBuffEffect_2:
			case (int)Global.eFxResIdOnCell.kEpResFxBuffEffect_3:
			case (int)Global.eFxResIdOnCell.kEpResFxBuffEffect_4:
			case (int)Global.eFxResIdOnCell.kEpResFxBuffEffect_5:

			case (int)Global.eFxResIdOnCell.kEpResFxDoingEffect_1:
			case (int)Global.eFxResIdOnCell.kEpResFxDoingEffect_2:
			case (int)Global.eFxResIdOnCell.kEpResFxDoingEffect_3:
			case (int)Global.eFxResIdOnCell.kEpResFxDoingEffect_4:
			case (int)Global.eFxResIdOnCell.kEpResFxDoingEffect_5:
			case (int)Global.eFxResIdOnCell.kEpResFxDoingEffect_6:

			case (int)Global.eFxResIdOnCell.kWaterBrush_1:
			case (int)Global.eFxResIdOnCell.kWaterBrush_2:
				return true;
			}

			return false;
		}

		/// <summary>
		/// Only drops dictionary references; Spawner state is untouched, and later Clone calls
		/// reload prefabs from the table.
		/// </summary>
		private static void ClearPool()
		{
			pool_.Clear();
		}

		private static Global.eFxResId GetResIdForTileType(MatchThree.eTileType type)
		{
			Debug.Log("known type : " + type);

			return Global.eFxResId.kNone;
		}

		/// <summary>
		/// Three slot types have effects; every other type is logged and mapped to kNone.
		/// </summary>
		private static Global.eFxResId GetResIdForSlotType( Model.eSlotType type )
		{

			switch (type)
			{
			case Model.eSlotType.kRescuePoint:
				{
					return Global.eFxResId.kRescueSlot;
				}
			case Model.eSlotType.kTowerRainbow:
				{
					return Global.eFxResId.kRainbowTower;
				}
			case Model.eSlotType.kTowerIce:
				{
					return Global.eFxResId.kIceTower;
				}
			default:
				{
					Debug.Log("known type : " + type);

					return Global.eFxResId.kNone;
				}
			}
		}

		/// <summary>
		/// Maps accelerator, cloud, ice and shadow attributes to their idle effect ids; an unmapped
		/// attribute is logged and mapped to kNone.
		/// </summary>
		private static Global.eFxResId GetResIdForSlotAttr( Model.eSlotAttr attr )
		{
			switch (attr)
			{
			case Model.eSlotAttr.kAccelerator_I_4_H:
				{
					return Global.eFxResId.kAmpH;
				}
			case Model.eSlotAttr.kAccelerator_I_4_V:
				{
					return Global.eFxResId.kAmpV;
				}
			case Model.eSlotAttr.kAccelerator_L_T:
				{
					return Global.eFxResId.kAmpCross;
				}
			case Model.eSlotAttr.kAccelerator_I_5:
				{
					return Global.eFxResId.kAmpHall;
				}
			case Model.eSlotAttr.kCloudGray:
				{
					return Global.eFxResId.kCloudGrayIdle;
				}
			case Model.eSlotAttr.kCloudBlack:
				{
					return Global.eFxResId.kCloudDarkIdle;
				}
			case Model.eSlotAttr.kIceSmall:
				{
					return Global.eFxResId.kIceSmallIdle;
				}
			case Model.eSlotAttr.kIceBig:
				{
					return Global.eFxResId.kIceBigIdle;
				}
			case Model.eSlotAttr.kDarkBreedable:
				{
					return Global.eFxResId.kBreedingShadowIdle;
				}
			case Model.eSlotAttr.kDarkMovable:
				{
					return Global.eFxResId.kMovingShadowIdle;
				}
			case Model.eSlotAttr.kDarkMovableStunned:
				{
					return Global.eFxResId.kMovingShadowSturn;
				}

			default:
				{
					Debug.Log("known type : " + attr);

					return Global.eFxResId.kNone;
				}
			}
		}

	}
}
