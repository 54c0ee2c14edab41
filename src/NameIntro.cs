/*
 * Private intro steps show the bomb and n objects, play run's animation and iTween event after
 * moving it 12.79 units left, and activate three explosion objects.
 */
using UnityEngine;

public class NameIntro: MonoBehaviour {
	public GameObject bomb;
	public GameObject n;
	public GameObject run;
	public GameObject[] explosion;

	private void zeigeRun(){
		run.animation.Play ();
		run.transform.Translate(new Vector3(-12.79f,0,0));
		run.GetComponent<iTweenEvent>().Play();
	}

	private void zeigeBombe(){
		bomb.SetActive (true);
		n.SetActive (true);
	}

	private void explostion(){
		// The explosion array needs at least three entries.
		explosion[0].SetActive (true);
		explosion[1].SetActive (true);
		explosion[2].SetActive (true);
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
