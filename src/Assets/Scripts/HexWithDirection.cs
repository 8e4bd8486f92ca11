/// <summary>
/// Serializable pairing of a board hex with a direction number, set together through the public
/// constructor.
/// </summary>
[System.Serializable]
public class HexWithDirection{
	
	public BoardFieldHex hex;
	public int direction;
	
	private HexWithDirection(){}
	
	public HexWithDirection (BoardFieldHex initHex,int initDirection)
	{
		hex = initHex;
		direction = initDirection;
	}

	void Start () {
		
	}
	
	void Update () {
		
	}
}
