/*
 * Holds one good's data: its place number, its GameObject, its board coordinates, and a position
 * value. GoodsSelected reads that value through getPosition and passes it to setMovement as the
 * good's value.
 */
using UnityEngine;

public class GoodsState{
    private int place;
    private GameObject prefab;
    private int posX, posY;
    private int position;

    /// <summary>
    /// Stores all five values through the setters, with no checks.
    /// </summary>
    public GoodsState(int place, GameObject s, int x, int y, int pos){
        this.setPlace(place);
        this.setSprite(s);
        this.setPosX(x);
        this.SetPosY(y);
        this.setPosition(pos);
    }
    public void setPlace(int pos){
        this.place = pos;
    }
    public void setSprite(GameObject img){
        this.prefab = img;
    }
    public int getPlace(){
        return this.place;
    }
    public GameObject getSprite(){
        return this.prefab;
    }
    public int getPosX()
    {
        return this.posX;
    }
    public void setPosX(int x)
    {
        this.posX = x;
    }
    public int getPosY()
    {
        return this.posY;
    }
    public void SetPosY(int y)
    {
        this.posY = y;
    }
    public int getPosition()
    {
        return this.position;
    }
    public void setPosition(int pos)
    {
        this.position = pos;
    }
}
