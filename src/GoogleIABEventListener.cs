/*
 * Receives the billing plugin's callbacks and turns them into game state. A billing-supported
 * callback starts an inventory query, and its result writes localized prices into the in-app
 * purchase table rows and sends any unconsumed purchases back to the server. A completed purchase
 * is forwarded to the server along with the gift friend id that IABUIManager.PurchaseProduct
 * stored in PlayerPrefs, and the failure and consume handlers clear that stored id. Handlers are
 * attached only while the component is enabled, and IABUIManager.Get adds this listener to the
 * same object as the manager.
 */
using UnityEngine;
using System.Collections.Generic;
using Puzzle;
using Puzzle.UI;
using Puzzle.Popup;
using Puzzle.Popup.GamePopup;

public class GoogleIABEventListener : MonoBehaviour
{
	/// <summary>
	/// Response code the failure handler treats as a user cancel: it is not reported and no payment
	/// error is shown, and only the popup layout is restored.
	/// </summary>
	private const int kUserCancelledResponse = -1005;
	/// <summary>
	/// Error code passed to ExceptionHandler for payment and consume failures;
	/// PaymentResultChecker.PaymentFail passes the same value as a literal.
	/// </summary>
	private const int kPaymentExceptionCode = -20001;

	/// <summary>
	/// Every += here has a matching -= in OnDisable, so the static events stop calling this
	/// component once it is disabled.
	/// </summary>
	void OnEnable()
	{
		GoogleIABManager.billingSupportedEvent				+= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent			+= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent		+= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent			+= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent				+= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent				+= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent		+= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent			+= consumePurchaseFailedEvent;
	}

	void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent				-= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent			-= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent		-= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent			-= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent				-= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent				-= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent		-= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent			-= consumePurchaseFailedEvent;
	}

	/// <summary>
	/// Marks billing usable, which makes CanMakePayments return true, then starts the inventory
	/// query whose answer arrives in queryInventorySucceededEvent or queryInventoryFailedEvent.
	/// </summary>
	void billingSupportedEvent()
	{
		Debug.Log( "billingSupportedEvent" );
		IABUIManager.billingNotSupported_ = false;
		IABUIManager.Get().QueryInventory();
	}

	void billingNotSupportedEvent( string error )
	{
		Debug.Log( "billingNotSupportedEvent: " + error );
		IABUIManager.billingNotSupported_ = true;
	}

	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );
		// 결과가 없을때는 initial로 아무것도 세팅하지 않는다.
		if( skus.Count == 0 )
		{
			// With no SKUs returned, prices stay untouched, pending purchases are not resent and
			// IsInit keeps its previous value.
			return;
		}

		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );

		ModelInAppPurchase_Data.Data[] datas = Puzzle.Model.GameData.TableData.GetIAP();
		for( int i = 0; i < skus.Count; ++i )
		{
			// The currency code is cleared again for each SKU, so the value left at the end comes
			// from the last SKU in the list, or stays empty if that SKU matches no table row.
			GoogleSkuInfo item = skus[i];
			
			// 한번 초기화 해주고
			// 어떤값이 들어오든 건들이지 않도록 한다.
			IapSettings.Inst.PriceCurrencyCode = string.Empty;

			for( int j = 0; j < datas.Length; ++j )
			{
				ModelInAppPurchase_Data.Data crystal_data = datas[j];
				if( crystal_data.platform_id_ == item.productId )
				{
					// 캐시 가격 정보 세팅
					bool is_need_set_integer = false;
					// Whole amounts drop their decimals: 5000000 micros gives "5" and 4990000
					// gives "4.99"; N0 and N2 also add the current culture's group separators.
					if( (item.priceAmountMicros % 1000000) == 0 )
						is_need_set_integer = true;
					
					if( is_need_set_integer )
						crystal_data.cash_price_ = string.Format( "{0:N0}", item.priceAmountMicros / 1000000 );
					else
						crystal_data.cash_price_ = string.Format( "{0:N2}", item.priceAmountMicros / ( float )1000000 );

					// 통화 심볼로는 영어밖에 지원이 안되어서 로컬라이징에 대한 세팅
					if( IapSettings.Inst.PriceCurrencyCode == string.Empty )
					{
						SystemLanguage language = Application.systemLanguage;
						if(language == SystemLanguage.Spanish)
						{
							IapSettings.Inst.PriceCurrencyCode = item.priceCurrencyCode;
						}
						else if(item.priceCurrencyCode == "RUB")
						{
							IapSettings.Inst.PriceCurrencyCode = "RUB";
						}
						else
						{
							// 초기화를 했을때 뽑아온 가격데이터에서 숫자를 지운다.
							string code_str = item.price;
							// Cuts the string at each digit found while scanning from the end, so
							// "$4.99" becomes "$4.9", then "$4.", then "$". Index 0 is never
							// examined, so the first character is kept.
							for( int k = code_str.Length - 1; k > 0; --k )
							{
								char word = code_str[k];
								if( char.IsDigit( word ) )
								{
									code_str = code_str.Remove( k );
								}
							}
							IapSettings.Inst.PriceCurrencyCode = code_str;
						}
					}

					// Stops at the first table row with this product id; any later row with the
					// same id keeps its old price.
					break;
				}
			}
		}

		int friend_id = -1;
		for( int i = 0; i < purchases.Count; ++i )
		{
			GooglePurchase item = purchases[i];
			// The friend id is read only for product ids containing "gift" and is reset to -1
			// after each item, so a gift id never carries over to a later purchase in the list.
			if( item.productId.Contains( "gift" ) )
			{
				// 친구 고유번호
				friend_id = UnityEngine.PlayerPrefs.GetInt( "SaveGiftFriendID", -1 );
			}

			// Each owned, unconsumed purchase is resent through the pending path with its order
			// id, raw JSON and signature.
			NewNetManager.Self.BuyCrystaliMobilePending( friend_id,
																			   item.productId,
																			   item.orderId,
																			   item.originalJson,
																			   item.signature );
			friend_id = -1;
		}
		// IsInit becomes true only after a non-empty SKU list; a failed query sets it back to
		// false.
		IABUIManager.IsInit = true;
		Debug.Log(IABUIManager.IsInit);
	}
	void queryInventoryFailedEvent( string error )
	{
		IABUIManager.IsInit = false;
		Debug.Log( "queryInventoryFailedEvent: " + error );
		Debug.Log(IABUIManager.IsInit);
	}

	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		Debug.Log( "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );

		// Reads the id saved by IABUIManager.PurchaseProduct; it is -1 when nothing was saved or
		// after a failure or consume has cleared it.
		int friend_id = UnityEngine.PlayerPrefs.GetInt( "SaveGiftFriendID", -1 );

		// purchaseData is the raw purchase JSON. Its productId and orderId fields are sent
		// together with the unchanged string and the signature.
		var data = Prime31.Json.decode<Dictionary<string, object>>( purchaseData, null );

		NewNetManager.Self.BuyCrystaliMobile( friend_id,
													   data[ "productId" ].ToString(),
													   data[ "orderId" ].ToString(),
													   purchaseData,
													   signature);
	}

	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "purchaseSucceededEvent: " + purchase );
	}

	void purchaseFailedEvent( string error, int response )
	{
		if(response != kUserCancelledResponse)
		{
			ExceptionHandler.Self.HandleLog( error, string.Format( "response : [{0}]", response ), kPaymentExceptionCode, "purchaseFailedEvent" );
		}

		// 저장해놨던 데이터를 지워야 한다.
		UnityEngine.PlayerPrefs.SetInt( "SaveGiftFriendID", -1 );
		// Clearing the saved friend id here keeps it from being attached to the next purchase.
		UnityEngine.PlayerPrefs.Save();

		WaitResponsePopup.Close();
		
		if(response != kUserCancelledResponse)
		{
			BuyingCrystalPopup.OnPaymentResultFailed(error);
		}
		else if( GameManager.Scene == GameManager.eScene.kMatch3 )
		{
			// On a cancel in the match-three scene, the open popup decides how the layout is
			// restored. Level-up confirm and play-on popups shift back to zero and accept presses
			// again, other popups shift right, and with no popup active only the background is
			// hidden.
			if( UiManager.Inst.popup_.IsActivatePopup() )
			{
				if( UiManager.Inst.popup_.IsOpen( ePopup.kLevelUpConfirm) )
				{
					var popup = UiManager.Inst.popup_.Find<LevelupConfirmPopup>() as LevelupConfirmPopup;
					popup.ShiftZero();
					popup.mPushBtn = false;
				}
				else if( UiManager.Inst.popup_.IsOpen( ePopup.kHeroes ) )
				{
					UiManager.Inst.popup_.ShiftAll( MatchThree.eDir.kRight );
				}
				else if( UiManager.Inst.popup_.IsOpen( ePopup.kResultPlayOn ) )
				{
					var popup = UiManager.Inst.popup_.Find<PlayOnPopup>() as PlayOnPopup;
					popup.ShiftZero();
					popup.mPushBtn = false;
				}
				else
				{
					UiManager.Inst.popup_.ShiftAll( MatchThree.eDir.kRight ); 
				}
			}
			else
			{
				UiManager.Inst.popup_.SetVisiblePopupBG( false );
			}
		}
		else if( UiManager.Inst.popup_.IsOpen( ePopup.kLevelUpConfirm ) )
		{
			var popup = UiManager.Inst.popup_.Find<LevelupConfirmPopup>() as LevelupConfirmPopup;
			popup.ShiftZero();
			popup.mPushBtn = false;
		}
		else if( UiManager.Inst.popup_.IsOpen( ePopup.kHeroes ) )
		{
			UiManager.Inst.popup_.ShiftAll( MatchThree.eDir.kRight );
		}
		else
		{
			// Outside match-three, when neither the level-up confirm nor the heroes popup is open,
			// all popups are closed and the background is hidden.
			UiManager.Inst.popup_.CloseAll();
			UiManager.Inst.popup_.SetVisiblePopupBG( false );
		}
	}

	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "consumePurchaseSucceededEvent: " + purchase );
		// 저장해놨던 데이터를 지워야 한다.
		UnityEngine.PlayerPrefs.SetInt( "SaveGiftFriendID", -1 );
		UnityEngine.PlayerPrefs.Save();
	}

	void consumePurchaseFailedEvent( string error )
	{
		ExceptionHandler.Self.HandleLog( error, string.Empty, kPaymentExceptionCode, "consumePurchaseFailedEvent" );

		Debug.Log( "consumePurchaseFailedEvent: " + error );

		// 저장해놨던 데이터를 지워야 한다.
		UnityEngine.PlayerPrefs.SetInt( "SaveGiftFriendID", -1 );
		UnityEngine.PlayerPrefs.Save();

		// Only the waiting popup and the background are cleared here; open popups are not shifted
		// back the way the cancel path of purchaseFailedEvent does.
		WaitResponsePopup.Close();
		UiManager.Inst.popup_.SetVisiblePopupBG( false );
	}
}
