using UnityEngine;

public class GoodsController
{
	private static GameObject goodActive;
	private static bool newGood;
	private static Vector3 goodPosition;

	//Define to detect is the good is still activate or not	
	public static bool activateGood (GameObject good)
	{	
				if(goodActive == null)
				{
					goodActive = good;
					goodPosition = good.transform.position;
					newGood = true;
					return true;
				}else{
					if(goodActive != good)
					{
						GoodsSelected.deactivateGoods(goodActive.transform);
						goodActive = good;
						goodPosition = good.transform.position;
						newGood = true;
						return true;
					}
				}
		// Reached only when the same good is activated again, so it returns false and newGood is
		// cleared.
		newGood = false;
	return false;
	}

	//retrieve the current GoodActive
	public static GameObject currentGood()
	{
		return goodActive;
	}

	//retrieve if it is a newGood
	public static bool isNewGood()
	{
		return newGood;
	}

	//setter for the newGood. Usually used to reset all
	public static void setIsNewGood(bool isNew)
	{
		newGood = isNew;
	}

	//reset the goodActive and newGood
	public static void resetGood()
	{
		newGood = false;
		// goodPosition is left as is, so currentGoodPosition still gives the last activated good's
		// start position.
		goodActive = null;
	}

	//get the current position of good
	public static Vector3 currentGoodPosition()
	{
		return goodPosition;
	}
}
