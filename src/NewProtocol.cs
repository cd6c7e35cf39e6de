using UnityEngine;
using System;
using static com.eldaza.ph.gen.RainbowHeroesService;

public class NewProtocol
{
	/// <summary>
	/// Stays LoadAssetState until Set assigns a type.
	/// </summary>
	public Type type = Type.LoadAssetState;

	public IAsyncResult ar;
	public System.Object callback;
	public System.Object processFunc;
	public bool isError = false;

	public WWW www=null;

	public enum Type
	{
		LoadServerDateTime,
		LoadSession,
		SaveNewUser,
		LoadUser,
		LoadAssetState,
		LoadStageHistory,
		LoadFriends,
		LoadGiftHistory,
		UpdateRainbowState,
		LoadStageScoreHistory,
		LoadSocialRequestHistory,
		UpdateGameModeState,
		LogPlayHistory,
		BuyItem,
		RequestOpenEpisode,
		SaveFacebookConnectInfo,
		UpdateUserSettings,
		UpdateSocialRequestHistory,
		RequestSocialRequestReward,
		UpdateGiftHistory,
		BuyCrystaliMobile,
		BuyCrystal,
		LoadEpisodeKey,
		UpdateReviewState,
		UpdateLikeState,
		RequestDailyBonusReward,
		CheckOrderHistoryByRequestId,
		SyncStage,
		IsFacebookIdLinked,
		BuyItemQuantity,
		InviteFriends,
		InvitedFriends,
		LoadOwnedItems,
		RequestMaxLevelReward,
		LogActiveUser,
		SaveDeviceToken,

	}

	public com.eldaza.ph.gen.RainbowHeroesService.Client client=null;

	public void Set<T>(System.Object callback
		, Func<IAsyncResult, T> processFunc
		, Type type
		, com.eldaza.ph.gen.RainbowHeroesService.Client client)
	{
			this.callback = callback;
			// Stored as object, so T is lost here; code reading this field must cast it back to
			// Func<IAsyncResult, T> with the same T.
			this.processFunc = processFunc;
			this.type = type;
			this.client = client;
			Debug.Log("Send Protocol : " + type);
			NewNetManager.log = "Send Protocol : " + type;
	}
}
