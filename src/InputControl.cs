/*
 * Handles menu buttons: quitting, loading scenes by name, and managing three save slots. Deleting
 * a slot writes -1 to that slot's "level_index" PlayerPrefs key and saves it. It then messages
 * spielStand to run myInit and then doLoeschen with the slot number, in that order. Loading a slot
 * calls SinglePlayerInit.LADE_EINSTELLUNG first, and then ladeSinglePlayer picks the scene from
 * LEVEL_ABSCHNITT.
 */
using UnityEngine;

public class InputControl : MonoBehaviour {

	public GameObject spielStand;

	public void exitGame(){
		Application.Quit();
	}
	
	public void zeigeCredits(){
		Application.LoadLevel("credits");
	}
	
	public void loadSettings(){
		Application.LoadLevel("game_settings");
	}
	
	public void loesche_0(){
		int slot = 0;
		PlayerPrefs.SetInt("level_index"+slot, -1);
		PlayerPrefs.Save();
		spielStand.SendMessage ("myInit");
		spielStand.SendMessage ("doLoeschen", slot);
	}
	public void loesche_1(){
		int slot = 1;
		PlayerPrefs.SetInt("level_index"+slot, -1);
		PlayerPrefs.Save();
		spielStand.SendMessage ("myInit");
		spielStand.SendMessage ("doLoeschen", slot);
	}
	public void loesche_2(){
		int slot = 2;
		PlayerPrefs.SetInt("level_index"+slot, -1);
		PlayerPrefs.Save();
		spielStand.SendMessage ("myInit");
		spielStand.SendMessage ("doLoeschen", slot);
	}
	public void ladeSpielStand_0(){
		SinglePlayerInit.LADE_EINSTELLUNG(0);
		ladeSinglePlayer();
	}
	public void ladeSpielStand_1(){
		SinglePlayerInit.LADE_EINSTELLUNG(1);
		ladeSinglePlayer();
	}
	public void ladeSpielStand_2(){
		SinglePlayerInit.LADE_EINSTELLUNG(2);
		ladeSinglePlayer();
	}

	public void ladeSinglePlayer(){
		// Any negative section leads to player selection; zero or higher leads to the level
		// overview.
		if (SinglePlayerInit.LEVEL_ABSCHNITT < 0){
			Application.LoadLevel("singlePlayer_spielerwahl");
		}else{
			Application.LoadLevel("levelUebersicht");
		}
	}

	public void startSinglePlayer(){
		// spielStand must be assigned and carry an Animation component for these calls.
		spielStand.SetActive(true);
		spielStand.animation.Play();
	}

	public void startMultyPlayer(){
		Application.LoadLevel("PlayerDef");
	}
	
	public void ladeSpielWahl(){
		Application.LoadLevel("spielwahl");
	}

	public void ladeSinglePlayerUebersicht(){
		// The level index is set to 0, 0 and saved before the overview scene loads.
		SinglePlayerInit.SETZE_LEVEL_INDEX (0, 0);
		SinglePlayerInit.SPEICHERE_EINSTELLUNG (SinglePlayerInit.SPEICHER_STATUS);
		Application.LoadLevel("levelUebersicht");
	}
}
