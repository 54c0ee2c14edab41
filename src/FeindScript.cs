using UnityEngine;

/// <summary>
/// An enemy: it walks the grid's cells in its direction and turns at a blocked cell.
/// </summary>
public class FeindScript : MonoBehaviour {

	public Transform trans;
	public GFGrid grid;
	public Vector3 freieStelle_pos;
	// A ghost walks through crates.
	public bool geist = false;
	public float gehGeschwindigkeit = 1.5f;
	public float rennGeschwindigkeit = 3f;
	// How near a player must come to wake an awakening enemy.
	public float erwachenWeite = 3;
	float geschwindigkeit;
	bool erwacht = true;
	FeindFGehtZuSpieler suche;
	Vector3 richtung = Vector3.forward;
	Vector3[] richtungen = { Vector3.forward, Vector3.back, Vector3.left, Vector3.right };

	void Awake () {
		trans = transform;
		suche = GetComponent<FeindFGehtZuSpieler>();
		geschwindigkeit = gehGeschwindigkeit;
	}

	public void gehen() {
		geschwindigkeit = gehGeschwindigkeit;
	}
	public void rennen() {
		geschwindigkeit = rennGeschwindigkeit;
	}
	public void stehen() {
		geschwindigkeit = 0;
	}

	// An awakening enemy stands until a player comes near.
	public void erwachen_init(bool erwachen) {
		erwacht = !erwachen;
	}

	void FixedUpdate () {
		if(!erwacht) {
			erwacht = istSpielerInDerNahe(erwachenWeite);
			return;
		}
		// A kamikaze enemy walks its path instead.
		if(suche != null && suche.Path.Count > 0)
			return;
		float schritt = geschwindigkeit * Time.deltaTime;
		Vector3 mitte = grid.AlignVector3(trans.position);
		float vorMitte = Vector3.Dot(trans.position - mitte, richtung);
		// At the centre of a cell it turns if the next cell is blocked.
		if(vorMitte <= 0 && vorMitte + schritt >= 0) {
			trans.position = mitte;
			if(!istFrei(mitte + richtung)) {
				System.Collections.Generic.List<Vector3> frei = new System.Collections.Generic.List<Vector3>();
				foreach(Vector3 r in richtungen) {
					if(istFrei(mitte + r)) frei.Add(r);
				}
				if(frei.Count == 0)
					return;
				richtung = frei[Random.Range(0, frei.Count)];
			}
		}
		trans.position += richtung * schritt;
	}

	bool istFrei(Vector3 zelle) {
		Vector3 g = grid.WorldToGrid(zelle);
		if(Mathf.Abs(g.x) > grid.size.x || Mathf.Abs(g.z) > grid.size.z)
			return false;
		foreach(Collider col in Physics.OverlapSphere(zelle, 0.3F)) {
			if(col.tag == "FixeElemente" || (col.tag == "DynamischeElemente" && !col.name.Contains("Bombe") && !geist))
				return false;
		}
		return true;
	}

	/// <summary>
	/// The position of a bomb within n cells ahead, else Vector3.zero.
	/// </summary>
	public Vector3 liegtBombeVorMir(int n) {
		Vector3 zelle = grid.AlignVector3(trans.position);
		for(int i=0;i<n;i++) {
			zelle += richtung;
			foreach(Collider col in Physics.OverlapSphere(zelle, 0.3F)) {
				if(col.tag == "DynamischeElemente" && col.name.Contains("Bombe"))
					return col.transform.position;
			}
		}
		return Vector3.zero;
	}

	public bool istSpielerInDerNahe(float n) {
		foreach(GameObject spieler in GameObject.FindGameObjectsWithTag("Player")) {
			if(Vector3.Distance(spieler.transform.position, trans.position) <= n)
				return true;
		}
		return false;
	}

	/// <summary>
	/// A random free cell of the grid into freieStelle_pos; it stays as it is when none is found.
	/// </summary>
	public void findeFreieStelle() {
		for(int i=0;i<100;i++) {
			Vector3 g = new Vector3(Random.Range(-grid.size.x, grid.size.x), 0, Random.Range(-grid.size.z, grid.size.z));
			Vector3 zelle = grid.AlignVector3(grid.GridToWorld(g));
			zelle.y = trans.position.y;
			if(Physics.OverlapSphere(zelle, 0.3F).Length == 0) {
				freieStelle_pos = zelle;
				return;
			}
		}
	}
}
