using UnityEngine;

public class demo_wait : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Loads levelUebersicht five seconds after this scene starts.
		Invoke("ladeUebersicht",5);
	}
	void ladeUebersicht(){
		Application.LoadLevel("levelUebersicht");
	}
	
}
