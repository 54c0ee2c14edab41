using UnityEngine;

public class BombenRegen : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Runs doSpielerWahl on every script on this object; logs an error if none has it.
		SendMessage("doSpielerWahl");
	}
}
