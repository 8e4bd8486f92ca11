/*
 * Tests the title screen's gate on the Germany map and the setup screens after it, against a store
 * that SteamBilling's private Start sets up. The static constructor builds the shared scene once:
 * event system, camera, restoring popup with its label, the SaveGam on BackgroundImg set to the
 * USA map, and the billing object. selectPlayerCanvas gets the Europe map name. Without the item
 * it cancels a purchase and keeps the USA board; with one item given it opens the player setup,
 * whose list item playerListItem builds. The other tests fill the AI list and place the language
 * buttons.
 */
using System.Collections.Generic;
using System.Reflection;
using Soomla.Store;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static TestGame;

//the title screen: the Germany add-on behind the store, the player setup and the language choice, with just the objects these scripts look up
public class StoreTests {
	/// <summary>
	/// Static and set once, so changes one test makes, such as to boardType or popup.alpha, stay
	/// visible to the tests that run after it.
	/// </summary>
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
		// Start is non-public, so reflection runs it once. The first test expects SoomlaStore to
		// be initialized afterwards.
		typeof(SteamBilling).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(billing, null);
	}

	[Fact]
	public void unpaidGermanyAsksTheStoreAndStaysUnselected() {
		Assert.True(SoomlaStore.Initialized);
		Assert.Equal(0, StoreInventory.GetItemBalance(SteamAssets.MAP_GERMANY_BASIC));
		List<string> cancelled = new List<string>();
		// Records the item ID with the popup's alpha and text at the moment of the cancel, so the
		// assert checks the popup during it.
		StoreEvents.OnMarketPurchaseCancelled += item => cancelled.Add(item.ID + " " + popup.alpha + " " + popupText.text);

		// With a balance of 0, choosing the Europe map is expected to end in exactly one cancelled
		// purchase and leave the board type as it was.
		saveGam.selectPlayerCanvas("MAP001EUROPE");
		Assert.Equal(new List<string> { "map_germany 0 Loading" }, cancelled);
		Assert.Equal(Board.MapType.MAP_000_USA, saveGam.boardType);
		// The event system must be enabled again after the cancel, so input is not left blocked.
		Assert.True(GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled);

		// alpha is cleared first, so the check afterwards shows that a failed restore leaves the
		// popup hidden.
		popup.alpha = 0;
		billing.restoreTransactions();
		Assert.Equal("RestoringUnSuccessfulTxt", popupText.text);
		Assert.Equal(0, popup.alpha);
		Assert.Equal(0, StoreInventory.GetItemBalance(SteamAssets.MAP_GERMANY_BASIC));
	}

	[Fact]
	public void paidGermanyOpensThePlayerSetup() {
		// selectPlayer starts inactive, so being active afterwards shows that selectPlayerCanvas
		// opened it.
		saveGam.selectPlayer = new GameObject("SelectPlayer");
		saveGam.selectPlayer.SetActive(false);
		SaveGam.colors = new int[6];
		// The Europe map's entry carries the display name RUHR, which the map label must show.
		AddMapListItem.mapItems = new List<GameMaps> { new GameMaps("USA", "MAP000USA", 3, 4), new GameMaps("RUHR", "MAP001EUROPE", 3, 5) };
		UILabel mapName = add<UILabel>("MapNameTxt");
		add<UIButton>("Remove");
		add<UIGrid>("PlayerList");
		SelectPlayerListItems playerList = add<SelectPlayerListItems>("PlayerList");
		playerList.brownStar = new GameObject("Star");
		playerList.playerListitem = playerListItem();

		// The item is given only around the call and taken back in finally, even if the call
		// throws. This restores the zero balance the other test expects.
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

		// Six empty slots for the toggle. Clicking the first item's toggle is expected to turn
		// player 1 into the Easy1 AI kind.
		ChoosePlayerType.playersTemp = new AI_Info[6];
		ChoosePlayerType toggle = GameObject.Find("PlayerListItem1/PlayerType/PlayerImg/PlayerToggle").GetComponent<ChoosePlayerType>();
		toggle.brownStar = playerList.brownStar;
		toggle.OnClick();
		Assert.Equal(AIPlayer.AIPlayerKind.Easy1, saveGam.players[0].type);
	}

	[Fact]
	public void aiListShowsEachPlayersStars() {
		AiPlayerList list = add<AiPlayerList>("SelectAIPlayerCanvas");
		add<UIGrid>("SelectAIPlayerCanvas/PlayerSelectionScrollView/PlayerList");
		// The prefab gets an AiSelected, a name label and three empty star grids under the names
		// the list looks up.
		list.playerListitem = make("AiListItemPrefab");
		add<AiSelected>("AiListItemPrefab");
		add<UILabel>("AiListItemPrefab/PlayerNameTxt");
		for (int i = 0; i < 3; i++) {
			make("AiListItemPrefab/StarGrid" + i);
		}
		list.bigStar = new GameObject("BigStar");
		list.smallStar = new GameObject("SmallStar");

		list.populatePlayerList();
		// Expected values come from saveGam's current board type, whichever map an earlier test
		// left there.
		List<AI_Info> kinds = GameStateSingleton.getAIPlayersList(saveGam.boardType);
		for (int i = 0; i < kinds.Count; i++) {
			Transform item = GameObject.Find("aiplayerList" + i).transform;
			Assert.Equal(kinds[i].name, item.Find("PlayerNameTxt").GetComponent<UILabel>().text);
			for (int grid = 0; grid < 3; grid++) {
				// One star object per feature point, e.g. a feature value of 2 must give that grid
				// two children.
				Assert.Equal(kinds[i].aifeatures[grid].val, item.Find("StarGrid" + grid).childCount);
			}
		}
	}

	[Fact]
	public void languageChoiceOpensBeforeAnyLanguageIsSaved() {
		// RadioImage's position is the marker: with no language saved, positionLanguageBtn must
		// leave it where it was.
		Transform radio = make("RadioImage").transform;
		radio.localPosition = new Vector3(1, 2, 0);
		add<LanuageRadioBtns>("LanguageBackground/FinishTurn2").positionLanguageBtn();
		Assert.Equal(new Vector3(1, 2, 0), radio.localPosition);
	}

	//the player setup's list item, as the scene's prefab holds it
	private static GameObject playerListItem() {
		// Rebuilds the item's hierarchy: two labels, four sprites, the colour handler, the AI
		// selector with a collider, the type toggle with EndPos, and three star grids.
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
