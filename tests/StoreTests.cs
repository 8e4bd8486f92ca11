using System.Collections.Generic;
using System.Reflection;
using Soomla.Store;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

//the Germany add-on behind the store, with just the title screen's objects these scripts look up
public class StoreTests {
	private static SaveGam saveGam;
	private static SteamBilling billing;
	private static UIWidget popup;
	private static UILabel popupText;

	static StoreTests() {
		add<EventSystem>("EventSystem");
		add<UICamera>("Camera");
		popup = add<UIWidget>("RestoringPopup");
		popupText = add<UILabel>("RestoringPopup/RestorePopup/RestoringTxt");
		saveGam = add<SaveGam>("BackgroundImg");
		saveGam.boardType = Board.MapType.MAP_000_USA;
		billing = add<SteamBilling>("Billing");
		typeof(SteamBilling).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(billing, null);
	}

	//a new T on the object at path
	private static T add<T>(string path) where T : Component, new() {
		return make(path).AddComponent<T>();
	}

	//the object at path, created with its parents when missing
	private static GameObject make(string path) {
		GameObject parent = null;
		foreach (string name in path.Split('/')) {
			Transform child = parent == null ? null : parent.transform.Find(name);
			GameObject go = parent == null ? GameObject.Find(name) : child == null ? null : child.gameObject;
			if (go == null) {
				go = new GameObject(name);
				if (parent != null) {
					go.transform.parent = parent.transform;
				}
			}
			parent = go;
		}
		return parent;
	}

	[Fact]
	public void unpaidGermanyAsksTheStoreAndStaysUnselected() {
		Assert.True(SoomlaStore.Initialized);
		Assert.Equal(0, StoreInventory.GetItemBalance(SteamAssets.MAP_GERMANY_BASIC));
		List<string> cancelled = new List<string>();
		StoreEvents.OnMarketPurchaseCancelled += item => cancelled.Add(item.ID + " " + popup.alpha + " " + popupText.text);

		saveGam.selectPlayerCanvas("MAP001EUROPE");
		Assert.Equal(new List<string> { "map_germany 0 Loading" }, cancelled);
		Assert.Equal(Board.MapType.MAP_000_USA, saveGam.boardType);
		Assert.True(GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled);

		popup.alpha = 0;
		billing.restoreTransactions();
		Assert.Equal("RestoringUnSuccessfulTxt", popupText.text);
		Assert.Equal(0, popup.alpha);
		Assert.Equal(0, StoreInventory.GetItemBalance(SteamAssets.MAP_GERMANY_BASIC));
	}

	[Fact]
	public void paidGermanyOpensThePlayerSetup() {
		saveGam.selectPlayer = new GameObject("SelectPlayer");
		saveGam.selectPlayer.SetActive(false);
		SaveGam.colors = new int[6];
		AddMapListItem.mapItems = new List<GameMaps> { new GameMaps("USA", "MAP000USA", 3, 4), new GameMaps("RUHR", "MAP001EUROPE", 3, 5) };
		UILabel mapName = add<UILabel>("MapNameTxt");
		add<UIButton>("Remove");
		add<UIGrid>("PlayerList");
		SelectPlayerListItems playerList = add<SelectPlayerListItems>("PlayerList");
		playerList.brownStar = new GameObject("Star");
		playerList.playerListitem = playerListItem();

		StoreInventory.GiveItem(SteamAssets.MAP_GERMANY_BASIC, 1);
		try {
			saveGam.selectPlayerCanvas("MAP001EUROPE");
		}
		finally {
			StoreInventory.GiveItem(SteamAssets.MAP_GERMANY_BASIC, -1);
		}
		Assert.Equal(Board.MapType.MAP_001_GERMANY, saveGam.boardType);
		Assert.True(saveGam.selectPlayer.activeInHierarchy);
		Assert.Equal("RUHR", mapName.text);
		Assert.Equal(3, saveGam.players.Count);

		ChoosePlayerType.playersTemp = new AI_Info[6];
		ChoosePlayerType toggle = GameObject.Find("PlayerListItem1/PlayerType/PlayerImg/PlayerToggle").GetComponent<ChoosePlayerType>();
		toggle.brownStar = playerList.brownStar;
		toggle.OnClick();
		Assert.Equal(AIPlayer.AIPlayerKind.Easy1, saveGam.players[0].type);
	}

	//the player setup's list item, as the scene's prefab holds it
	private static GameObject playerListItem() {
		GameObject item = make("PlayerListItemPrefab");
		string[] labels = { "PlayerName/PlayerNameTxt", "PlayerName/PlayerPlace" };
		string[] sprites = { "PlayerType/AiImg", "PlayerType/PlayerImg", "PlayerColor/BackGroundColorImg", "PlayerColor/BackGroundColorImg/PlayerColorImg" };
		foreach (string path in labels) {
			add<UILabel>("PlayerListItemPrefab/" + path);
		}
		foreach (string path in sprites) {
			add<UISprite>("PlayerListItemPrefab/" + path);
		}
		add<PlayerPawnClickedd>("PlayerListItemPrefab/PlayerColor");
		add<OnPlayerAISelect>("PlayerListItemPrefab/AIChar");
		add<BoxCollider>("PlayerListItemPrefab/AIChar");
		add<ChoosePlayerType>("PlayerListItemPrefab/PlayerType/PlayerImg/PlayerToggle");
		make("PlayerListItemPrefab/PlayerType/PlayerImg/EndPos");
		for (int i = 0; i < 3; i++) {
			add<UIGrid>("PlayerListItemPrefab/AIChar/StarLayout/StarGrid" + i);
		}
		return item;
	}
}
