using UnityEngine;

/// <summary>
/// The player: slots 0-3 of its VirtualController move and turn it, a press of slot 4 drops a bomb.
/// </summary>
public class Player : MonoBehaviour {

	public VirtualController steuerung;
	public GameObject bombe;
	public GFGrid grid;
	public int countBombs = 0;
	// How many of its bombs may lie at once.
	public int anzahlBomben = 1;
	public float BombTTL = 3;
	public int weiteBomben = 2;
	public float geschwindigkeit = 3;
	bool bombeGedrueckt = false;

	void Update () {
		byte[] aktion = steuerung.aktionArray;
		// The turns are the ones that BombScript.kick_bomb and poke_bomb read as directions.
		if(aktion[0]==1) gehe(Vector3.forward, Quaternion.Euler(0, 180, 0));
		if(aktion[1]==1) gehe(Vector3.back, Quaternion.Euler(0, 0, 0));
		if(aktion[2]==1) gehe(Vector3.left, Quaternion.Euler(0, 90, 0));
		if(aktion[3]==1) gehe(Vector3.right, Quaternion.Euler(0, 270, 0));
		// One bomb a press, on the player's cell.
		if(aktion[4]==1 && !bombeGedrueckt && countBombs < anzahlBomben) {
			GameObject b = (GameObject)LocalServerClienInit.init(bombe, grid.AlignVector3(transform.position), Quaternion.identity, 0);
			b.SendMessage("setzePlayer", this);
		}
		bombeGedrueckt = aktion[4]==1;
	}

	void gehe(Vector3 richtung, Quaternion drehung) {
		transform.position += richtung * geschwindigkeit * Time.deltaTime;
		transform.rotation = drehung;
	}

	/// <summary>
	/// Sent by a Transporter: the player lands there, and the pads rest a moment so that it stays.
	/// </summary>
	public void doTransport(Vector3 ziel) {
		ziel.y = transform.position.y;
		transform.position = ziel;
		foreach(Transporter t in FindObjectsOfType(typeof(Transporter))) {
			t.doNothing();
		}
	}
}
