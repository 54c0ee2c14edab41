using UnityEngine;

/// <summary>
/// Static single player settings; a save slot keeps where the game stands under "level_index"+slot.
/// </summary>
public class SinglePlayerInit : MonoBehaviour {

	// Minutes of a round.
	public static float SPIEL_ZEIT = 3;
	public static bool zeigeWerbung = true;
	public static string AVATAR = string.Empty;
	// The save slot in use.
	public static int SPEICHER_STATUS = 0;
	// -1 for an empty slot.
	public static int LEVEL_ABSCHNITT = -1;
	public static int LEVEL = 0;

	public static void LADE_EINSTELLUNG(int slot) {
		SPEICHER_STATUS = slot;
		LEVEL_ABSCHNITT = PlayerPrefs.GetInt("level_index"+slot, -1);
	}

	public static void SETZE_LEVEL_INDEX(int abschnitt, int level) {
		LEVEL_ABSCHNITT = abschnitt;
		LEVEL = level;
	}

	public static void SPEICHERE_EINSTELLUNG(int slot) {
		PlayerPrefs.SetInt("level_index"+slot, LEVEL_ABSCHNITT);
		PlayerPrefs.Save();
	}
}
