/*
 * Describes a two-sided rail tile. Each side, top and bottom, has an id string and a six-entry
 * connection array built from that id, using the direction layout in the comment below. rotateBy
 * and rotateConnections turn a side's connections by sixth-turns, compareConnections tests two
 * arrays entry by entry, and buildCost counts the directions a side uses.
 */
using System;
using System.Xml.Serialization;

[System.Serializable]
public class RailTail{

	public int index;
	
	
	public bool isVillage1;
	public int[] conections1;
	public string ind1;
	
	public bool isVillage2;
	public int[] conections2;
	public string ind2;

	public enum Side
	{
		top, bottom
	}
	
	public RailTail()
	{

	}
	
	/// <summary>
	/// An id starting with 'T' marks that side as a village. The first character is read directly,
	/// so an empty id throws.
	/// </summary>
	public RailTail(string id1,string id2)
	{
		isVillage1 = id1[0] == 'T';
		isVillage2 = id2[0] == 'T';

		ind1 = id1;
		ind2 = id2;

		conections1 = intID2conections(id1);
		conections2 = intID2conections(id2);
	}
	
	//CONNECTION TYPES IDs (for connections, where -1 means there are no connections from this direction and 6 means terminus e.g. city or village)
	//             0
	//     5               1
	//
	//     4               2
	//             3
	
	int[] intID2conections(string id)
	{
		//T11
		if (id.Equals("T11")) {
			return new int[]{-1, -1, -1, 6, -1, -1};
		}
		//T21
		if (id.Equals("T21")) {
			return new int[]{6, -1, -1, 6, -1, -1};
		}
		//T22
		if (id.Equals("T22")) {
			return new int[]{6, -1, 6, -1, -1, -1};
		}
		//T23
		if (id.Equals("T23")) {
			return new int[]{6, 6, -1, -1, -1, -1};
		}
		//T31
		if (id.Equals("T31")) {
			return new int[]{6, -1, 6, -1, 6, -1};
		}

		//T32
		if (id.Equals("T32")) {
			return new int[]{6, -1, -1, 6, -1, 6};
		}


		//T33
		if (id.Equals("T33")) {



			return new int[]{6, 6, -1, 6, -1, -1};
		}


		//T34
		if (id.Equals("T34")) {

			return new int[]{6, 6, 6, -1, -1, -1};
		}

		//T41
		if (id.Equals("T41")) {
			return new int[]{6, 6, 6, -1, 6, -1};
		}


		//T42
		if (id.Equals("T42")) {
			return new int[]{6, 6, -1, 6, 6, -1};
		}


		//T43
		if (id.Equals("T43")) {
			return new int[]{6, -1, -1, 6, 6, 6};
		}

		//21
		if (id.Equals("21")) {
			return new int[]{3, -1, -1, 0, -1, -1};
		}


		//22
		if (id.Equals("22")) {
			return new int[]{2, -1, 0, -1, -1, -1};
		}


		//23
		if (id.Equals("23")) {
			return new int[]{1, 0, -1, -1, -1, -1};
		}

		//41
		if (id.Equals("41")) {
			return new int[]{-1, 4, 5, -1, 1, 2};
		}

		//42
		if (id.Equals("42")) {
			return new int[]{3, -1, 4, 0, 2, -1};
		}

		//43
		if (id.Equals("43")) {
			return new int[]{4, -1, -1, 5, 0, 3};
		}

		//44
		if (id.Equals("44")) {
			return new int[]{3, -1, -1, 0, 5, 4};
		}

		//45
		if (id.Equals("45")) {
			return new int[]{4, 3, -1, 1, 0, -1};
		}

		//46
		if (id.Equals("46")) {
			return new int[]{4, 2, 1, -1, 0, -1};
		}

		//47
		if (id.Equals("47")) {
			return new int[]{-1, 2, 1, 5, -1, 3};
		}

		// Unrecognised ids fall through to a tile with no connections, which buildCost prices at
		// 0.
		return new int[]{-1, -1, -1, -1, -1, -1};
	}
		
		/// <summary>
		/// Returns a rotated copy of the chosen side; the tile's own arrays are not changed.
		/// </summary>
		public int[] rotateBy(Side side,int rotation)
		{
			int[] orginal;

			if(side == RailTail.Side.top)
			{
				orginal = conections1;
			}
			else
			{
				orginal = conections2;
			}

			return rotateConnections(orginal,rotation);
		}

		/// <summary>
		/// Both arrays need at least six entries; only the first six are compared.
		/// </summary>
		public static bool compareConnections(int[] con1, int[] con2)
		{
			for (int i=0; i<6; i++) {
				if(con1[i]!=con2[i])
					return false;
			}

			return true;
		}

		/// <summary>
		/// Each entry moves from index i to (i + rotation) % 6. A direction value shifts by the
		/// same amount, while -1 and 6 keep their value. Example: "21" {3,-1,-1,0,-1,-1} rotated by
		/// 1 becomes {-1,4,-1,-1,1,-1}.
		/// </summary>
		public static int[] rotateConnections(int[] conections, int rotation)
		{
			int[] newConections = new int[6];

			for(int i=0;i<6;i++)
			{
				int indexOfNewConnections = (i+rotation)%6;

				if(conections[i]==-1 || conections[i] ==6)
				{
					newConections[indexOfNewConnections] = conections[i];
				
				}
				else
				{
					newConections[indexOfNewConnections] = (conections[i]+rotation)%6;
				}


			}

			return newConections;
		}

		/// <summary>
		/// Cost is the number of used directions: "21" costs 2, "41" costs 4 and village "T31"
		/// costs 3.
		/// </summary>
		public int buildCost(Side side)
		{
			int cost = 0;
			
			int[] conections;
			
			if(side == Side.top)
			{
				conections = this.conections1;
			}
			else
			{
				conections = this.conections2;
			}
			
			for(int i=0;i<6;i++)
			{
				if(conections[i]!=-1)
				{
					cost ++;
				}
			}
			
			return cost;
		}

		
		void Start () {
		
		}
		
		void Update () {
		
		}
	}
