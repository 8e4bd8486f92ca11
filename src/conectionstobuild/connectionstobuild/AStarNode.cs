/*
 * Holds one search node on a board hex: its g, h and f scores, the node and direction it was
 * reached from, and the rails and per-index counters gathered along the way. The lists are filled
 * by copying from a predecessor. A reused node needs refresh first, because copying appends rather
 * than replaces.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AStarNode : System.Object
{
	public BoardFieldHex hex;
	
	public int g_score;
	public int h_score;
	public int f_score;
	
	public AStarNode cameFromNode;
	public int cameFromDirection;
	
	public List<RailToBuildInfo> railInfoPath;//akumuluje
	public int[] usedTailArray;
	
	private AStarNode(){}
	public AStarNode(BoardFieldHex hex, int usedTailArraySize)
	{
		this.hex = hex;
		this.railInfoPath = new List<RailToBuildInfo>();
		this.usedTailArray = new int[usedTailArraySize];
	}
	/// <summary>
	/// Clears the node before reuse. railInfoPath gets a new list, so a list handed out earlier
	/// keeps its old contents, and every counter is set back to zero.
	/// </summary>
	public void refresh()
	{
		this.railInfoPath = new List<RailToBuildInfo>();
		for(int i=0;i<usedTailArray.Length;i++)
		{
			usedTailArray[i] = 0;
		}
	}
	/// <summary>
	/// Appends copies of from's rails after whatever this node already holds; null entries stay
	/// null. It then overwrites the counters element by element, so from.usedTailArray must be at
	/// least as long as this node's array.
	/// </summary>
	public void copyRailInfoFrom(AStarNode from)
	{
		for(int i=0;i<from.railInfoPath.Count;i++)
		{
			this.railInfoPath.Add(copyRailToBuildInfo(from.railInfoPath[i]));
		}
		for(int i=0;i<this.usedTailArray.Length;i++)
		{
			this.usedTailArray[i] = from.usedTailArray[i];
		}
		
	}
	
	RailToBuildInfo copyRailToBuildInfo(RailToBuildInfo that)
	{
		if(that == null)
			return null;
		
	    
	    
	    return new RailToBuildInfo(that);
	}
	
	void Start () {
		
	}
	
	void Update () {
		
	}
}
