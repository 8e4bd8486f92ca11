/// <summary>
/// Plain mutable holder for two integer values, x and y.
/// </summary>
public class Pair{

	public int x;
	public int y;

	public Pair(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
}
