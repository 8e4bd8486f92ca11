using System;
using UnityEngine;

public class PlayerPawnClickedd : MonoBehaviour {

	/// <summary>
	/// Static and shared by all instances: a slot click sets it, and a later colour click reads it.
	/// </summary>
	public static int currentPos; // current player to select color
	static GameObject selectedPawn;

	public int pos {
		get;
		set;
	}

	void OnClick(){
		// A slot click opens the picker. Any other click is a colour choice.
		if (transform.name.Contains ("PlayerColor")) {
			currentPos = pos; // set player to change color

			if(GameObject.Find("BackgroundImg").GetComponent<SaveGam> ().choosePawn.activeInHierarchy)
				return;

			selectedPawn = transform.Find("BackGroundColorImg/PlayerColorImg").gameObject;
			GameObject.Find("BackgroundImg").GetComponent<SaveGam>().selectPawnCanvas();
		}
		else{
			// assign new selection of color
			int index = ChoosePawnColor.getSpriteIndex(gameObject.GetComponent<UISprite>().spriteName);
			// colors is indexed from 0 while sprite indices start at 1, so colour 1 uses slot 0. A
			// 1 marks the colour as taken.
			SaveGam.colors[index-1]= 1;
			GameObject.Find("BackgroundImg").GetComponent<SaveGam>().players[currentPos].playerColor = (PlayerInfo.PlayerColor)index;

			// in case it has a selected color, swaps. Used in case player had color selected and choose for other one
			index = ChoosePawnColor.getSpriteIndex(selectedPawn.GetComponent<UISprite>().spriteName);
			if(index != -1){
				SaveGam.colors[index-1]=0;
			}
			
			// sets player img color selected
			selectedPawn.GetComponent<UISprite>().spriteName = gameObject.GetComponent<UISprite>().spriteName;
			GameObject.Find("BackgroundImg").GetComponent<SaveGam>().selectedPawnCanvas();
		}
	}

	public void closeColor(){
		GameObject.Find("BackgroundImg").GetComponent<SaveGam>().selectedPawnCanvas();
	}
}
