/*
 * Lightning effect: the first strike comes about 1.25 seconds after start and later ones about
 * 9.35 to 30.35 seconds apart. Each strike dims the light, plays the sound, spawns the bolt at a
 * random spot and restores the light, and four seconds later ZeigMirDunkel flickers it once more.
 */
using UnityEngine;
using System.Collections;

public class WaldBlitz : MonoBehaviour {
	public GameObject blitz;
	public Light licht;
	public AudioSource audioblitz;
	private float zeitBisBlitz =1;

	void Start () {
		StartCoroutine("ZeigMirDenBlitz");
	}
	
    IEnumerator ZeigMirDunkel(){
		yield return new WaitForSeconds(4f);
		licht.intensity = 0;
		yield return new WaitForSeconds(0.1f);
		licht.intensity = 0.55f;
		yield return new WaitForSeconds(0.15f);
		licht.intensity = 0.1f;
		yield return new WaitForSeconds(0.1f);
		licht.intensity = 0.55f;
	}
	IEnumerator ZeigMirDenBlitz(){
		Vector3 pos = new Vector3(0,0.08f,0);
		while(true){
			yield return new WaitForSeconds(zeitBisBlitz);
			zeitBisBlitz = Random.Range(9f,30f);
			yield return new WaitForSeconds(0.1f);
			pos.x = Random.Range(-13f,13f);
			yield return new WaitForSeconds(0.15f);
			pos.z = Random.Range(-7.5f,7.4f);
			licht.intensity = 0.1f;
			audioblitz.audio.Play();
			Instantiate(blitz,pos,Quaternion.Euler(90,0,0));
			yield return new WaitForSeconds(0.1f);
			licht.intensity = 0.55f;
			StartCoroutine("ZeigMirDunkel");
		}
	}
	
}
