using UnityEngine;

/// <summary>
/// On the main camera of a round: starts the round clock and, where it is set, the bomb weather.
/// </summary>
public class LoadLevel : MonoBehaviour {

	// Rounds per level, set by the lobby.
	public static int RUNDE = 1;
	public GFGrid grid;
	public TimeOver timeOver;

	void Start () {
		timeOver.SendMessage("doStart");
		// The bomb weather runs on the host, or in a game with no network.
		if(Client_UserHandling.PLAYMODE_BOMBWEATHER && (Network.isServer || !Network.isClient)) {
			timeOver.SendMessage("doBombWeather");
		}
	}
}
