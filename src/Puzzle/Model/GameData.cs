/*
 * Turns game enums and numbers into integer row keys for the data tables held by NewDataManager,
 * and reads rows, values and localized text back out. TableKey packs each field into its own
 * decimal position above a per-table base. The TableData methods either pass those keys to a
 * table's Get, or scan a table's rows and compare the results of Utils.GetDigits on each id.
 * GameData itself keeps a static name-keyed cache of StageModel objects, filled on first request
 * from downloaded stage data or from bundled resources.
 */
using System.Collections.Generic;
using UnityEngine;
using Puzzle.Global;
using Common;
using mySerializer;
using Puzzle.Social;
using System.Linq;
using System.Globalization;

namespace Puzzle.Model
{
    public class GameData
    {
		/// <summary>
		/// Most keys are a table base plus fields multiplied by powers of ten, while
		/// GetDefaultSetting uses the enum value alone. A field must stay below its neighbour's
		/// multiplier or it spills into that neighbour's digits.
		/// </summary>
		public class  TableKey 
		{
            public static int GetDefaultSetting(eDefaultSetting type)
            {
                return (int)type;
            }

            /// <summary>
            /// If the platform were 1, the mapped country 2, the buying type 3 and the id 4, the
            /// key would be 20000000 + 100000 + 2000 + 300 + 4 = 20102304.
            /// </summary>
            public static int GetIAP(eIAPPlatformType platform, eCountryType country, eIAPBuyingType buy_type, eIAP id)
			{
				int result = 20000000;
				result += (int)platform * 100000;
				result += GetCurrentByCountry(country) * 1000;
				result += (int)buy_type * 100;
				result += (int)id;
				return result;
			}

            /// <summary>
            /// Only kEU and kENG keep their own value; every other country, including kKOR and
            /// kJPN, is keyed as kUSA.
            /// </summary>
            private static int GetCurrentByCountry(eCountryType country)
            {
                switch(country) {
                    case eCountryType.kEU:
                    case eCountryType.kENG:
                        return (int)country;
                    default:
                        return (int)eCountryType.kUSA;
                }
            }

            /// <summary>
            /// Product 5 with id 12 gives 2100000 + 5000 + 12 = 2105012, so ids must stay below
            /// 1000.
            /// </summary>
            public static int GetProduct(eProductType product, int id)
			{
				int result = 2100000;
				result += ((int)product * 1000);
				result += id;

				return result;
			}

			public static int GetReward(int id)
			{
				// Reward keys are the id offset from 2200000, so id 15 is row 2200015.
				int result = 2200000;
				result += id;
				return result;
			}

			// 이벤트 id
			public static int GetEventRewardGuide(eEventType event_type, int id)
			{
				// Event type 3 with id 7 gives 2303007.
				int result = 2300000;
				result += ((int)event_type * 1000);
				result += id;
				return result;
			}

			/// <summary>
			/// Casts whatever Utils.GetDigits returns straight to eEventType, with no check that
			/// the value names a defined member.
			/// </summary>
			public static eEventType GetEventTypeForEventTableId(int event_id)
			{
				int n = Utils.GetDigits(event_id, 10000, 2);
				return (eEventType)n;
			}

            // 에피소드별 필요키
            public static int GetNeedGateKeyForEpisode(int ep_no)
            {
                // Episode 7 maps to 3007000; there is one row per episode, with no stage part.
                int result = 3000000;
                result += (ep_no * 1000);
                return result;
            }

			public static int GetEquipment(int class_type)
			{
				// Class type 4 gives 2704000, so the low three digits are always zero.
				int result = 2700000;
				result += (class_type * 1000);
				return result;
			}

			// 점수 테이블
			public static int GetStageScore(eScoreType score_type, eColorMatchType match_type)
			{
				// Score type 2 with match type 3 gives 3200000 + 2000 + 300 = 3202300, so the
				// match type must stay below 10.
				int result = 3200000;
				result += (int)score_type * 1000;
				result += (int)match_type * 100;
				return result;
			}

            /// <summary>
            /// Episode 2, stage 15 arrives as 2015 and gives 3402015. GetStageModel reads stage
            /// guide rows from this same 3400000 base.
            /// </summary>
            public static int GetStarScore(short world_stage_no)
            {
                // ep_no * 1000 + stage_no 
                int result = 3400000;
                result += world_stage_no;
                return result;
            }

			public static int GetAmp(eAmpType amp_type)
			{
				int result = 3600000;
				result += (int)amp_type * 1000;
				return result;
			}
          
		}

		public class  TableData
        {
            /// <summary>
            /// Returns 0 both for a missing row and for a row whose stored value is 0, so callers
            /// cannot tell the two apart.
            /// </summary>
            public static int GetDefaultSetting(eDefaultSetting type)
            {
                int id = TableKey.GetDefaultSetting(type);
                ModelDefaultSetting_Data.Data data = NewDataManager.DefaultSettingData.Get(id);

                if (data != null)
                {
                    return data.value_;
                }
                return 0;
            }

			public static ModelInAppPurchase_Data.Data GetIAP(eIAPPlatformType platform, eCountryType country, eIAPBuyingType buy_type, eIAP id)
			{
				int iap_id = TableKey.GetIAP(platform, country, buy_type, id);
				return GetIAP(iap_id);
			}

			/// <summary>
			/// Scans in table order; the first row whose platform_id_ equals the argument wins, and
			/// null means no match.
			/// </summary>
			public static ModelInAppPurchase_Data.Data GetIAP(string platform_id_)
			{
				for (int n = 0; n < NewDataManager.InAppPurchaseData.datas.Count; ++n)
				{
					ModelInAppPurchase_Data.Data data = NewDataManager.InAppPurchaseData.datas[n];
					if (platform_id_ == data.platform_id_)
					{
						return data;
					}
				}
				return null;
			}

            public static ModelInAppPurchase_Data.Data GetIAP(int iap_id)
            {
                return NewDataManager.InAppPurchaseData.Get(iap_id);
            }

            /// <summary>
            /// Returns every matching row in table order, or an empty array, never null.
            /// </summary>
            public static ModelInAppPurchase_Data.Data[] GetIAP(eIAPPlatformType platform, eCountryType country, eIAPBuyingType buy_type)
			{
				List<ModelInAppPurchase_Data.Data> datas = new List<ModelInAppPurchase_Data.Data>();
				for (int n = 0; n < NewDataManager.InAppPurchaseData.datas.Count; ++n)
				{
					ModelInAppPurchase_Data.Data data = NewDataManager.InAppPurchaseData.datas[n];
					// The digit positions here match the ones GetFreePass and GetVip30 read,
					// and the layout TableKey.GetIAP writes.
					if (Utils.GetDigits(data.id_, 100000, 1) == (int)platform
						&& Utils.GetDigits(data.id_, 10000, 2) == (int)country
						&& Utils.GetDigits(data.id_, 100, 1) == (int)buy_type
						)
					{
						datas.Add(data);
					}
				}
				return datas.ToArray();
			}

            /// <summary>
            /// Writes the country derived from FBManager.Inst.UserCurrency into
            /// IapSettings.Inst.Country as a side effect. An unlisted currency leaves the stored
            /// country unchanged, and that older value is returned.
            /// </summary>
            private static eCountryType GetCountry()
            {
                switch(FBManager.Inst.UserCurrency) {
                    case "USD":
                        IapSettings.Inst.Country = eCountryType.kUSA;
                        break;
                    case "KRW":
                        IapSettings.Inst.Country = eCountryType.kKOR;
                        break;
                    case "EUR":
                        IapSettings.Inst.Country = eCountryType.kEU;
                        break;
                    case "GBP":
                        IapSettings.Inst.Country = eCountryType.kENG;
                        break;
                    case "JPY":
                        IapSettings.Inst.Country = eCountryType.kJPN;
                        break;
                    default:
                        break;
                }
                
                return IapSettings.Inst.Country;
            }

            /// <summary>
            /// Searches twice: first for the kDoublePass row of the currency's country, then for
            /// the kUSA row. The fallback leaves IapSettings.Inst.Country set to kUSA, and null
            /// means neither row exists.
            /// </summary>
            public static ModelInAppPurchase_Data.Data GetFreePass(eIAPPlatformType platform)
            {
                for (int i = 0; i < NewDataManager.InAppPurchaseData.datas.Count; i++)
                {
                    var item = NewDataManager.InAppPurchaseData.datas[i];
                    // GetCountry runs only for rows whose platform matches, because && stops
                    // early, and it may rewrite IapSettings.Inst.Country each time.
                    if (Utils.GetDigits(item.id_, 100000, 1) == (int)platform
                        && Utils.GetDigits(item.id_, 10000, 2) == (int)GetCountry()
                        && Utils.GetDigits(item.id_, 10, 2) == (int)eIAP.kDoublePass)
                    {
                        return item;
                    }
                }

                IapSettings.Inst.Country = eCountryType.kUSA;
                for (int i = 0; i < NewDataManager.InAppPurchaseData.datas.Count; i++)
                {
                    var item = NewDataManager.InAppPurchaseData.datas[i];
                    if (Utils.GetDigits(item.id_, 100000, 1) == (int)platform
                        && Utils.GetDigits(item.id_, 10000, 2) == (int)eCountryType.kUSA
                        && Utils.GetDigits(item.id_, 10, 2) == (int)eIAP.kDoublePass)
                    {
                        return item;
                    }
                }
                return null;
            }
			
			public static string GetStringCurrency(string price)
			{
				// A price with a dot is shown with two decimals, otherwise as a whole number.
				// A decimal price is parsed with a dot separator; parsing throws on text it cannot read.
				if (price.Contains('.'))
				{
					// For "4.99" the result is the prefix then 4.99, and for "1200" the prefix
					// then 1,200; both are formatted with the current culture's separators.
					return string.Format("{0} {1:N2}", IapSettings.Inst.GetCurrencyStringFormat(), float.Parse(price, CultureInfo.InvariantCulture));
				}
				else
				{
					return string.Format("{0} {1:N0}", IapSettings.Inst.GetCurrencyStringFormat(), int.Parse(price));
				}
			}

            /// <summary>
            /// Uses the same two-step search as GetFreePass, for the kVip30 row, with the same kUSA
            /// side effect on IapSettings.
            /// </summary>
            public static ModelInAppPurchase_Data.Data GetVip30(eIAPPlatformType platform)
            {
                for (int i = 0; i < NewDataManager.InAppPurchaseData.datas.Count; i++)
                {
                    var item = NewDataManager.InAppPurchaseData.datas[i];
                    if (Utils.GetDigits(item.id_, 100000, 1) == (int)platform 
                        && Utils.GetDigits(item.id_, 10000, 2) == (int)GetCountry()
                        && Utils.GetDigits(item.id_, 10, 2) == (int)eIAP.kVip30)
                    {
                        return item;
                    }
                }

                IapSettings.Inst.Country = eCountryType.kUSA;
                for (int i = 0; i < NewDataManager.InAppPurchaseData.datas.Count; i++)
                {
                    var item = NewDataManager.InAppPurchaseData.datas[i];
                    if (Utils.GetDigits(item.id_, 100000, 1) == (int)platform
                        && Utils.GetDigits(item.id_, 10000, 2) == (int)eCountryType.kUSA
                        && Utils.GetDigits(item.id_, 10, 2) == (int)eIAP.kVip30)
                    {
                        return item;
                    }
                }
                return null;
            }

			public static ModelInAppPurchase_Data.Data[] GetIAP()
			{
				List<ModelInAppPurchase_Data.Data> datas = new List<ModelInAppPurchase_Data.Data>();
				// Filters by platform only, and the platform is fixed to kAOS, so rows of any
				// country and buying type are returned.
				eIAPPlatformType platform = eIAPPlatformType.kAOS;
				for (int n = 0; n < NewDataManager.InAppPurchaseData.datas.Count; ++n)
				{
					ModelInAppPurchase_Data.Data data = NewDataManager.InAppPurchaseData.datas[n];
					if (Utils.GetDigits(data.id_, 100000, 1) == (int)platform
						)
					{
						datas.Add(data);
					}
				}
				return datas.ToArray();
			}

			public static ModelProduct_Data.Data[] GetProducts(eProductType product)
			{
				List<ModelProduct_Data.Data> datas = new List<ModelProduct_Data.Data>();
				for (int n = 0; n < NewDataManager.ProductData.datas.Count; ++n)
				{
					ModelProduct_Data.Data data = NewDataManager.ProductData.datas[n];
					// Result is empty, never null, when no row matches.
					if (Utils.GetDigits(data.id_, 10000, 2) == (int)product)
					{
						datas.Add(data);
					}
				}
				return datas.ToArray();
			}

			public static ModelProduct_Data.Data GetProduct(eProductType product_type, int idx)
			{
				int product_id = TableKey.GetProduct(product_type, idx);
				return GetProduct(product_id);
			}

			public static ModelProduct_Data.Data GetProduct(int prodect_id)
			{
				return NewDataManager.ProductData.Get(prodect_id);
			}

			/// <summary>
			/// Returns the crystal price of the first row in table order with this product type and
			/// amount, or 0 when no row has it.
			/// </summary>
			public static int GetProductCrystalPricePerAmount(eProductType product, int amount)
			{
				for (int n = 0; n < NewDataManager.ProductData.datas.Count; ++n)
				{
					ModelProduct_Data.Data data = NewDataManager.ProductData.datas[n];
					if (Utils.GetDigits(data.id_, 10000, 2) == (int)product && data.amount_ == amount)
					{
						return data.crystal_price_;
					}
				}
				return 0;
			}

			/// <summary>
			/// Uses the same match as GetProductCrystalPricePerAmount but returns the row id. 0
			/// means not found, since keys built by TableKey.GetProduct start at 2100000.
			/// </summary>
			public static int GetProductId(eProductType product, int amount)
			{
				for (int n = 0; n < NewDataManager.ProductData.datas.Count; ++n)
				{
					ModelProduct_Data.Data data = NewDataManager.ProductData.datas[n];
					if (Utils.GetDigits(data.id_, 10000, 2) == (int)product && data.amount_ == amount)
					{
						return data.id_;
					}
				}
				return 0;
			}

			public static ModelReward_Data.Data GetReward(int id)
			{
				return NewDataManager.RewardData.Get(id);
			}

			public static ModelEventRewardGuide_Data.Data GetEventRewardGuide(eEventType event_type, int id)
			{
				int event_reward_guide_id =TableKey.GetEventRewardGuide(event_type, id);
				return NewDataManager.EventRewardGuideData.Get(event_reward_guide_id);
			}

            // 에피소드별 필요키
            public static int GetNeedGateKeyForEpisode(int ep_no)
            {
                // Returns the open_key_ count, or 0 when the episode has no row.
                int id = TableKey.GetNeedGateKeyForEpisode(ep_no);
                ModelNeedGateKeyCountForEpisode_Data.Data data = NewDataManager.NeedGateKeyCountForEpisodeData.Get(id);

                if (data != null)
                {
                    return data.open_key_;
                }
                return 0;
            }

			public static ModelRequest_Data.Data GetRequestInfo(eSocialReqeustCode reqeust_code)
			{
				// The request code's enum value itself is the row key, with no base added.
				return NewDataManager.RequestData.Get((int)reqeust_code);
			}

			public static string GetScript(int s_id, eLanguageType type)
			{
				// A missing row yields a single space rather than null or empty. eLanguageType.id
				// reads the in_ column, and English and any unlisted language fall back to en_.
				ModelNewScript_Data.Data data = NewDataManager.NewScriptData.Get(s_id);
				if (data == null)
					return " ";

				switch (type)
				{
					case eLanguageType.ko: return data.ko_;
					case eLanguageType.zh_b: return data.zh_b_;
					case eLanguageType.fr: return data.fr_;
					case eLanguageType.ja: return data.ja_;
					case eLanguageType.de: return data.de_;
					case eLanguageType.id: return data.in_;
					case eLanguageType.vi: return data.vi_;
					case eLanguageType.es: return data.es_;
					case eLanguageType.pt: return data.pt_;
					case eLanguageType.ru: return data.ru_;
					case eLanguageType.zh: return data.zh_;
                    case eLanguageType.th: return data.th_;
                    case eLanguageType.it: return data.it_;

                    default: return data.en_;
				}
			}

			public static int GetStageScore(eScoreType score_type, eColorMatchType match_type)
			{
				int table_key = TableKey.GetStageScore(score_type, match_type);

				ModelStageScore_Data.Data data = NewDataManager.StageScoreData.Get(table_key);
				if (data != null)
				{
					return data.score_;
				}
				return 0;
			}

			public static ModelAccelerator_Data.Data GetAmp(eAmpType amp_type)
			{
				int id = TableKey.GetAmp(amp_type);
				// May return null when the table has no row for this type.
				return NewDataManager.AcceleratorData.Get(id);
			}
		}

        public GameData() { }

		/// <summary>
		/// Cache of loaded stages keyed by names such as N_001_005, filled by LoadStageData.
		/// </summary>
		private static Dictionary<string, StageModel> stage_model_ = new Dictionary<string, StageModel>();

		#region Load method
		public static bool LoadTableConfigData()
		{
			return true;
		}
		#endregion
		#region Global
		public static Dictionary<string, StageModel> Stages { get { return stage_model_; } private set { stage_model_ = value; } }

		public static StageModel GetStageModel(int ep_no, int stage_no, int mWorldNo)
		{
			StageModel model = null;

			// Episode 1, stage 5 becomes N_001_005; numbers above 999 print in full and break the
			// three-digit pattern.
			string name = string.Format("N_{0:000}_{1:000}", ep_no, stage_no);
			if (Stages.ContainsKey(name))
			{
				model = Stages[name];
			}
			else
			{
				// On failure this returns null and caches nothing, so the next call for the name
				// retries the load.
				model = LoadStageData(stage_model_, name);
			}

            // reward_id_ is written into the shared cached model on every call, so an object
            // returned earlier changes too. Without a guide row, the previous reward id stays.
            ModelStageGuide_Data.Data stage_guide = NewDataManager.StageGuideData.Get(3400000 + mWorldNo);
            if (stage_guide != null && model != null)
            {
                model.reward_id_ = stage_guide.reward_id_;
            }

			return model;
		}

		#endregion Global

        public static StageModel LoadStageData(Dictionary<string, StageModel> buff, string name)
        {
			string path = "Stages/";
            // Downloaded stage data takes priority, and the Serializer resource load from Stages/
            // is the fallback.
            StageModel model = StageDownloader.Get(name);
            if (model == null)
			{
				model = Serializer.LoadAtAssetsResources<StageModel>(path + name) as StageModel;
			}
            if (model == null)
            {
                Debug.LogError(string.Format("model is null - path:{0}, name:{1}", path, name));
                return null;
            }
			// Writes through the indexer, so a name already present is replaced rather than
			// throwing.
			buff[name] = model;

            return model;
        }

        public static void Release()
        {
        }
    }
}
