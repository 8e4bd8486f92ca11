/*
 * Describes one move of the build phase: the special action it carries and the ConnectionToBuild
 * holding its track pieces. For CityGrowth and Urbanization, the two-argument constructor also
 * copies the town and goods indexes out of the connection. For Urbanization it also turns the
 * connection's extraInfo_townToAdd into a CityColor.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildPhaseMove
{
    public enum SpecialAction
    {
        None,
        NoSpecialAction,
        CityGrowth,
        Urbanization,
    }

    public SpecialAction specialAction;

    public ConnectionToBuild connectionToBuild;

    /// <summary>
    /// Private, so every instance must pass through a constructor that sets specialAction and
    /// connectionToBuild.
    /// </summary>
    private BuildPhaseMove() //dafult construcotr not supported
    {
    }

	public BuildPhaseMove(SpecialAction specialAction)
	{
        this.specialAction = specialAction;
        // With no connection supplied, an empty ConnectionToBuild with null start and goal cities
        // is created, so connectionToBuild is not null after this constructor.
        connectionToBuild = new ConnectionToBuild(new List<RailToBuildInfo>(), null, null);
        connectionToBuild.buildPhaseMoveTracks = new List<RailToBuildInfo>();
	}

    public BuildPhaseMove(SpecialAction specialAction, ConnectionToBuild connectionToBuild)
    {
        this.specialAction = specialAction;
        this.connectionToBuild = connectionToBuild;

        if (specialAction == SpecialAction.CityGrowth || specialAction == SpecialAction.Urbanization)
        {
            specialAction_cityIndex = connectionToBuild.extraInfoTownId;
            specialAction_goodsIndex = connectionToBuild.extraInfoGoodsIndex;
        }
        if (specialAction == SpecialAction.Urbanization)
        {
            //extraInfo_townToAdd to mm. wartość typu int, którą należy rzutować do tworzonego city, jeżeli jest na niej miasto blankEmptyCity
            if (connectionToBuild.extraInfo_townToAdd != -1)
            {
                // The int is cast straight to the enum, so it must equal a CityColor underlying
                // value; -1 is mapped to None instead.
                specialAction_cityColor = (BoardFieldHex.CityColor)connectionToBuild.extraInfo_townToAdd;
            }
            else
            {
                specialAction_cityColor = BoardFieldHex.CityColor.None;
            }
        }
    }

    /// <summary>
    /// These three fields are set only for CityGrowth and Urbanization, and the colour only for
    /// Urbanization; otherwise they keep their default values.
    /// </summary>
    public int specialAction_cityIndex;
    public int specialAction_goodsIndex;
    public BoardFieldHex.CityColor specialAction_cityColor;

    void Start()
    {

    }

    void Update()
    {

    }

}
