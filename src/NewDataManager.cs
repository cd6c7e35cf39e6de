/*
 * Keeps eighteen ScriptableObject data tables in static fields, each read through a property that
 * loads it lazily. A property passes its backing field by ref to Get, which fills the field on the
 * first read and returns the cached table afterwards. Load instead reads all tables at once and
 * overwrites every field. Both paths go through LoadTable, so a property never returns null, even
 * when an asset is missing.
 */
using UnityEngine;

// Holds the game's data tables. Each table is a Model*_Data asset loaded from Resources/Data/<table name>.
public class NewDataManager
{
	/// <summary>
	/// Joined with the table's class name in LoadTable, so ModelReward_Data is read from
	/// "Data/ModelReward_Data"; renaming a table class changes the asset path it loads from.
	/// </summary>
	const string kPath = "Data/";

	/// <summary>
	/// Each field stays null until Get or Load assigns it; the fields are passed by ref so Get can
	/// store what it loads.
	/// </summary>
	static ModelAccelerator_Data mAcceleratorData;
	static ModelDefaultSetting_Data mDefaultSettingData;
	static ModelEventRewardGuide_Data mEventRewardGuideData;
	static ModelHeroLevel_Data mHeroLevelData;
	static ModelHeroSkillTaget_Data mHeroSkillTagetData;
	static ModelInAppPurchase_Data mInAppPurchaseData;
	static ModelInAppPurchaseTag_Data mInAppPurchaseTagData;
	static ModelLanguage_Data mLanguageData;
	static ModelNeedGateKeyCountForEpisode_Data mNeedGateKeyCountForEpisodeData;
	static ModelNewScript_Data mNewScriptData;
	static ModelPopupCondition_Data mPopupConditionData;
	static ModelProduct_Data mProductData;
	static ModelRequest_Data mRequestData;
	static ModelResPrefab_Data mResPrefabData;
	static ModelResSound_Data mResSoundData;
	static ModelReward_Data mRewardData;
	static ModelStageGuide_Data mStageGuideData;
	static ModelStageScore_Data mStageScoreData;

	/// <summary>
	/// The first read of a property may load from Resources; every later read returns the cached
	/// field without loading again.
	/// </summary>
	public static ModelAccelerator_Data AcceleratorData { get { return Get(ref mAcceleratorData); } }
	public static ModelDefaultSetting_Data DefaultSettingData { get { return Get(ref mDefaultSettingData); } }
	public static ModelEventRewardGuide_Data EventRewardGuideData { get { return Get(ref mEventRewardGuideData); } }
	public static ModelHeroLevel_Data HeroLevelData { get { return Get(ref mHeroLevelData); } }
	public static ModelHeroSkillTaget_Data HeroSkillTagetData { get { return Get(ref mHeroSkillTagetData); } }
	public static ModelInAppPurchase_Data InAppPurchaseData { get { return Get(ref mInAppPurchaseData); } }
	public static ModelInAppPurchaseTag_Data InAppPurchaseTagData { get { return Get(ref mInAppPurchaseTagData); } }
	public static ModelLanguage_Data LanguageData { get { return Get(ref mLanguageData); } }
	public static ModelNeedGateKeyCountForEpisode_Data NeedGateKeyCountForEpisodeData { get { return Get(ref mNeedGateKeyCountForEpisodeData); } }
	public static ModelNewScript_Data NewScriptData { get { return Get(ref mNewScriptData); } }
	public static ModelPopupCondition_Data PopupConditionData { get { return Get(ref mPopupConditionData); } }
	public static ModelProduct_Data ProductData { get { return Get(ref mProductData); } }
	public static ModelRequest_Data RequestData { get { return Get(ref mRequestData); } }
	public static ModelResPrefab_Data ResPrefabData { get { return Get(ref mResPrefabData); } }
	public static ModelResSound_Data ResSoundData { get { return Get(ref mResSoundData); } }
	public static ModelReward_Data RewardData { get { return Get(ref mRewardData); } }
	public static ModelStageGuide_Data StageGuideData { get { return Get(ref mStageGuideData); } }
	public static ModelStageScore_Data StageScoreData { get { return Get(ref mStageScoreData); } }

	// Loads every table again from Resources.
	public static void Load()
	{
		// Each assignment replaces the cached table, so after Load the properties return the newly
		// loaded assets and not ones loaded earlier.
		mAcceleratorData = LoadTable<ModelAccelerator_Data>();
		mDefaultSettingData = LoadTable<ModelDefaultSetting_Data>();
		mEventRewardGuideData = LoadTable<ModelEventRewardGuide_Data>();
		mHeroLevelData = LoadTable<ModelHeroLevel_Data>();
		mHeroSkillTagetData = LoadTable<ModelHeroSkillTaget_Data>();
		mInAppPurchaseData = LoadTable<ModelInAppPurchase_Data>();
		mInAppPurchaseTagData = LoadTable<ModelInAppPurchaseTag_Data>();
		mLanguageData = LoadTable<ModelLanguage_Data>();
		mNeedGateKeyCountForEpisodeData = LoadTable<ModelNeedGateKeyCountForEpisode_Data>();
		mNewScriptData = LoadTable<ModelNewScript_Data>();
		mPopupConditionData = LoadTable<ModelPopupCondition_Data>();
		mProductData = LoadTable<ModelProduct_Data>();
		mRequestData = LoadTable<ModelRequest_Data>();
		mResPrefabData = LoadTable<ModelResPrefab_Data>();
		mResSoundData = LoadTable<ModelResSound_Data>();
		mRewardData = LoadTable<ModelReward_Data>();
		mStageGuideData = LoadTable<ModelStageGuide_Data>();
		mStageScoreData = LoadTable<ModelStageScore_Data>();
	}

	// A table read before Load is loaded on first use.
	static T Get<T>(ref T table) where T : ScriptableObject
	{
		// LoadTable never returns null, so this branch runs at most once per field; a missing
		// asset's empty instance is cached, and its error is logged only on that first read.
		if (table == null)
			table = LoadTable<T>();
		return table;
	}

	// A missing table is logged and read as an empty one.
	static T LoadTable<T>() where T : ScriptableObject
	{
		// typeof(T).Name is the class name without its namespace.
		string path = kPath + typeof(T).Name;
		T table = Resources.Load<T>(path);
		if (table == null)
		{
			Debug.LogError("table load fail : " + path);
			// Created in memory only, so every failed load, including each call to Load, makes a
			// new empty instance.
			table = ScriptableObject.CreateInstance<T>();
		}
		return table;
	}
}
