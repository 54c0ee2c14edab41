using UnityEngine;

/// <summary>
/// Shows the three save slots of the single player menu.
/// </summary>
public class SpielStand : MonoBehaviour {

	public tk2dTextMesh[] slots = new tk2dTextMesh[3];

	void Start () {
		myInit();
	}

	public void myInit() {
		for(int i=0;i<slots.Length;i++) {
			int abschnitt = PlayerPrefs.GetInt("level_index"+i, -1);
			if(abschnitt < 0) {
				doLoeschen(i);
			} else {
				slots[i].text = CD_BaseLManager.getWord("slot_level")+" "+(abschnitt+1);
			}
		}
	}

	public void doLoeschen(int slot) {
		slots[slot].text = CD_BaseLManager.getWord("slot_empty");
	}
}
