using UnityEngine;
using System.Collections;

/// <summary>
/// Applies the enemy traits to FeindScript and FeindFGehtZuSpieler on every physics step.
/// </summary>
public class FeindEigenschaften : MonoBehaviour
{
	public FeindScript feindScript;
	public FeindFGehtZuSpieler sucheSpieler;
	
	public GameObject gfx_held;
	public GameObject gfx_feigling;
	
	public bool HELD = true;
	public bool FEIGLING = false;
	public bool GEIST = false;
	public bool TELEPORTIEREN = false;
	public bool ERWACHEN = false;
	public bool KAMIKAZE = false;
	
	public int bewegungskreis_value = 4;
	
	private float zeitSpanne;
	
	public GameObject animation_beam;
	
	
	public bool held_aktiv = false;
	// True while a hero stands for 1 s after taking a bomb.
	private bool nimmtBombe = false;
	
	
	/// <summary>
	/// Sequence: pick a free spot, wait 2 s, stop, wait 1 s, beam effect at the old and new
	/// position, wait 1 s, walk on. About 4 s in all.
	/// </summary>
	private IEnumerator _teleportiere() {
		feindScript.findeFreieStelle();
		yield return new WaitForSeconds(2);
		feindScript.stehen();
		yield return new WaitForSeconds(1);
		
		//Beam
		Instantiate(animation_beam,feindScript.trans.position,Quaternion.identity);
		feindScript.trans.position  = feindScript.grid.AlignVector3(feindScript.freieStelle_pos);
		Instantiate(animation_beam,feindScript.trans.position,Quaternion.identity);
		yield return new WaitForSeconds(1);
		
		feindScript.gehen();
	}
	
	public void teleportiere() {
		feindScript.freieStelle_pos = feindScript.trans.position;
		StartCoroutine("_teleportiere");
	}
	
	void Start () {
	    myInit();
	}
	public void myInit() {
		feindScript = this.GetComponent<FeindScript>();
		sucheSpieler = this.GetComponent<FeindFGehtZuSpieler>();
		
		// Integer Random.Range excludes the maximum, so the first teleport comes 30 to 59 s after
		// init.
		zeitSpanne = Time.time + Random.Range(30,60);
		
		feindScript.geist = GEIST;
		feindScript.erwachen_init(ERWACHEN);
		// Only kamikaze enemies search for a player.
		sucheSpieler.kannSuchen = KAMIKAZE;
		
		held_aktiv = false;
	}
	
	private IEnumerator nachZeitWiederGehen() {
		yield return new WaitForSeconds(Random.Range(1f,4f));
		feindScript.gehen();
	}
	
	void OnCollisionEnter(Collision col) {
		// Only heroes remove bombs they touch. The bomb is told to remove itself and the enemy
		// pauses for 1 s.
		if(col.gameObject.tag == "DynamischeElemente" && col.gameObject.name.Contains("Bombe") && HELD) {
			col.gameObject.SendMessage("entferneBombe");
			StartCoroutine("entferneBombe");
		}
	}
	
	IEnumerator entferneBombe() {
		nimmtBombe = true;
		feindScript.stehen();
		Instantiate(animation_beam,feindScript.trans.position,Quaternion.identity);
		yield return new WaitForSeconds(1);
		nimmtBombe = false;
		feindScript.gehen();
	}
	
	void FixedUpdate() {
		
		// Runs every fixed step, so gehen is called each step while no bomb lies ahead, except
		// while a hero stands after taking a bomb. With both hero and coward set, the coward block
		// runs later and its speed wins.
		if(HELD && !nimmtBombe) {
			//versteht es bombe zu greifen:
			Vector3 bombe = feindScript.liegtBombeVorMir(5);
			if(bombe != Vector3.zero) {
				//benutze die greifen Moduler Komponente:
				held_aktiv = true;
				gfx_held.SetActive(true);
				feindScript.rennen();
			} else {
				held_aktiv = false;
				gfx_held.SetActive(false);
				feindScript.gehen();
			}
		}
		
		if(FEIGLING) {
			if(feindScript.istSpielerInDerNahe(5)) {
				feindScript.rennen();
				gfx_feigling.SetActive(true);
			} else {
				gfx_feigling.SetActive(false);
				feindScript.gehen();
			}
		}
		
		if(TELEPORTIEREN) {
			if(zeitSpanne < Time.time) {
				teleportiere();
				// The next teleport comes 30 to 59 s after this one starts.
				zeitSpanne = Time.time + Random.Range(30,60);
			}
		}
		
	}
}
