/*
 * Pairs a graph vertex with a direction index; only the constructor sets the direction, which
 * stays private.
 */
using System;


public class ConnectionsVertexWithDirection : System.Object
{
	public ConnectionsGraphVertex vertex;
	int direction;
	private ConnectionsVertexWithDirection()
	{
	}
	public ConnectionsVertexWithDirection(ConnectionsGraphVertex initVertex,int initDirection)
	{
		vertex = initVertex;
		direction = initDirection;
	}
	
	void Start () {
		
	}
	
	void Update () {
		
	}
}
