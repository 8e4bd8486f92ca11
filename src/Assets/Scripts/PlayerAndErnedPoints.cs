/*
 * Serializable pair of a player number and a points value; makeMove builds one from a VPOrIncome
 * record's specialVal1 and val.
 */
using System;


[System.Serializable]
public class PlayerAndErnedPoints{
	
	public int playerNumber;
	public int ernedPoints;
	
	private PlayerAndErnedPoints(){}
	public PlayerAndErnedPoints(int playerNumber, int ernedPoints)
	{
		this.playerNumber = playerNumber;
		this.ernedPoints = ernedPoints;
	}
	
	void Start () {
		
	}
	
	void Update () {
		
	}
}
