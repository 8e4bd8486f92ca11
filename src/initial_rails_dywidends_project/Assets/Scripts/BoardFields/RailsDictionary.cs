/*
 * Holds thirteen rail tile kinds with a parallel array of counts, plus a 512-slot table that maps
 * a connection pattern to the indexes of tiles that fit it. The constructor must fill railTiles
 * before building the table, because the table is made from each tile's top and bottom side in
 * each of six rotations. getIndexAtRailTailArray turns a six-entry connection array into a key
 * with the same connectinsToNumber encoding and returns the list stored there.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RailsDictionary 
{

    private List<int>[] hashTable;

    public RailsDictionary()
    {
        initRailTiles();
        generateHashTable();
    }

    public RailTail[] railTiles { get; private set; }
    public int[] railTilesCounts { get; private set; }

    /// <summary>
    /// tu inicjalizujemy listę wszystkich RailTails
    /// </summary>
    private void initRailTiles()
    {
        // railTiles and railTilesCounts are parallel: the count at index i belongs to the tile at
        // index i, and returnHex raises that count by one.
        railTiles = new RailTail[13];
        railTilesCounts = new int[]{
        86, 
        10,
        8,
        4,
        4,
        4,
        4,
        4,
        4,
        2,
        2,
        2,
        2
        };
        railTiles[0] = new RailTail("21", "22");
        railTiles[1] = new RailTail("T21", "T22");
        railTiles[2] = new RailTail("23", "T23");
        railTiles[3] = new RailTail("T11", "-");
        railTiles[4] = new RailTail("42", "T41");
        railTiles[5] = new RailTail("T31", "T34");
        railTiles[6] = new RailTail("T42", "41");

        railTiles[7] = new RailTail("43", "T43");
        railTiles[8] = new RailTail("T32", "T33");

        railTiles[9] = new RailTail("44", "45");
        railTiles[10] = new RailTail("44", "47");
        railTiles[11] = new RailTail("47", "46");
        railTiles[12] = new RailTail("45", "46");

        for (int i = 0; i < 13; i++)
        {
            railTiles[i].index = i;
        }

    }

    /// <summary>
    /// tu budujemy dictioanary, każdy element (List of int) zawiera indeksy RailTiles, które da się przez niego przejechac
    /// </summary>
    private void generateHashTable()
    {
        // 512 slots cover every key connectinsToNumber can form when the value read at the last
        // connected side is 0 to 5, since 64 * (2 + 5) + 63 = 511.
        hashTable = new List<int>[512];

        for (int i = 0; i < railTiles.Length; i++)
        {
            //iteracja poprzez każdy element w railTiles oraz kolejne rotacje

            for (int j = 0; j < 6; j++)
            {
                // Both sides of the tile are registered under the key each rotation produces;
                // symmetric tiles yield the same key more than once, and addIndexToHashArray drops
                // those duplicates.
                addIndexToHashArray(connectinsToNumber(railTiles[i].rotateBy(RailTail.Side.top, j)), i);
                addIndexToHashArray(connectinsToNumber(railTiles[i].rotateBy(RailTail.Side.bottom, j)), i);
            }

        }

        // Key 65 is what connectinsToNumber returns for any pattern with no entry equal to 6 and a
        // connection count other than 2 or 4, so clearing it makes all such patterns match no
        // tile.
        hashTable[65] = null;

    }

    /// <summary>
    /// metoda ta sprawdza jakie isntnieja RailsTails dla zadanych połaczeń
    /// </summary>
    /// <param name="conections">tablica 6 elementowa z możliwymi połączeniami</param>
    /// <returns>lista z RailsTails pasujacych do zadanych połaczeń</returns>
    public List<int> getIndexAtRailTailArray(int[] conections)
    {
       

        int posAtHashArray = connectinsToNumber(conections);

        // A key of 512 or more is rejected with ApplicationException instead of indexing past the
        // table.
        if (posAtHashArray < hashTable.Length)
        {
          
            if(hashTable[posAtHashArray] == null)
            {
                return new List<int>();
            }

            // The list stored in the table is returned itself, not a copy, so a caller that
            // changes it also changes later lookups.
            return hashTable[posAtHashArray];
        }
        else
        {
            throw new System.ApplicationException("niedozwolony ruch: gracz wybral niedostepny actionKey");
            
        }
    }

    private void addIndexToHashArray(int posAtHashArray, int indexAtRailTailArray)
    {
        if (hashTable[posAtHashArray] == null)
        {
            hashTable[posAtHashArray] = new List<int>();
            hashTable[posAtHashArray].Add(indexAtRailTailArray);
        }
        else if (!hashTable[posAtHashArray].Contains(indexAtRailTailArray))
        {
            hashTable[posAtHashArray].Add(indexAtRailTailArray);
        }
    }

    /// <summary>
    /// Bit i is set when entry i is not -1, and any entry equal to 6 makes those bits alone the
    /// key. Otherwise 2 connections add 64, 4 connections add 64 * (2 + the value at the highest
    /// connected index), and any other count gives 65. Example: [1,0,-1,-1,-1,-1] sets bits 0 and 1
    /// for 3, then adds 64 for 67.
    /// </summary>
    private int connectinsToNumber(int[] conections)
    {
        
        bool allConnedted = false;

        int conectionsCount = 0;
        int first = 0;
        int returnNumber = 0;

        int mulyplayer = 1;

        for(int i = 0; i < 6; i++)
        {
            if (conections[i] != -1)
            {
                // Each later match overwrites this, so it ends as the highest index whose entry is
                // not -1.
                first = i;
                conectionsCount++;
                returnNumber += mulyplayer;
            }
            if (conections[i] == 6)
            {
                allConnedted = true;
            }

            mulyplayer *= 2;
        }




        if (!allConnedted)
        {
            //blok jest wybierany tylko gdzy all connectionsCount nie wystapilo
            if (conectionsCount == 2)
            {
                returnNumber += mulyplayer;
            }
            else if (conectionsCount == 4)
            {
                returnNumber += mulyplayer * (2 + conections[first]);
            }
            else
            {
                returnNumber = mulyplayer + 1;
            }
            
        }


        

        return returnNumber;
    }

    /// <summary>
    /// zwraca index dlitu w słowniku
    /// </summary>
    /// <param name="railTail">tor, którego sektory mają się połączyć</param>
    /// <returns>zwraca index słownika torów kolejowych</returns>
    public int indOfRailAtDictionary(RailTail railTail)
    {

        // Linear scan in which a later match overwrites an earlier one; when nothing matches, the
        // result stays 0, the same value returned for tile 0.
        int indOfRailAtDictionary = 0;
        for(int i = 0; i < railTiles.Length; i++)
        {
            if (railTiles[i].ind1.Equals(railTail.ind1) && railTiles[i].ind2 == railTail.ind2)
            {
                indOfRailAtDictionary = i;
            }
        }
        return indOfRailAtDictionary;
    }
    
    public void returnHex(int index)
    {
        //aktualizacja ilości w trakcie działania samej gry
        railTilesCounts[index]++;
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
