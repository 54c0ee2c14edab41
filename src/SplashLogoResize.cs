/*
 * Stretches the splash sprite's width with the screen aspect ratio, then after 2.5 seconds fades
 * its material alpha out in 0.1 steps, hides the renderer and loads the spielwahl scene.
 */
using UnityEngine;
using System.Collections;

public class SplashLogoResize : MonoBehaviour {
	private SpriteRenderer sprite;
	
	void Awake () {
		float ratio = (float)Screen.width / (float)Screen.height;
		
		// On a 16:9 screen the ratio is about 1.78, so the x scale becomes about 0.93.
		this.transform.localScale = new Vector3 (0.525f * ratio,1,1);
		sprite = GetComponent<SpriteRenderer> ();
		Invoke ("ausblenden",2.5f);
	}
	
    IEnumerator macheUnsichtbar(){
		Color col = sprite.material.color;
		while(col.a >=0) {
			sprite.material.color= col;
			col.a-=0.1f;
		 yield return new WaitForSeconds(0.1f);
		}
		renderer.enabled = false;
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel("spielwahl");
	}
	
	void ausblenden () {
		StartCoroutine ("macheUnsichtbar");
	}
	
	void Start () {
	
	}
	

	void Update () {
	
	}
}
