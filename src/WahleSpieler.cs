/*
 * On mouse release, marks this avatar as chosen by enlarging it among its siblings and storing its
 * object name for multiplayer or single player.
 */
using UnityEngine;

public class WahleSpieler : MonoBehaviour {
	public GameObject controller;
	public bool singlePlayer = false;
	
	void OnMouseUp() {
		Color ring = transform.GetComponentsInChildren<Transform>()[2].renderer.material.color;
		// Ignores the click while the third transform found is translucent; index 0 is this object
		// itself.
		if (ring.a < 1) return;
		
		foreach (Transform avat in transform.parent.transform) {
		   avat.localScale = new Vector3(1,1, 1);
		}
		transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		if (audio) {
			audio.Play();
			
		}
    	if (!singlePlayer) {
			
			Client_UserHandling.AVATAR = transform.gameObject.name;
			controller.GetComponent<InputController>().setzeBasic();
			controller.GetComponent<ClientInit>().updateClient();
		} else {
			SinglePlayerInit.AVATAR = transform.gameObject.name;
			controller.SetActive(true);
			
		}
		
	}
}
