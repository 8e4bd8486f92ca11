/*
 * Serializable record of a rail piece at hex posX, posY linking a start direction to an end
 * direction, with all four values as settable properties.
 */
using System;
using System.Xml.Serialization;

[System.Serializable]
public class RailDirectionController{

	public RailDirectionController()
	{
	}

	public RailDirectionController(int start, int end,int posX,int posY)
	{
		this.startPostion = start;
		this.endPostion = end;
		this.posX = posX;
		this.posY = posY;
	}

	public int startPostion {get; set;}
	public int endPostion {get; set;}

	public int posX {get; set;}
	public int posY {get; set;}
}
