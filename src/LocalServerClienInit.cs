/*
 * Picks, for each object action, Unity's networked call when this instance is a server or client
 * and the plain local call otherwise, so one code path serves both kinds of game.
 */
using UnityEngine;

/// <summary>
/// Acts over the network when one is up (server or client), else locally.
/// </summary>
public class LocalServerClienInit {

	static bool netzwerk() {
		return Network.isServer || Network.isClient;
	}

	public static bool isNetworkviewMine(GameObject obj) {
		// Without a network every object counts as this instance's own.
		return !netzwerk() || obj.networkView.isMine;
	}

	public static void callFunction(GameObject obj, string name, RPCMode mode, object value) {
		if (netzwerk()) {
			obj.networkView.RPC(name, mode, value);
		} else {
			obj.SendMessage(name, value);
		}
	}

	public static void objDestroy(GameObject obj) {
		if (netzwerk()) {
			Network.Destroy(obj);
		} else {
			Object.Destroy(obj);
		}
	}

	public static Object init(Object prefab, Vector3 position, Quaternion rotation, int group) {
		if (netzwerk()) {
			return Network.Instantiate(prefab, position, rotation, group);
		}
		return Object.Instantiate(prefab, position, rotation);
	}
}
