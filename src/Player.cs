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

	// Like an enemy, it does not step into a blocked cell; the cell it stands on it can always leave.
	void gehe(Vector3 richtung, Quaternion drehung) {
		transform.rotation = drehung;
		Vector3 neu = transform.position + richtung * geschwindigkeit * Time.deltaTime;
		Vector3 zelle = grid.AlignVector3(neu + richtung * 0.5f);
		if(zelle != grid.AlignVector3(transform.position) && !istFrei(zelle))
			return;
		transform.position = neu;
	}

	// Walls, crates, fallen blocks and bombs whose collider is on block a cell.
	bool istFrei(Vector3 zelle) {
		foreach(Collider col in Physics.OverlapSphere(zelle, 0.3F)) {
			if(col.tag == "FixeElemente" || col.tag == "DynamischeElemente")
				return false;
		}
		return true;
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
