/*
 * Builds and lays out the goods tokens on the board. setGoods walks the connection graph's
 * vertexes, instantiates one prefab per good through getSprite, groups the tokens per city into
 * the static goodsState list, then positions them all. initRightGoodsCanvas, called first, matches
 * the supply-slot objects under GoodsCanvas/Goods to the board's goodsSupplySpaces. Later,
 * addGoods appends a token to a city's list by index, and goodsPlacement repositions everything,
 * tweened when addedGood is true.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class InitGoods : MonoBehaviour {

	/// <summary>
	/// One entry per graph vertex, in vertex order; the entry is null for a city without goods.
	/// </summary>
	public static List<List<GoodsState>> goodsState;


	/// <summary>
	/// Staging list and id counter shared by successive storeGoods calls for the same city.
	/// </summary>
	private static List<GoodsState> tempGoods;
	private static int place;
	public static void setGoods () { 
		goodsState = new List<List<GoodsState>> ();
		tempGoods = new List<GoodsState>();
		GameState gs = GameStateSingleton.getInstance();

		initRightGoodsCanvas ();

		for (int k = 0, total = gs.board.connectionsGraph.vertexes.Length; k < total; k++) {
			BoardFieldHex city = gs.board.connectionsGraph.vertexes[k].hex;
			List<BoardFieldHex.CityColor> goods = city.goods;
			// At this point goodsState holds exactly k entries, one per earlier vertex, so reading
			// index k throws. The catch adds a null, keeping goodsState[k] aligned with vertex k.
			if (goods.Count == 0) {
				try {
					List<GoodsState> aux = goodsState[k];
				} catch (ArgumentOutOfRangeException) {
					goodsState.Add(null);
				}
			}
			for (int i = 0; i < goods.Count; i++) {
				// The last good passes max = true, which commits the staged list as this city's
				// entry.
				storeGoods (city.townID, goods[i], (goods.Count - 1) == i, city.indX, city.indY);
			}
		}
		goodsPlacement (false);
	}

	/// <summary>
	/// townId must be a valid goodsState index, or the indexer throws. The new token's id is the
	/// list's previous count.
	/// </summary>
	public static void addGoods (int townId, BoardFieldHex.CityColor color, int x, int y) {
		tempGoods = goodsState [townId];
		if (tempGoods == null) {
			tempGoods = new List<GoodsState>();
		}
		int id = tempGoods.Count;
		tempGoods.Add (new GoodsState(townId, getSprite(color), x, y, id));
		goodsState [townId] = tempGoods;
	}

	private static void initRightGoodsCanvas () {
		GameState gs = GameStateSingleton.getInstance();
		List<List<BoardFieldHex.CityColor>> goodsSupplySpaces = gs.board.goodsSupplySpaces;

		GameObject[] g = GameObject.FindGameObjectsWithTag ("Goods");
		// Only after a revert are the missing slot objects recreated, from the count of
		// "Goods"-tagged objects up to the number of supply spaces.
		if (FinishTurn.reverted) {
			for (int i = g.Length; i < goodsSupplySpaces.Count; ++i) {
				// Indices under ten are zero-padded, e.g. 5 gives "GoodsSlot05" and 11 gives
				// "GoodsSlot11".
				if (i < 10) {
					if (GameObject.Find ("GoodsSlot0" + i) == null) {
						GameObject go = NGUITools.AddChild (GameObject.Find ("GoodsCanvas/Goods"), Resources.Load<GameObject> ("GoodsPrefab/GoodsSlot"));
						go.name = ("GoodsSlot0" + i);
						// A slot with fewer than three goods loses its third sprite child, Goods2.
						if (goodsSupplySpaces [i].Count < 3) {
							Destroy (GameObject.Find ("GoodsSlot0" + i + "/Goods2"));
						}
					}
				} else {
					if (GameObject.Find ("GoodsSlot" + i) == null) {
						GameObject go = NGUITools.AddChild (GameObject.Find ("GoodsCanvas/Goods"), Resources.Load<GameObject> ("GoodsPrefab/GoodsSlot"));
						go.name = ("GoodsSlot" + i);
						if (goodsSupplySpaces [i].Count < 3) {
							Destroy (GameObject.Find ("GoodsSlot" + i + "/Goods2"));
						}
					}
				}
			}
			FinishTurn.reverted = false;
		}

		GameObject.Find ("GoodsCanvas/Goods").GetComponent<UIGrid> ().Reposition ();

		for (int i = 0; i < goodsSupplySpaces.Count; ++i) {
			for (int j = 0; j < goodsSupplySpaces [i].Count; ++j) {
				if (i < 10) {
					// Sprite names come from the color enum's integer value.
					GameObject.Find ("GoodsSlot0" + i + "/Goods" + j).GetComponent<UISprite> ().spriteName = ("ic_board_goods_" + (int)goodsSupplySpaces [i] [j]);
				} else {
					GameObject.Find ("GoodsSlot" + i + "/Goods" + j).GetComponent<UISprite> ().spriteName = ("ic_board_goods_" + (int)goodsSupplySpaces [i] [j]);
				}
			}
		}

		// Removes unused slots. With 10 supply spaces, GoodsSlot10, GoodsSlot11 and GoodsSlot12
		// are destroyed.
		if (goodsSupplySpaces.Count < 12) {
			for (int i = goodsSupplySpaces.Count; i <= 12; ++i) {
				if (i < 10) {
					Destroy(GameObject.Find ("GoodsSlot0" + i));
				} else {
					Destroy(GameObject.Find ("GoodsSlot" + i));
				}
			}
		}

	}

	public static void goodsPlacement (bool addedGood) {
		int i = 0;
		foreach (List<GoodsState> list in goodsState) {
			if (list != null) {
				goodsPositioning(i, list.Count, list, addedGood);
			}
			++i;
		}
	}

	/// <summary>
	/// Lays tokens in rows around the city's VectorMap point. Tokens 0 and 1 sit at y+1.4, x −0.62
	/// and 0.58. Tokens 2 to 4 sit at y+0, x −1.34, −0.14 and 1.06. Token 5 onward sits at y−1.4
	/// starting at x −0.62, with each step adding 1.2 to x.
	/// </summary>
	public static void goodsPositioning (int townID, int goodsCount, List<GoodsState> goods, bool addedGood) {
		Vector3 pos;
		float i = -0.62f, j = 1.4f;
		int k = 0;
		foreach (GoodsState g in goods) {
			if (k == 2) {
				j -= 1.4f;
				i = -1.34f;
			} else if (k == 5) {
				j -= 1.4f;
				i = -0.62f;
			}
			pos = new Vector3(VectorMap.points[g.getPosX(), g.getPosY(), 0]+i, VectorMap.points[g.getPosX(), g.getPosY(), 1]+j, 0f);
			if (addedGood) {
				TweenPosition.Begin(g.getSprite(), 0.3f, pos);
			} else {
				g.getSprite().transform.position = pos;
			}
			
			i+=1.2f;
			++k;
		}
	}

	/// <summary>
	/// Stages one token with the next place id; when max is set, it stores the city's list and
	/// restarts staging and ids.
	/// </summary>
	public static void storeGoods (int townId, BoardFieldHex.CityColor color, bool max, int x, int y) {
		tempGoods.Add(new GoodsState(townId, getSprite(color), x, y, place++));
		if (max) {
			goodsState.Add(tempGoods);
			tempGoods = new List<GoodsState>();
			place = 0;
		}
	}

	/// <summary>
	/// Only colorC0 to colorC4 produce a token, each placed at GoodsDragDetection.goodPlace; any
	/// other color yields null.
	/// </summary>
	private static GameObject getSprite (BoardFieldHex.CityColor color) {
		GameObject good = null;
		switch(color) {
		case BoardFieldHex.CityColor.colorC0:
			good = Instantiate(Resources.Load ("GoodsPrefab/RedGoodsCanvas")) as GameObject;
			good.transform.localPosition = GoodsDragDetection.goodPlace;
			break;
		case BoardFieldHex.CityColor.colorC1:
			good = Instantiate(Resources.Load ("GoodsPrefab/YellowGoodsCanvas")) as GameObject;
			good.transform.localPosition = GoodsDragDetection.goodPlace;
			break;
		case BoardFieldHex.CityColor.colorC2:
			good = Instantiate(Resources.Load ("GoodsPrefab/PurpleGoodsCanvas")) as GameObject;
			good.transform.localPosition = GoodsDragDetection.goodPlace;
			break;
		case BoardFieldHex.CityColor.colorC3:
			good = Instantiate(Resources.Load ("GoodsPrefab/BlueGoodsCanvas")) as GameObject;
			good.transform.localPosition = GoodsDragDetection.goodPlace;
			break;
		case BoardFieldHex.CityColor.colorC4:
			good = Instantiate(Resources.Load ("GoodsPrefab/GreyGoodsCanvas")) as GameObject;
			good.transform.localPosition = GoodsDragDetection.goodPlace;
			break;
		default:
			break;
		}
		if (good)
			return good;
		return null;
	}
}
