/*
 * Holds one static Vector3, scrollCanvasPos, shared across the whole program.
 */
using UnityEngine;

public class FilterTracks {
	public static Vector3 scrollCanvasPos;
}
