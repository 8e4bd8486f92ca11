/*
 * Handles a click on one of seven action cards by turning the clicked object's name into a card
 * number and running an animation coroutine. The coroutine plays a sound, raises the clicked card
 * and its drag image above the others, grows them to 1.4 scale and shrinks the previous card back
 * to 1. The static currentAnimation flag lets only one animation run at a time.
 * Setloan.actionCardSelected is updated only after the animation ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectActionCard : MonoBehaviour {

	public GameObject confirmBtn;
	public static bool currentAnimation;
	
	public SelectActionCard(){}

	public void selectedActionCard(){
		// Stays 0 if the name matches none of the seven cards.
		int selected = 0;
		int temp = Setloan.actionCardSelected;
		switch (this.transform.name) {
			case "ActionCard1":
				selected = 1;
				break;
			case "ActionCard2":
				selected = 2;
				break;
			case "ActionCard3":
				selected = 3;
				break;
			case "ActionCard4":
				selected = 4;
				break;
			case "ActionCard5":
				selected = 5;
				break;
			case "ActionCard6":
				selected = 6;
				break;
			case "ActionCard7":
				selected = 7;
				break;
		}
		StartCoroutine(selectActionCardCoroutine(temp,selected));
	}

	IEnumerator selectActionCardCoroutine(int previousCard, int clickedCard)
	{
		// Duration grows with the saved slider value; 0.5 gives 0.13+0.09=0.22 seconds.
		float deltaTime = 0.13f+0.18f*PlayerPrefs.GetFloat("SliderValue");
		float elapsedTime = 0.0f;
		if(Camera.main.GetComponent<AudioPlaySource>().isEffects()){
			GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/card") as AudioClip;
			GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
		}
		if(currentAnimation) yield break;
		currentAnimation = true;		
		GameObject.Find("ActionCard"+clickedCard).GetComponent<UISprite>().depth = 25;
		GameObject.Find("ActionCardDragImg"+clickedCard).GetComponent<UISprite>().depth = 26;
		// Depths 23/24 put the old card back below the new card's 25/26.
		if(previousCard!=0 && previousCard!=clickedCard){
			GameObject.Find("ActionCard"+previousCard).GetComponent<UISprite>().depth = 23;
			GameObject.Find("ActionCardDragImg"+previousCard).GetComponent<UISprite>().depth = 24;
		}
		while (elapsedTime < deltaTime)
		{
			if(previousCard!=0 && previousCard!=clickedCard)
			{
				TweenScale.Begin(GameObject.Find("ActionCard"+previousCard),deltaTime,new Vector3(1,1,1));
				TweenScale.Begin(GameObject.Find("ActionCardDragImg"+previousCard),deltaTime,new Vector3(1,1,1));
			}
			TweenScale.Begin(GameObject.Find("ActionCard"+clickedCard),deltaTime,new Vector3(1.4f,1.4f,1));
			TweenScale.Begin(GameObject.Find("ActionCardDragImg"+clickedCard),deltaTime,new Vector3(1.4f,1.4f,1));
			elapsedTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		GameObject.Find("ActionCardCanvas/TakeBtn").GetComponent<UIButton>().isEnabled = true;
		currentAnimation = false;
		// Stored last, so the next click treats this card as the previous one.
		Setloan.actionCardSelected = clickedCard;
	}
}
