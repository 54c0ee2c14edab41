/*
 * Applies the translations to tk2d text meshes: Awake runs CD_BaseLManager.Init so the table is
 * filled before Start's doUpdate writes getWord(key) into each active entry with a nonempty key.
 */
using UnityEngine;

public class CD_GUILManager : MonoBehaviour {
	
	public TextMeshHandler[] VisualText;
	
	//Initiaize
	void Awake() {
		CD_BaseLManager.Init ();
	}
	void Start() {
		doUpdate ();
	}
	[ContextMenu("Autofill")]
	public void autoFill() {
		// Builds one entry per tk2dTextMesh found, including inactive ones, with empty keys, so
		// doUpdate changes nothing until keys are filled in.
		tk2dTextMesh[] TextObjs = Resources.FindObjectsOfTypeAll(typeof(tk2dTextMesh)) as tk2dTextMesh[];
		VisualText = new TextMeshHandler[TextObjs.Length];
		int size = VisualText.Length;
		for(int i=0; i<size; i++) {
			VisualText[i] = new TextMeshHandler();
			VisualText[i].toolkit2DTextMesh = TextObjs[i];
			VisualText[i].key = string.Empty;
			VisualText[i].active = TextObjs[i].gameObject.activeInHierarchy;
			VisualText[i].text = TextObjs[i].text;
		}
	}
	
	void doUpdate() {
		int size = VisualText.Length;
		for(int i=0; i<size; i++) {
		
			if(VisualText[i].active && VisualText[i].key != string.Empty) {
				VisualText[i].toolkit2DTextMesh.text = CD_BaseLManager.getWord(VisualText[i].key);
			}
		}
	}
}
[System.Serializable]
public class TextMeshHandler {
	public tk2dTextMesh toolkit2DTextMesh;
	public string key;
	public bool active;
	public string text;
}
