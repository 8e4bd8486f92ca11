/*
 * Store catalog handed to Soomla by SteamBilling: no currencies, packs or categories, and a single
 * lifetime good, the Germany map.
 */
using UnityEngine;
using Soomla;
using Soomla.Store;

public class SteamAssets : IStoreAssets {

	public const string MAP_GERMANY_BASIC = "map_germany";
	
	public int GetVersion(){
		return 0;
	}

	public VirtualCurrency[] GetCurrencies(){

		return new VirtualCurrency[]{};
	}

	public VirtualGood[] GetGoods(){		
		return new VirtualGood[] { mapGermanyItem };
	}

	public VirtualCurrencyPack[] GetCurrencyPacks(){
		return new VirtualCurrencyPack[]{};
	}

	public VirtualCategory[] GetCategories(){
		return new VirtualCategory[]{};
	}

	/// <summary>
	/// Bought once through the market at 0.69; its id is also the market id and the value
	/// SteamBilling's purchase switch matches.
	/// </summary>
	public static VirtualGood mapGermanyItem = new LifetimeVG(
		"Germany Map", 						// name
		"Add-on map to play", 				// description
		MAP_GERMANY_BASIC,					// item id
		new PurchaseWithMarket(new MarketItem(MAP_GERMANY_BASIC, 0.69))
	);
}
