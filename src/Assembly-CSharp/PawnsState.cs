/*
 * Plain holder for a pawn's rotation, a GameObject and an integer X/Y position, read and written
 * through getter and setter methods.
 */
using UnityEngine;

public class PawnsState {
	
	private int rotation;
	private GameObject prefab;
	private int posX;
	private int posY;
	
	/// <summary>
	/// All four values are set through the same setters used later.
	/// </summary>
	public PawnsState(int rot, GameObject s, int x, int y){
		setRotation (rot);
		setSprite (s);
		setPosX (x);
		SetPosY (y);
	}
	
	public void setRotation(int pos){
		rotation = pos;
	}
	
	public void setSprite(GameObject img){
		prefab = img;
	}
	
	public int getRotation(){
		return rotation;
	}
	
	public GameObject getSprite(){
		return prefab;
	}
	
	public int getPosX(){
		return posX;
	}
	
	public void setPosX(int x){
		posX = x;
	}
	
	public int getPosY(){
		return posY;
	}
	
	public void SetPosY(int y){
		posY = y;
	}
}
