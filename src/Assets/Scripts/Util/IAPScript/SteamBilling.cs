/*
 * Initializes the Soomla store with SteamAssets and drives the "RestoringPopup" UI from store
 * events. A Germany map purchase fades the popup and relabels that map's play button. Restore
 * events show progress text only when restoreTransactions started the restore, which the
 * userRestore flag tracks.
 */
using UnityEngine;
using System.Collections;
using Soomla.Store;
using Soomla;

public class SteamBilling : MonoBehaviour {

	private bool userRestore;
	void Start () {		
		// Returns when the store is already initialized, so the handlers below are attached only
		// by the instance that initialized it.
		if(SoomlaStore.Initialized)
			return;	
		SoomlaStore.Initialize(new SteamAssets());
		StoreEvents.OnMarketPurchaseCancelled += (pvi) => 
		{ 
			TweenAlpha.Begin(GameObject.Find("RestoringPopup"), 0.3f, 0f);
		};
		StoreEvents.OnMarketPurchase += (PurchasableVirtualItem, str, DictionaryBase) =>
		{
			switch(PurchasableVirtualItem.ID){
			case SteamAssets.MAP_GERMANY_BASIC:
				TweenAlpha.Begin(GameObject.Find("RestoringPopup"), 0.3f, 0f);
				GameObject.Find("GermanBasicMapListItem/PlayBtn/Label").GetComponent<UILabel>().text = Localization.Get("ChooseMap");
				GameObject.Find("GermanBasicMapListItem/PlayBtn/Label").GetComponent<UILocalize>().key = "ChooseMap";
				break;
            }
		};

		StoreEvents.OnItemPurchased += (PurchasableVirtualItem,payLoad) =>
		{
		};

		StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;		
		StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
	}	

	public void restoreTransactions() {
		// Set before RefreshInventory so the started and finished handlers show the popup;
		// onRestoreTransactionsFinished clears it again.
		userRestore = true;
		SoomlaStore.RefreshInventory ();
		Debug.Log("refresh inventory");
	}

	public void onRestoreTransactionsStarted(){
		if(userRestore){
			TweenAlpha.Begin(GameObject.Find("RestoringPopup"), 0.3f, 1f);
			GameObject.Find("RestoringPopup/RestorePopup/RestoringTxt").GetComponent<UILabel>().text = Localization.Get("RestoringItemsTxt");
		}
		Debug.Log ("restore started");
	}

	public void onRestoreTransactionsFinished(bool success){
		if(userRestore){
			if(success){
				GameObject.Find("RestoringPopup/RestorePopup/RestoringTxt").GetComponent<UILabel>().text = Localization.Get("RestoringSuccessfulTxt");
			}else{
				GameObject.Find("RestoringPopup/RestorePopup/RestoringTxt").GetComponent<UILabel>().text = Localization.Get("RestoringUnSuccessfulTxt");
			}
			StartCoroutine(hideRestorePopup());
			userRestore = false;
		}
		Debug.Log ("restore finished");
	}

	/// <summary>
	/// Leaves the result text visible for 1.2 seconds, then fades the popup out over 0.3 seconds.
	/// </summary>
	IEnumerator hideRestorePopup(){
		yield return new WaitForSeconds(1.2f);
		TweenAlpha.Begin(GameObject.Find("RestoringPopup"), 0.3f, 0f);
	}

}
