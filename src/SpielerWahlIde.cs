/*
 * On start, stores the child objects tagged Player (room for thirty), then loops forever, making a
 * random one wave for one second every eleven seconds.
 */
using UnityEngine;
using System.Collections;

public class SpielerWahlIde : MonoBehaviour {

	 private GameObject[] go;
	private int counter;
	// Use this for initialization
	void Start () {
	 int i=0;
	go = new GameObject[30];
	 foreach(Transform child in GetComponentsInChildren<Transform>()) {
           if(child.tag=="Player"){
		     go[i]=child.gameObject;
			 i++;	
		}
     }

	counter=i;
		StartCoroutine("winke");
	}
	
    IEnumerator winke(){
	while(true){
	// Integer Random.Range excludes the upper bound, so value runs from 0 to counter-1.
	int value = Random.Range(0,counter);
		go[value].GetComponent<Animator>().SetLayerWeight(1,1);
		go[value].GetComponent<Animator>().SetBool("Wave",true);
		yield return new WaitForSeconds(1f);
		go[value].GetComponent<Animator>().SetBool("Wave",false);
		yield return new WaitForSeconds(10f);
	}
	}
}
