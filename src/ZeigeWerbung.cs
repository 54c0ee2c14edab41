/*
 * Picks ad behaviour by scene name: on spielwahl and main_single it hides the banner every two
 * seconds (starting after 1 or 10 seconds), and on levelUebersicht it shows it every second.
 */
using UnityEngine;

public class ZeigeWerbung : MonoBehaviour {
	public AdmobVNTIS wergbung;
	
	// Use this for initialization
	void Start () {
		
		Debug.Log(Application.loadedLevelName);
		if(Application.loadedLevelName=="spielwahl"){
			InvokeRepeating("versteckeWerbung",1,2);
		}
		if(Application.loadedLevelName=="main_single"){
			InvokeRepeating("versteckeWerbung",10,2);
		}
		if(Application.loadedLevelName=="levelUebersicht"){
			
			InvokeRepeating("zeige",0.1f,1);
		}
	}
	
	void zeige(){
				wergbung.showBanner();
	}
	void versteckeWerbung(){
		
	wergbung.hideBanner();
	}
	
}
