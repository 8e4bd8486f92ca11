/*
 * Forwards button clicks to the PlayBtnAudio on BackgroundImg; onclickBtn plays the second sound
 * and onclickBtn2 the first.
 */
using UnityEngine;
	
	public class PlayListSoundsBtn : MonoBehaviour {
	
		public void onclickBtn(){
			GameObject.Find ("BackgroundImg").GetComponent<PlayBtnAudio>().playBtn2 ();
		}
		
		public void onclickBtn2(){
			GameObject.Find ("BackgroundImg").GetComponent<PlayBtnAudio>().playBtn1 ();
		}
		
	}
