/*
 * Supplies purchase settings for in-app crystal packs: the active IAP platform and country, the
 * currency code for that country, the table id of a product, and the server URL of a product page.
 * A lazily created singleton holds platform and country. Both can be changed through properties
 * and default to the Facebook canvas platform and Korea. Product URLs are built from the base
 * server URL of the environment currently set in GameSettings, so that environment must be chosen
 * before a URL is requested.
 */
using UnityEngine;
using com.eldaza.ph.gen;

using Puzzle;
using Puzzle.Global;
using static Puzzle.Model.GameData;

public class IapSettings
{
	private const string kProductUrlParts = "ph-spring/openGraph/products/";

	private const string kProductNameForCrystal_1 = "crystal_20.jsp";
	private const string kProductNameForCrystal_2 = "crystal_55.jsp";
	private const string kProductNameForCrystal_3 = "crystal_115.jsp";
	private const string kProductNameForCrystal_4 = "crystal_250.jsp";
	private const string kProductNameForCrystal_5 = "crystal_520.jsp";
	private const string kProductNameForCrystal_6 = "crystal_810.jsp";

	private const string kProductNameForCrystal_1_Gift = "crystal_10_gift.jsp";
	private const string kProductNameForCrystal_2_Gift = "crystal_50_gift.jsp";
	private const string kProductNameForCrystal_3_Gift = "crystal_110_gift.jsp";
	private const string kProductNameForCrystal_4_Gift = "crystal_240_gift.jsp";
	private const string kProductNameForCrystal_5_Gift = "crystal_500_gift.jsp";
	private const string kProductNameForCrystal_6_Gift = "crystal_1200_gift.jsp";

	private const string kProductNameForCrystalGiftCard = "crystal_0_giftcard.jsp";
	private const string kProductNameForCrystalPromotion = "crystal_0_promotion.jsp";
	private const string kProductNameForCrystalWithMobile = "crystal.jsp";
	private const string kProductNameForCrystalTrial = "crystal_trial.jsp";

	private static IapSettings inst_;

	public string PriceCurrencyCode = "＄";

	[SerializeField] private eIAPPlatformType iap_platform_ = eIAPPlatformType.kFBCanvas;
	[SerializeField] private eCountryType country_ = eCountryType.kKOR;

	public static IapSettings Inst {
		get {
			if (inst_ == null) {
				inst_ = new IapSettings();
			}
			return inst_;
		}
	}

	public eIAPPlatformType IapPlatform {
		get {
			return iap_platform_;
		}
		set {
			iap_platform_ = value;
		}
	}

	public eCountryType Country {
		get {
			return country_;
		}
		set {
			country_ = value;
		}
	}

	public int GetIapId(eIAP iap, eIAPBuyingType buying_type)
	{
		// Passes the stored platform and country, together with the arguments, to TableKey.GetIAP
		// and returns its result unchanged.
		return TableKey.GetIAP(IapPlatform, Country, buying_type, iap);
	}

	public string GetCurrencyStringFormat()
	{
		// Only EU and ENG map to their own codes. The listed USA, JPN and KOR, and every other
		// country, return USD.
		switch( country_ )
		{
		case eCountryType.kEU:
			return "EUR";
		case eCountryType.kENG:
			return "GBP";
		case eCountryType.kUSA:
		case eCountryType.kJPN:
		case eCountryType.kKOR:
		default:
			return "USD";
		}
	}

	public static string GetProductUrl(eIAP iap_type, eIAPBuyingType buying_type)
	{
		// Reads the environment currently held by the GameSettings singleton, so the same product
		// resolves to a different host per environment.
		string server_url = GameSettings.Inst.GetServerUrl();
		return server_url + kProductUrlParts + GetProductName(iap_type, buying_type);
	}

	// 商品IDから商品URLを生成する
	private static string GetProductName(eIAP iap_type, eIAPBuyingType buying_type)
	{
		// Only kGift selects the gift page; every other buying type uses the regular page. For
		// example, kCrystal_3 gives crystal_110_gift.jsp as a gift and crystal_115.jsp otherwise.
		bool is_gift = (buying_type == eIAPBuyingType.kGift);
		string product_name = string.Empty;
		switch( iap_type )
		{
		case eIAP.kCrystal_1:	product_name = is_gift ? kProductNameForCrystal_1_Gift : kProductNameForCrystal_1;	break;
		case eIAP.kCrystal_2:	product_name = is_gift ? kProductNameForCrystal_2_Gift : kProductNameForCrystal_2;	break;
		case eIAP.kCrystal_3:	product_name = is_gift ? kProductNameForCrystal_3_Gift : kProductNameForCrystal_3;	break;
		case eIAP.kCrystal_4:	product_name = is_gift ? kProductNameForCrystal_4_Gift : kProductNameForCrystal_4;	break;
		case eIAP.kCrystal_5:	product_name = is_gift ? kProductNameForCrystal_5_Gift : kProductNameForCrystal_5;	break;
		case eIAP.kCrystal_6:	product_name = is_gift ? kProductNameForCrystal_6_Gift : kProductNameForCrystal_6;	break;
		}
		// IAP types without a case return an empty string, so GetProductUrl then ends at the
		// products path with no page name.
		return product_name;
	}
}
