/*
 * Shows the static version string in the text mesh on start and clears
 * SinglePlayerInit.zeigeWerbung.
 */
using UnityEngine;

public class Version : MonoBehaviour {
	public tk2dTextMesh ausgabe;
     public static string gameversion="0.2";
	// Use this for initialization
	void Start () {
		ausgabe.text = gameversion;
		SinglePlayerInit.zeigeWerbung=false;
	}
	
}
