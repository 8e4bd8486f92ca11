/*
 * Returns the text Localization.Get gives for a key, or the key itself when that lookup yields
 * null.
 */
using UnityEngine;

public class SteamLocalizationManager {
    public SteamLocalizationManager()
    {
    }
    
    public static string get(string txt)
    {
        string result = Localization.Get(txt);
        if (result == null)
        {
            return txt;
        }
        return result;

    }

    void Start()
    {

    }

    void Update()
    {

    }
}
