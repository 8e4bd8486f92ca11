using UnityEngine;

//Unity's part of the start: the object carrying LogicManager, and its onStart button pressed
public static class Program {
	public static void Main() {
		GameObject logic = new GameObject("LogicManager");
		logic.AddComponent<LogicManager>().onStart();
	}
}
