/*
 * Unity component whose onStart handler logs a message and runs one AIPlayground play session.
 */
using UnityEngine;

public class LogicManager : MonoBehaviour {

	public void onStart()
	{
		Debug.Log ("START game");

		AIPlayground playground = new AIPlayground ();
		playground.play ();
	}

	void Update () {

	}
}
