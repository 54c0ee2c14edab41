/*
 * Walks an enemy toward the player along the Path list that FindPath fills. A coroutine waits 2 s,
 * then checks every 2 s whether player is set and kannSuchen holds, and if so starts NewPath.
 * NewPath clears newPath, and naechstesSuchen sets it back 4 s later, so a search runs about every
 * 4 s. Each fixed step moves toward Path[0] and drops that point once it is within 0.4 on both x
 * and z.
 */
using UnityEngine;
using System.Collections;


public class FeindFGehtZuSpieler : Pathfinding {
	
	void Awake()
	{
	}
	
	public Transform player;
	
	bool newPath = true;
	
	bool moving = false;
	
	private Vector3 oldDir = new Vector3(0, 0, 0);
	
	
	// Hier ist ein Time.time-Limit, um zu vermeiden, dass wir zu viele Pathfinding-Berechnungen anstellen
	private float _lastSearchTime; // Das letzte Mal, dass wir einen Path berechnet haben
	
	private Transform trans;
	
    private Vector3 direction = new Vector3();
	
	void Start() {
		trans = transform;
			StartCoroutine("sucheNachSpieler");
	}
	
	/// <summary>
	/// Set from KAMIKAZE; once false, the search loop ends and Start does not restart it.
	/// </summary>
	public bool kannSuchen = false;
	
	
	IEnumerator sucheNachSpieler() {
		
		yield return new WaitForSeconds(2);
		
		while(player && kannSuchen) {
			if(newPath)
				StartCoroutine("NewPath");
			yield return new WaitForSeconds(2);
		}
	}
	
	IEnumerator NewPath() {
		newPath = false;
		
		FindPath(trans.position, player.position);
		
		yield return new WaitForSeconds(1);
		Invoke("naechstesSuchen", 3f);
	}
	
	void naechstesSuchen() {
		newPath = true;
	}
	
	void FixedUpdate() {
		MoveMethod();
	}
	
	void dreheSpielfigur() {
		if (trans.childCount >= 0) {
	        if (trans.GetChild(0).name != "zzzzzzz")
				trans.GetChild(0).rotation= Quaternion.LookRotation(direction);
	        if (trans.GetChild(1).name != "zzzzzzz")
				trans.GetChild(1).rotation= Quaternion.LookRotation(direction);
		}
	}
	
	void MoveMethod() {
		if (Path.Count > 0){
			direction = Path[0] - trans.position;
			direction = direction.normalized;
		
	        direction.y = 0;
	        direction = direction.normalized;
	       
			// With t set to deltaTime times 1.5, a 0.02 s step moves 0.03 units.
			trans.position = Vector3.Lerp(trans.position, trans.position +  direction,Time.deltaTime * 1.5f);
			
			if(trans.position.x < Path[0].x+0.4f && trans.position.x>Path[0].x-0.4f) {
				if(trans.position.z>Path[0].z-0.4f && trans.position.z<Path[0].z+0.4f) {
					Path.RemoveAt(0);
				}
			}
			
			dreheSpielfigur();
		}
	}
	
}
