/*
 * Half a second after start, activates the child named Puff, and forwards each collision to the
 * other collider as a get_explosion_event message that need not be handled.
 */
using UnityEngine;
using System.Collections;

public class SteinInPosition : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		StartCoroutine("zeigeAnimation");
	}
	
	IEnumerator zeigeAnimation(){
		yield return new WaitForSeconds(0.5f);
		inPosition();
	}
	
	public void  inPosition(){
		transform.FindChild("Puff").gameObject.SetActive(true);
	}
	void OnCollisionEnter(Collision col){
		col.collider.SendMessage("get_explosion_event",SendMessageOptions.DontRequireReceiver);	
	}
	
	
}
