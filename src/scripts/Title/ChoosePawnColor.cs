/*
 * Fills the pawn grid under SelectColorCanvas/Pawns with six pawns, giving each the sprite of the
 * next color whose SaveGam.colors slot is zero, and maps colors to sprite names and back.
 * setPawnOrder keeps its scan position in static fields and resets loopInt to zero at the end, so
 * the next call starts from the first slot. removePawnOrder destroys the pawns by name and expects
 * all six to exist.
 */
using UnityEngine;
using System.Collections.Generic;

		public class ChoosePawnColor : MonoBehaviour {
			/// <summary>
			/// Scan position in SaveGam.colors, carried across pawns so each one resumes after the
			/// last slot used.
			/// </summary>
			private static int loopInt = 0;
			private const int totalPawns = 6;
			/// <summary>
			/// Starts at six and drops by one for each nonzero slot skipped; pawns from this index
			/// up lose their sprite.
			/// </summary>
			private static int backInt;
			public GameObject pawnPrefab;
			private static Dictionary<string,int> ep;
			
			public void setPawnOrder(){
				backInt = totalPawns;
				for(int ii = 0; ii < totalPawns; ii++){
					GameObject newPawn = NGUITools.AddChild(GameObject.Find ("SelectColorCanvas/Pawns"),pawnPrefab);
					newPawn.name ="ColorPawn"+ii;
					// Example: colors {0,5,0,0,0,0}. Pawn 0 takes slot 0 as color 1. Pawn 1 skips
					// slot 1 (backInt 5) and takes slot 2 as color 3. Pawn 5 finds no slot left
					// and keeps the prefab sprite.
					for(int i = loopInt; i < totalPawns; i++){
						if(SaveGam.colors[i] == 0){
							loopInt = i+1;
							newPawn.transform.Find("PawnSprite").GetComponent<UISprite>().spriteName = getSpriteName((PlayerInfo.PlayerColor)loopInt);	
							newPawn.transform.Find("PawnSprite").GetComponent<UIButton>().normalSprite = getSpriteName((PlayerInfo.PlayerColor)loopInt);	
							break;
						}
						loopInt = i+1;
						backInt--;
					}
					
				}
				
				
				GameObject.Find("Pawns").GetComponent<UIGrid>().Reposition();
				// Removes only the sprite child of surplus pawns, so their grid cells stay in
				// place.
				for(int i = backInt; i < totalPawns; i++){
					Destroy(GameObject.Find("ColorPawn"+i+"/PawnSprite").gameObject);
				}
				loopInt = 0;
			}
			
			public void removePawnOrder(){
				for(int i = 0; i < totalPawns; i++){
					Destroy(GameObject.Find("ColorPawn"+i).gameObject);
				}
			}
			
			public static string getSpriteName(PlayerInfo.PlayerColor j){
				

				switch (j) {
				case PlayerInfo.PlayerColor.colorP1: return "pawn_player_1";
				case PlayerInfo.PlayerColor.colorP2: return "pawn_player_2";
				case PlayerInfo.PlayerColor.colorP3: return "pawn_player_3";
				case PlayerInfo.PlayerColor.colorP4: return "pawn_player_4";
				case PlayerInfo.PlayerColor.colorP5: return "pawn_player_5";
				case PlayerInfo.PlayerColor.colorP6: return "pawn_player_6";
				default: return "pawn_player_1";
				}
			}
			
			/// <summary>
			/// Inverse of getSpriteName for the six pawn sprites; any other string returns -1.
			/// </summary>
			public static int getSpriteIndex(string j){
				switch (j) {
				case "pawn_player_1": return 1;
				case "pawn_player_2": return 2;
				case "pawn_player_3": return 3;
				case "pawn_player_4": return 4;
				case "pawn_player_5": return 5;
				case "pawn_player_6": return 6;
				default: return -1;
				}
			}
			
			
			
			
			
		}
