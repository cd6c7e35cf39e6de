/*
 * Holds the billing setup and the fixed list of store product ids. Get creates the component on
 * demand together with the event listener, and Awake initializes billing.
 */
using UnityEngine;

public class IABUIManager : MonoBehaviour
{
	public	static IABUIManager	Self;
	public	static bool			IsInit = false;

	/// <summary>
	/// Starts as true, so CanMakePayments reports false until billingSupportedEvent has fired.
	/// </summary>
	public	static bool			billingNotSupported_ = true;

	public	static string[]		ProductIdentifiers = new string[] {
		"com.eldaza.puzzleheroes.item.20",
		"com.eldaza.puzzleheroes.item.55",
		"com.eldaza.puzzleheroes.item.115",
		"com.eldaza.puzzleheroes.item.250",
		"com.eldaza.puzzleheroes.item.520",
		"com.eldaza.puzzleheroes.item.810",
	};

	public static IABUIManager Get()
	{
        if (Self == null)
        {
            GameObject go = new GameObject("StoreKitGUIManager");
            Self = go.AddComponent<IABUIManager>();
            go.AddComponent<GoogleIABEventListener>();
		}

		return Self;
	}
	void Awake()
	{
		Init();
	}

	public void Init()
	{
		GoogleIAB.setAutoVerifySignatures(false);		
		GoogleIAB.init( "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY" );
	}

	public void QueryInventory()
	{
		for(int i = 0; i < ProductIdentifiers.Length; ++i)
		{
			Debug.Log (ProductIdentifiers[i]);
		}
		GoogleIAB.queryInventory( ProductIdentifiers );
	}

	public void PurchaseProduct(int index, int friend_id)
	{
		// The friend id is saved before the purchase starts because the purchase callbacks read it
		// back from PlayerPrefs; index must be within ProductIdentifiers.
		UnityEngine.PlayerPrefs.SetInt( "SaveGiftFriendID", friend_id );
		UnityEngine.PlayerPrefs.Save();
		GoogleIAB.purchaseProduct( ProductIdentifiers[ index ] );
	}

	public void ConsumeProduct(string productIdentifier)
	{
		GoogleIAB.consumeProduct( productIdentifier );
	}

	public bool CanMakePayments()
	{
		return !billingNotSupported_;
	}
}
