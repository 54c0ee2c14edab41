using UnityEngine;
using System.Collections;

/// <summary>
/// Teleport pad: on start it gathers every other object tagged Transporter, and when something
/// touches it while active, it shows the animation and sends doTransport with a random other pad's
/// position. doNothing makes it ignore collisions for 0.3 seconds.
/// </summary>
public class Transporter : MonoBehaviour {

	public GameObject []transpoter;
	private GameObject []alleTransporter;
	public GameObject hitElement;
	public GameObject animation;
	private bool aktiv;
	// Use this for initialization
	void Start () {
		aktiv = true;
		GameObject eigenerTransporter = transform.parent.gameObject;

		alleTransporter = GameObject.FindGameObjectsWithTag("Transporter");
		// The array has room for all tagged objects but one; the loop leaves out this pad's
		// parent.
		transpoter = new GameObject[alleTransporter.Length-1];
		int x = 0;
		for(int i =0;i<alleTransporter.Length;i++){
			 if(alleTransporter[i]!= eigenerTransporter){
				transpoter[x] = alleTransporter[i];
				x++;
			}
		}
	}
	
	IEnumerator donothing(){
		aktiv = false;
		yield return new WaitForSeconds(0.3f);
		aktiv = true;
	}
	public void doNothing(){
		StartCoroutine("donothing");
	}
	
	void OnCollisionEnter( Collision collision){
		if(aktiv){
			animation.SetActive(true);
				int value = Random.Range(0,transpoter.Length);
				// The colliding object's parent, or the object itself at the scene's root, receives
				// doTransport with a random other pad's position.
				hitElement = collision.gameObject.transform.parent != null ? collision.gameObject.transform.parent.gameObject : collision.gameObject;
			hitElement.SendMessage("doTransport",transpoter[value].transform.position,SendMessageOptions.DontRequireReceiver);			
		}
		
		
	}
}
