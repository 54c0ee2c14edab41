// Stand-in for the Grid Framework add-on's grid (only the members this game calls): a rectangular grid of
// spacing 1 whose origin is its transform's position; grid coordinates are world coordinates less the origin.
using UnityEngine;

public class GFGrid : MonoBehaviour {
	/// <summary>The grid reaches from -size to +size on each axis.</summary>
	public Vector3 size = Vector3.one;
	public Vector3 WorldToGrid(Vector3 world) { return world - transform.position; }
	public Vector3 GridToWorld(Vector3 grid) { return transform.position + grid; }
	/// <summary>x and z go to the centre of their cell; y is kept.</summary>
	public Vector3 AlignVector3(Vector3 world) {
		Vector3 g = WorldToGrid(world);
		Vector3 aligned = GridToWorld(new Vector3(Mathf.FloorToInt(g.x) + 0.5f, g.y, Mathf.FloorToInt(g.z) + 0.5f));
		aligned.y = world.y;
		return aligned;
	}
}
