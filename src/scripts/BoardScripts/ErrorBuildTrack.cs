using UnityEngine;

public class ErrorBuildTrack {

    public bool isLegal;// can build track
    public ErrorBuildTrackType type; //what is the problem
    public string message;
    public string LongMessage;
    public Pair pair1; //Pair with ferst connection (if exists)
    public Pair pair2;  // pair with second connection
    public int redirectionValidity;
    public PlayerInfo.PlayerColor redirectionColor;
    public int bestRotation; //best rotation calculated for betId rail

    // constructor of false builenrtack track
    public ErrorBuildTrack(bool isLegal, ErrorBuildTrackType type, string message)
    {
        // pair1, pair2, redirection fields and bestRotation stay at their defaults (null or 0)
        // until set by the caller.
        this.isLegal = isLegal;
        this.type = type;
        this.message = message;
    }

    public static ErrorBuildTrack returnTrue()
    {
        // A legal result still carries type Else and an empty message, so legality must be read
        // from isLegal, not from type.
        return new ErrorBuildTrack(true, ErrorBuildTrackType.Else, string.Empty);
    }

 
    void Start()
    {

    }

 
    void Update()
    {

    }

    public enum ErrorBuildTrackType { // error with track
        TheSameTracks,
        MissingRail,
        IllegalNewRail,
        IllegalRedirect,
        LegalRedirect,
        VillageCityMismatch,
        IllegalCycle, //cycle of length 3, for example A-B, B-C, C-A, the ilegeal, C can add only rail from C-B
        NoMoney,
        NeedToContinueUnOwndRedirection,
        Tutorial,

        BuildCityProblem,
        AddGoodsProblem,

        Else
    }
}
