/*
 * On a player's disconnect, drops its buffered RPCs and networked objects.
 */
using UnityEngine;

public class Client_Closed : MonoBehaviour {
	void OnPlayerDisconnected(NetworkPlayer player){
		Network.RemoveRPCs(player);
		Network.DestroyPlayerObjects(player);
	}
}
