// Stand-in for the grid pathfinding add-on's base class (only the members this game calls): a bounded
// breadth-first search over unit cells (centres at .5 in x and z, at the start's height).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Pathfinding : MonoBehaviour {
	/// <summary>The centres of the cells after the start up to the end; empty when there is no way.</summary>
	public List<Vector3> Path = new List<Vector3>();
	const int MaxCells = 4000;

	/// <summary>A cell holding a collider tagged FixeElemente or DynamischeElemente is blocked.</summary>
	public void FindPath(Vector3 start, Vector3 end) {
		Path = new List<Vector3>();
		var from = (Mathf.FloorToInt(start.x), Mathf.FloorToInt(start.z));
		var goal = (Mathf.FloorToInt(end.x), Mathf.FloorToInt(end.z));
		var previous = new Dictionary<(int, int), (int, int)> { [from] = from };
		var queue = new Queue<(int, int)>();
		queue.Enqueue(from);
		while (queue.Count > 0 && previous.Count < MaxCells) {
			var c = queue.Dequeue();
			if (c == goal) {
				for (; c != from; c = previous[c]) Path.Insert(0, new Vector3(c.Item1 + 0.5f, start.y, c.Item2 + 0.5f));
				return;
			}
			foreach (var n in new[] { (c.Item1 + 1, c.Item2), (c.Item1 - 1, c.Item2), (c.Item1, c.Item2 + 1), (c.Item1, c.Item2 - 1) }) {
				if (previous.ContainsKey(n)) continue;
				var centre = new Vector3(n.Item1 + 0.5f, start.y, n.Item2 + 0.5f);
				if (n != goal && Physics.OverlapSphere(centre, 0.3f).Any(x => x.tag == "FixeElemente" || x.tag == "DynamischeElemente")) continue;
				previous[n] = c;
				queue.Enqueue(n);
			}
		}
	}
}
