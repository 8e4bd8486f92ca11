/*
 * Computes a static grid of board positions and converts world coordinates back to grid indices.
 * One of oddMaps, evenMaps or evenMapsB must run first. It reads the board size, sets startX,
 * startY and both offsets, and fills points. findX and findY reuse those statics and mapType to
 * invert the layout. Within a row, each column steps xOffset to the right and alternates yOffset
 * up for odd columns and down for even ones, producing a zigzag.
 */
using UnityEngine;

public class VectorMap {
	/// <summary>
	/// Allocated by the layout methods only while still null, so they keep the size of the first
	/// board that created them.
	/// </summary>
	public static GameObject[,] mappedRails;
	public static GameObject[,] mappedGoods;
	public static GameObject[,] mappedTokens;

	/// <summary>
	/// points[i, j, 0] holds the x and points[i, j, 1] holds the y of row i, column j.
	/// </summary>
	public static float[,,] points;
	private static float startX;
	private static float startY;

	private static float xOffset;
	private static float yOffset;

	private static int mapSizeX;
	private static int mapSizeY;

	/// <summary>
	/// Set to false by oddMaps and true by evenMaps and evenMapsB; findY chooses its formula from
	/// it.
	/// </summary>
	private static bool mapType;

	public static void setMapSize() {
		GameState gameState = GameStateSingleton.getInstance ();
		mapSizeX = gameState.board.sizeX;
		mapSizeY = gameState.board.sizeY;
	}

	void Start () {
		mappedRails = new GameObject[mapSizeX, mapSizeY];

		mappedGoods = new GameObject[mapSizeX, mapSizeY];

		mappedTokens = new GameObject[mapSizeX, mapSizeY];
	}

	public static void oddMaps() {
		GameState gameState = GameStateSingleton.getInstance ();
		setMapSize ();
		startX = (float)-27.3;
		startY = (float)22.86;
		xOffset = (float)3.63;
		yOffset = (float)2.08;

		points = new float[mapSizeX,mapSizeY,2];

		if (mappedRails == null) {
			mappedRails = new GameObject[mapSizeX, mapSizeY];
			mappedGoods = new GameObject[mapSizeX, mapSizeY];
			mappedTokens = new GameObject[mapSizeX, mapSizeY];
		}

		float xpos = startX;
		float ypos = startY;


		points [0, 0, 0] = startX;
		points [0, 0, 1] = startY;

		mapType = false;

		for (int i = 0; i < mapSizeX; ++i) {
			for (int j = 0; j < mapSizeY; ++j) {
				if (gameState.board.mapTypeID == Board.MapType.MAP_001_GERMANY) {
					// For the Germany map, each column gets its own step from changeXOffset. The
					// static xOffset is overwritten as the loop runs, so findX later uses the
					// value left by the last column.
					xOffset = changeXOffset(j, true);
				}

				if (j == 0) {
					points[i,j,0] = xpos;
					points[i,j,1] = ypos;
				}
				else if (j % 2 == 0) {
					xpos = xpos + xOffset;
					ypos = ypos - yOffset;
					points[i,j,0] = xpos; 
					points[i,j,1] = ypos; 
				} else if (j % 2 == 1) {
					// For example, in evenMapsB, j = 0 sits at (-28.6, 21.68), j = 1 at (-24.986,
					// 23.75) and j = 2 at (-21.372, 21.68).
					xpos = xpos + xOffset;
					ypos = ypos + yOffset;
					points[i,j,0] = xpos; 
					points[i,j,1] = ypos; 
				}
			}
			// Only x returns to startX. ypos carries over from the row's last column, so where the
			// next row starts depends on whether mapSizeY is even or odd.
			xpos = startX;

			if (gameState.board.mapTypeID == Board.MapType.MAP_001_GERMANY) {
				// Drops the row by 3 × 2.08 − 0.01 = 6.23; the USA branch in evenMaps also gives 3
				// × 2.07 + 0.02 = 6.23.
				ypos = ypos - (yOffset - (float)0.01 + yOffset * 2);
			} else {
				ypos = ypos - (yOffset + yOffset * 2);
			}
		}
	}

	public static void evenMaps() {
		GameState gameState = GameStateSingleton.getInstance ();
		setMapSize ();
		points = new float[mapSizeX,mapSizeY,2];
		startX = (float)-27.3;
		startY = (float)24.9;
		xOffset = (float)3.63;
		yOffset = (float)2.07;

		if (mappedRails == null) {
			mappedRails = new GameObject[mapSizeX, mapSizeY];
			mappedGoods = new GameObject[mapSizeX, mapSizeY];
			mappedTokens = new GameObject[mapSizeX, mapSizeY];
		}

		float xpos = startX;
		float ypos = startY;

		points [0, 0, 0] = startX;
		points [0, 0, 1] = startY;

		mapType = true;

		for (int i = 0; i < mapSizeX; ++i) {
			for (int j = 0; j < mapSizeY; ++j) {
				if (gameState.board.mapTypeID == Board.MapType.MAP_000_USA) {
					xOffset = changeXOffset(j, false);
				}

				if (j == 0) {
					points[i,j,0] = xpos;
					points[i,j,1] = ypos;
				}
				else if (j % 2 == 1) {
					xpos = xpos + xOffset;
					ypos = ypos + yOffset;
					points[i,j,0] = xpos; 
					points[i,j,1] = ypos; 
				} else if (j % 2 == 0) {
					xpos = xpos + xOffset;
					ypos = ypos - yOffset;
					
					points[i,j,0] = xpos; 
					points[i,j,1] = ypos; 
				}
			}
			xpos = startX;

			if (gameState.board.mapTypeID == Board.MapType.MAP_000_USA) {
				ypos = ypos - (yOffset + (float)0.02 + yOffset * 2);
			} else {
				ypos = ypos - (yOffset + yOffset * 2);
			}
		}
	}

	public static void evenMapsB() {
		setMapSize ();
		points = new float[mapSizeX,mapSizeY,2];
		startX = (float)-28.6;
		startY = (float)21.68;
		xOffset = (float)3.614;
		yOffset = (float)2.07;
		
		if (mappedRails == null) {
			mappedRails = new GameObject[mapSizeX, mapSizeY];
			mappedGoods = new GameObject[mapSizeX, mapSizeY];
			mappedTokens = new GameObject[mapSizeX, mapSizeY];
		}
		
		float xpos = startX;
		float ypos = startY;
		
		points [0, 0, 0] = startX;
		points [0, 0, 1] = startY;
		
		mapType = true;

		for (int i = 0; i < mapSizeX; ++i) {
			for (int j = 0; j < mapSizeY; ++j) {
				if (j == 0) {
					points[i,j,0] = xpos;
					points[i,j,1] = ypos;
				}
				else if (j % 2 == 1) {
					xpos = xpos + xOffset;
					ypos = ypos + yOffset;
					points[i,j,0] = xpos; 
					points[i,j,1] = ypos; 
				} else if (j % 2 == 0) {
					xpos = xpos + xOffset;
					ypos = ypos - yOffset;
					
					points[i,j,0] = xpos; 
					points[i,j,1] = ypos; 
				}
			}
			xpos = startX;
			ypos = ypos - (yOffset + yOffset * 2);
		}
	}

	/// <summary>
	/// Rounds to the nearest column, with halves going down. For example, x = startX + 2 × xOffset
	/// gives CeilToInt(1.5) = 2, while startX + 1.4 × xOffset gives CeilToInt(0.9) = 1; results
	/// below 0 are clamped to 0.
	/// </summary>
	public static int findX(float x) {
		int detX = Mathf.CeilToInt((x - startX) / xOffset - (float)0.5);

		if (detX < 0) {
			return 0;
		} else {
			return detX;
		}
	}

	/// <summary>
	/// t is the column index, and its parity selects the formula because columns alternate up and
	/// down. In the first branch CeilToInt(...) / 2 is integer division, which truncates toward
	/// zero. For example, when mapType is true and t = 1, y = startY + yOffset gives
	/// −CeilToInt(0.5) + 1 = 0, which is row 0.
	/// </summary>
	public static int findY(float y, int t) {
		int detY;
		
		if (!mapType) {
			if (t%2 == 0) {
				detY = -(Mathf.CeilToInt((y - startY) / yOffset + yOffset/mapSizeX - 1.5f)/2);
			} else {
				detY = -(Mathf.CeilToInt((y - startY) / yOffset - (float)1.5)/2);
			}
		} else {
			if ( t%2 == 1) {
				detY = -Mathf.CeilToInt((y - startY) / yOffset/2)+1;
			} else {
				detY = -Mathf.CeilToInt(((y - startY) / yOffset - 1)/2);
			}
		}

		if (detY < 0) {
			return 0;
		} else {
			return detY;
		}
	}

	/// <summary>
	/// Returns the x step for column x; odd selects the table used by oddMaps for Germany, and the
	/// other table is used by evenMaps for the USA. Columns not listed get 3.63.
	/// </summary>
	public static float changeXOffset(int x, bool odd) {
		float ret = (float)0.0;

		if(odd) {
			switch(x) {
				case 2:
				case 3:
				case 5:
				case 6:
				case 9:
				case 14:
					ret = (float)3.65;
					break;
				case 8:
				case 12:
					ret = (float)3.67;
					break;
				case 10:
					ret = (float)3.66;
					break;
			default:
				ret = (float)3.63;
					break;
			}
		} else {
			switch(x) {
				case 3:
				case 4:
				case 6:
				case 7:
				case 9:
				case 11:
				case 14:
					ret = (float)3.65;
					break;
				case 10:
					ret = (float)3.67;
					break;
				case 13:
					ret = (float)3.66;
					break;
				case 15:
					ret = (float)3.61;
					break;
			default:
				ret = (float)3.63;
					break;
			}
		}

		return ret;
	}

	public static float changeYOffset(int y, bool odd) {
		float ret = (float)0.0;
		
		if(odd) {

		} else {
			switch(y) {
				case 3:
				case 4:
				case 6:
				case 7:
				case 9:
				case 11:
				case 14:
					ret = (float)3.65;
					break;
				case 10:
					ret = (float)3.67;
					break;
				case 13:
					ret = (float)3.66;
					break;
				case 15:
					ret = (float)3.61;
					break;
				default:
					ret = (float)3.63;
					break;
			}
		}
		return ret;
	}
}
