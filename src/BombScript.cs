/*
 * Models a placed bomb that counts down, explodes across grid cells and can be kicked or poked
 * along the grid. setzePlayer links it to a Player and starts doTick, which ends in doExplode. On
 * the owning peer doExplode walks outward from the bomb's cell and runs setzeExplostion on every
 * peer for each cell it reaches. That call forwards get_explosion_event to whatever sits in the
 * cell, so other bombs chain. kick_bomb and poke_bomb move the bomb with HOTween and check the
 * landing cell when each tween completes.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class BombScript : MonoBehaviour {

	public AudioClip bombeRutscht;
	public AudioClip bombeBrennt;
	public AudioClip bombeHupft;
	public Player playerScript;
	public float ttl;
	Collider[] hitColliders;
	Vector3 von_pos;
	Vector3 nach_pos;
	float startTime;
	float journeyLength;
	Sequence sequence1;
	public bool pause;
	//clone des explosionVisuals
	public GameObject exploPrefab;
	/// <summary>
	/// Filled in Awake: entries 0 to 3 are one-cell steps along x and z, and entry 4 is zero, so
	/// the blast also covers the bomb's own cell.
	/// </summary>
	Vector3[] laufrichtungen = new Vector3[5];
	Vector3 bewegung;
	Quaternion laufrichttung;
	public GFGrid grid;
	/// <summary>
	/// get_explosion_event only acts while this is false, so a bomb already going off is not
	/// triggered again.
	/// </summary>
	bool explostion;
	IEnumerator aktiviereCollider() {
		yield return new WaitForSeconds(0.5F);
		collider.enabled = true;
	}

	/// <summary>
	/// The collider starts off and aktiviereCollider turns it on 0.5 s later; the countBombs
	/// increment here is undone in doExplode or entferneBombe.
	/// </summary>
	void setzePlayer(Player player) {
		collider.enabled = false;
		playerScript = player;
		playerScript.countBombs++;
		ttl = playerScript.BombTTL;
		StartCoroutine("doTick");
		explostion = false;
		grid = player.grid;
		StartCoroutine("aktiviereCollider");
	}

	void entferneBombe() {
		// Removes the bomb without a blast.
		explostion = true;
		StopCoroutine("doTick");
		//Falls ein Server existiert muss es beim Server die Bombe Destroyed werden
		if(playerScript!=null && LocalServerClienInit.isNetworkviewMine(gameObject))
			playerScript.countBombs--;
		Destroy(gameObject);
	}
	/// <summary>
	/// This path ignores ttl and pause: it detonates after a fixed 3 seconds, reaches one cell per
	/// direction and is removed as doExplode removes a bomb, on every peer.
	/// </summary>
	void setzeBombe(GFGrid grid) {
		this.grid = grid;
		ttl = 3;
		explostion = false;
		StartCoroutine("doExplode2", grid);
	}


	IEnumerator doExplode2(GFGrid grid) {
		yield return new WaitForSeconds(3);
		explostion = true;
		bool setzen = true;
		Vector3 posA_Grid = grid.WorldToGrid(transform.position);
		int counterbl = 0;
		
		if (Network.isServer || Network.isClient) {
			Camera.main.networkView.RPC("playSound",RPCMode.All , "Explosion", true, false);
		} else { 
			Camera.main.GetComponentInChildren<PlayMySound> ().playSound ("Explosion", true, false);
		}
		
		for(int j=0; j<5; j++) {
			posA_Grid = grid.WorldToGrid(transform.position);
			Vector3 posB_Gird = posA_Grid;
			counterbl = 0;
			setzen = true;
			for(int i = 0; i<1; i++) {
				
				if(counterbl >= 1 || !setzen)
					break;
				
				posB_Gird += laufrichtungen[j];
				
				//conver grid to world
				Vector3 pos_World = grid.GridToWorld(posB_Gird);
				
				hitColliders = Physics.OverlapSphere(pos_World, 0.3F);
				foreach (Collider col in hitColliders) {
					setzen &= col.tag != "FixeElemente";
					if(col.tag == "DynamischeElemente") {
						counterbl++;
					}
				}
				
				if (setzen) {
					LocalServerClienInit.callFunction(gameObject, "setzeExplostion", RPCMode.All, pos_World);
				}
			}
		}
		LocalServerClienInit.objDestroy(gameObject);
	}
	/// <summary>
	/// Reached through SendMessage from setzeExplostion when a blast covers this bomb; it stops the
	/// countdown and detonates at once.
	/// </summary>
	void get_explosion_event() {
		if (!explostion) {
			StopCoroutine ("doTick");
			doExplode ();
		}
	}
	void doExplode() {
		if (Network.isServer || Network.isClient) {
				Camera.main.networkView.RPC("playSound",RPCMode.All , "Explosion", true, false);
		} else { 
				Camera.main.GetComponentInChildren<PlayMySound> ().playSound ("Explosion", true, false);
		}
		// Only the owning peer with a player computes the blast and destroys the bomb; other peers
		// just play the sound.
		if(playerScript!=null && LocalServerClienInit.isNetworkviewMine(gameObject)) {
			explostion = true;
			bool setzen = true;
			Vector3 posA_Grid = grid.WorldToGrid(transform.position);
			playerScript.countBombs--;
			
			Vector3 posB_Gird;
			int counterbl = 0;
			for(int j=0; j<5; j++) {
				posA_Grid = grid.WorldToGrid(transform.position);
				posB_Gird = posA_Grid;
				counterbl = 0;
				setzen = true;
				// A row ends after a DynamischeElemente cell, which still explodes, or at a
				// FixeElemente cell, which does not. With weiteBomben 3 and a DynamischeElemente
				// two cells away, cells one and two explode and step three breaks.
				for(int i = 0; i<playerScript.weiteBomben; i++) {

					if(counterbl >= 1 || !setzen)
						break;
					
					posB_Gird += laufrichtungen[j];
					
					//conver grid to world
					Vector3 pos_World = grid.GridToWorld(posB_Gird);
					
					hitColliders = Physics.OverlapSphere(pos_World, 0.3F);
					foreach (Collider col in hitColliders) {
						setzen &= col.tag != "FixeElemente";
						if(col.tag == "DynamischeElemente") {
							counterbl++;
						}
					}
					
					if (setzen) {
						LocalServerClienInit.callFunction(gameObject, "setzeExplostion", RPCMode.All, pos_World);
					}
				}
			}
			LocalServerClienInit.objDestroy(gameObject);
		}
	}

	[RPC]
	public void poke_bomb(Quaternion rot)
	{
		// Rotations of 180, 0, 90 and 270 about y map to forward, back, left and right; any other
		// rotation leaves the move at zero. A step runs only if the next cell is free, and
		// BombInPosition_poke calls this again after each 0.1 s step.
		laufrichttung = rot;
		bewegung = Vector3.zero;
		von_pos = transform.position;
		if(rot == Quaternion.Euler(0, 180, 0)) {
			bewegung = Vector3.forward;
		}
		if(rot == Quaternion.Euler(0, 0, 0)) {
			bewegung = Vector3.back;
		}
		if(rot == Quaternion.Euler(0, 90, 0)) {
			bewegung = Vector3.left;
		}
		if(rot == Quaternion.Euler(0, 270, 0)) {
			bewegung = Vector3.right;
		}

		nach_pos = FindNextFace(bewegung);

		hitColliders = Physics.OverlapSphere(nach_pos, 0.3F);
		bool setzen = true;
		foreach (Collider col in hitColliders) {
			setzen &= (col.tag != "FixeElemente" && col.tag != "DynamischeElemente");
		}

		if (setzen) {
			sequence1 = new Sequence();
			sequence1.Append(HOTween.To(transform, 0.1F, new TweenParms().Prop("position", nach_pos).OnStepComplete(BombInPosition_poke) ));
			sequence1.Play();
		}

	}

	void BombInPosition_poke()
	{
		audio.Stop ();
		audio.clip = bombeBrennt;
		audio.Play ();
		poke_bomb (laufrichttung);
	}
    
	// Diese Methode sorgt dafür, dass die Bombe sich bewegt.
	public void kick_bomb (Quaternion rot)
	{
		// pause stays true during the flight, so the countdown holds.
		laufrichttung = rot;
		pause = true;
		bewegung = Vector3.zero;
		von_pos = transform.position;
		if(rot == Quaternion.Euler(0, 180, 0)) {
			bewegung = Vector3.forward;
		}
		if(rot == Quaternion.Euler(0, 0, 0)) {
			bewegung = Vector3.back;
		}
		if(rot == Quaternion.Euler(0, 90, 0)) {
			bewegung = Vector3.left;
		}
		if(rot == Quaternion.Euler(0, 270, 0)) {
			bewegung = Vector3.right;
		}
		
		nach_pos = FindNextFace(bewegung);
		
		// Only the moving axis shifts halfway, because the other axis is multiplied by zero; from
		// x 2 to x 4 the apex is at x 3, height 1.3.
		von_pos.x += ((nach_pos.x - von_pos.x) / 2) * Mathf.Abs(bewegung.x);
		von_pos.z += ((nach_pos.z - von_pos.z) / 2) * Mathf.Abs(bewegung.z);
		von_pos.y = 1.3F;
		nach_pos.y = 0.8F;
		
		sequence1 = new Sequence();
		sequence1.Append(HOTween.To(gameObject.transform, 0.3F, new TweenParms().Prop("position", von_pos).OnStepComplete(BombInMitte) ));
		sequence1.Append(HOTween.To(gameObject.transform, 0.3F, new TweenParms().Prop("position", nach_pos).OnStepComplete(BombInPosition) ));
		sequence1.Play();
	}
	
	/// <summary>
	/// At the apex, a FixeElemente named with Wand in the target cell drops the bomb to height 0.5
	/// and explodes it there, and pausing the sequence keeps the second tween from finishing.
	/// </summary>
	void BombInMitte() {
		// check wall
		
		hitColliders = Physics.OverlapSphere(nach_pos, 0.3F);
		foreach (Collider col in hitColliders) {
			if(col.name.Contains("Wand") && col.tag == "FixeElemente") {
				//fix height/ y-axes
				Vector3 position = transform.position;
				position.y = 0.5f;
				transform.position = position;

				doExplode();
				sequence1.Pause();
				break;
			}
		}
	}
	
	/// <summary>
	/// A FixeElemente, or a DynamischeElemente not named with Bombe, in the landing cell sends the
	/// bomb on in the same direction; otherwise clearing pause resumes the countdown.
	/// </summary>
	void BombInPosition() {

		Vector3 position = transform.position;
		position.y = 0.5f;

		hitColliders = Physics.OverlapSphere(transform.position, 0.3F);
		bool setzen = false;
		foreach (Collider col in hitColliders) {
			setzen = col.tag == "FixeElemente" || (col.tag == "DynamischeElemente" && !col.name.Contains("Bombe"));
			if(setzen)
				break;
		}

		transform.position = position;

		if (setzen) {
			kick_bomb(laufrichttung);
		} else {
			pause = false;
		}
	}
	
	[RPC]
	public void setzeExplostion(Vector3 position) {
		hitColliders = Physics.OverlapSphere(position, 0.3F);
		
		foreach(Collider col in hitColliders) {
			col.SendMessage("get_explosion_event", SendMessageOptions.DontRequireReceiver);				
		}
		
		
		Instantiate (exploPrefab, position, Quaternion.identity);
	}
	
	/// <summary>
	/// With ttl 3, ttl goes to 2, 1 and 0 with a one-second wait after each, so doExplode runs
	/// after about 3 s; while pause is set, the waits continue but ttl holds.
	/// </summary>
	IEnumerator doTick() {
		while(ttl > 0) {
			if(!pause)
				ttl--;
			yield return new WaitForSeconds (1);
		}
		doExplode ();
	}

	/// <summary>
	/// Starts the countdown without setzePlayer, so unless playerScript is set, doExplode only
	/// plays the sound.
	/// </summary>
	public void externStartBomb() {
		StartCoroutine("doTick");
	}

	//Der Treffer, bzw. die neue Uposition wird zurpckgegeben
	Vector3 FindNextFace(Vector3 move) {
		
		Vector3 pos_grid = grid.WorldToGrid(transform.position);
		
		pos_grid += move;
		
		// Grid components 0 to 2 are checked. A value beyond ±size moves two back toward zero,
		// e.g. size 5 and 6 gives 4.
		for(int i = 0; i<3; i++) {
			if(Mathf.Abs(pos_grid[i]) > grid.size[i])
				pos_grid[i] -= Mathf.Sign(pos_grid[i])*2;
		}
		
		return grid.GridToWorld(pos_grid);
	}

	void enableCollider() {
		collider.enabled = true;
	}
	void Start() {
		//best design but for right move into spawn because of some bugs
		if(Camera.main.GetComponent<LoadLevel>())
			grid = Camera.main.GetComponent<LoadLevel>().grid;
	}
    
	/// <summary>
	/// Runs on instantiation, so the direction table is ready before any placement or movement
	/// call.
	/// </summary>
	void Awake () {

		pause = false;
		von_pos = nach_pos = transform.position;

		laufrichtungen[0] = new Vector3(-1, 0, 0);
		laufrichtungen[1] = new Vector3(1, 0, 0);
		laufrichtungen[2] = new Vector3(0, 0, -1);
		laufrichtungen[3] = new Vector3(0, 0, 1);
		laufrichtungen[4] = new Vector3(0, 0, 0);
	}
}
