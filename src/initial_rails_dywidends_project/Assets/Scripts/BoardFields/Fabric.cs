/*
 * Static helpers that pass their arguments unchanged to the two ConnectionToBuild constructors and
 * hand out small int lists with room for six entries, a fresh list on each call.
 */
using System.Collections.Generic;
using UnityEngine;

public class Factory
{
    public Factory()
    {
    }

    private static List<int[]> whereCanGoSet = null;

    public static ConnectionToBuild newConnectionToBuild(List<RailToBuildInfo> railsToBuild, BoardFieldHex startCity, BoardFieldHex goalCity)
    {
        return new ConnectionToBuild(railsToBuild, startCity, goalCity);
    }

    public static ConnectionToBuild newConnectionToBuild(List<RailToBuildInfo> railsToBuild, List<RailToBuildInfo> railsToBuild2, RailToBuildInfo railsToBuildOnStart, BoardFieldHex startCity, BoardFieldHex goalCity, BoardFieldHex goalCity2)
    {
        return new ConnectionToBuild(railsToBuild, railsToBuild2, railsToBuildOnStart, startCity, goalCity, goalCity2);
    }
    public static List<int> whereCanGo()
	{		
		if(whereCanGoSet == null){
		
		}
		return new List<int>(6);
	}
	
	/// <summary>
	/// Copies source element by element into a new list, so later changes to either list leave the
	/// other alone; capacity starts at 6 and grows if source is longer.
	/// </summary>
	public static List<int> whereCanGo(List<int> source)
	{
		List<int> returnValue = new List<int>(6);
		for(int i = 0 ; i < source.Count ; i ++ )
		{
			returnValue.Add(source[i]);
		}		
		return returnValue;
	}
	
	public static void whereCanGo_release(List<int> source)
	{
	}

    private void Start()
    {
    }

    private void Update()
    {
    }

}
