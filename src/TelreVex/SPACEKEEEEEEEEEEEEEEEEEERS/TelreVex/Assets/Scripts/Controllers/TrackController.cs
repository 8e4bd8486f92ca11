/*
 * Holds one static track GameObject shared through a getter and a setter; it stays null until
 * setCurrentTrack is called.
 */
using UnityEngine;

public class TrackController
{

    static private GameObject trackActive;

    public static GameObject getCurrentTrack()
    {
        return trackActive;
    }

    public static void setCurrentTrack(GameObject track)
    {
        trackActive = track;
    }

}
