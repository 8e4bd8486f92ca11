/*
 * Plain data holder for a map choice: a display name, an internal name and the allowed player
 * count range.
 */
using UnityEngine;

public class GameMaps  {

    public GameMaps()
    {

    }

	public GameMaps(string displayName, string name, int min, int max){
		displayMapName = displayName;
		mapName = name;
		minPlayers = min;
		maxPlayers = max;
	}

	public string displayMapName{
		get;
		set;
	}

	public string mapName{
		get;
		set;
	}
	public int minPlayers{
		get;
		set;
	}
	public int maxPlayers{
		get;
		set;
	}
}
