/*
 * Loads the PlayerDef scene whenever the server connection ends.
 */
using UnityEngine;

public class ServerClosed : MonoBehaviour {
	
	void OnDisconnectedFromServer(NetworkDisconnection info) {
		Application.LoadLevel("PlayerDef");
	}
}
