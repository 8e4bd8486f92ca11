/*
 * Calls game screen scripts directly, with only the objects each one looks up by name. Those
 * objects are created through TestGame's make and add, and each test checks one handler's effect
 * on them and on static fields. The static tables a handler reads, such as VectorMap's mapped
 * arrays and FinishTurn's pawn placement, are sized to the board first. The non-public finishGame
 * is called by reflection with a game that has had a bankrupt player removed.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;
using Key = GameState.ActionKeyType;

//the game screen's handlers, with just the objects they look up
public class ScreenTests {
	[Fact]
	public void railReleasedOverNoObjectStays() {
		// Starts a fresh three-player game as the singleton; the returned game is not needed.
		humans(3);
		// With nothing hovered the released rail has no target. A Unity object tests false once
		// destroyed, so the rail must stay active and alive.
		UICamera.hoveredObject = null;
		RotateRails placed = new GameObject("PlacedRail").AddComponent<RotateRails>();
		placed.handled = true;
		placed.onPointerUp();
		Assert.True(placed.active);
		Assert.True(placed.gameObject);

		// Releasing over the "T11" drag handler must leave the static currentRail unchanged.
		ADrag.currentRail = "21-22";
		new GameObject("T11").AddComponent<ADrag>().pointerUp();
		Assert.Equal("21-22", ADrag.currentRail);
	}

	[Fact]
	public void pawnsDrawnAnewLeaveTheGrowthMarker() {
		GameState gs = toBuild(Key.Engineer, Key.Locomotive, Key.CityGrowth);
		// Queues hex (1,12) for redrawing, where the pawn and the marker are placed below.
		gs.hexesToUpdate.Add(gs.board.getBoardFieldHex(1, 12));
		VectorMap.mappedGoods = new GameObject[gs.board.sizeX, gs.board.sizeY];
		VectorMap.mappedTokens = new GameObject[gs.board.sizeX, gs.board.sizeY];
		FinishTurn.pawnPlacment = new List<PawnsState>[gs.board.sizeX, gs.board.sizeY];
		GameObject pawn = VectorMap.mappedGoods[1, 12] = new GameObject("pawn_player_1");
		GameObject marker = VectorMap.mappedTokens[1, 12] = new GameObject("CityGrowthMarker");

		FinishTurn.addPlayerPawnsToTrack();
		// Destroyed Unity objects test false: the player's pawn must go and the growth marker must
		// survive.
		Assert.False(pawn);
		Assert.True(marker);
	}

	//P3 goes bankrupt with 5 points, P2 stays in with -20
	[Fact]
	public void finalScoresShowABankruptPlayerAtHisPlace() {
		GameState gs = humans(3);
		// Only P2 has his income level lowered, yet the bankrupt P3 is expected between P1 and P2.
		gs.playersOrderInfo[0].victoryPoint = 10;
		gs.playersOrderInfo[1].incomeLevel = -10;
		gs.playersOrderInfo[2].victoryPoint = 5;
		gs.removeBankrupt(2);
		GamePlay screen = new GameObject("GameScreen").AddComponent<GamePlay>();
		screen.gameOver = add<UIWidget>("GameOver").gameObject;
		for (int i = 1; i <= 3; i++) {
			string player = "GameOver/Player" + i + "End/Player" + i;
			// Each Player{i}End gets the five labels and the pawn sprite under the names
			// finishGame looks up.
			add<UIWidget>("GameOver/Player" + i + "End");
			foreach (string label in new[] { "NameEnd", "PointsEnd", "ConnectionsEnd", "TotalCoinsEnd", "GranTotal" }) {
				add<UILabel>(player + label);
			}
			add<UISprite>(player + "PawnEnd");
		}

		// finishGame is non-public, so reflection calls it with the game as its only argument.
		typeof(GamePlay).GetMethod("finishGame", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, new object[] { gs });
		string[] names = new string[3];
		for (int i = 1; i <= 3; i++) {
			names[i - 1] = GameObject.Find("GameOver/Player" + i + "End/Player" + i + "NameEnd").GetComponent<UILabel>().text;
		}
		Assert.Equal(new[] { "P1", "P3", "P2" }, names);
	}

	//the second supply space holds 3 goods, the first 2
	[Fact]
	public void draggedGoodsShowTheirOwnSupplySpace() {
		GameState gs = toBuild(Key.CityGrowth, Key.Engineer, Key.Locomotive);
		// Removing one good makes the two spaces' counts differ, so what the clone shows reveals
		// which space was read.
		gs.board.goodsSupplySpaces[0].RemoveAt(0);
		for (int i = 0; i < 3; i++) {
			add<UISprite>("GoodsSlot01/Goods" + i);
			add<Image>("AddGoods/AddGoods" + i);
		}
		GoodsDragDetection drag = add<GoodsDragDetection>("GoodsSlot01");
		drag.addGoods = GameObject.Find("AddGoods");
		// The static goodsName names the dragged slot, whose Goods children were made above.
		GoodsDragDetection.goodsName = "GoodsSlot01";

		drag.pointerDrag();
		// GameObject.Find sees only active objects, so AddGoods2 must be active in the clone.
		Assert.NotNull(GameObject.Find("AddGoods(Clone)/AddGoods2"));
	}
}
