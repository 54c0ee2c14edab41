using UnityEngine;
using System.Collections;
using System;
using System.IO;

/// <summary>
/// Client side of the lobby: holds the local level list, answers the host's level check, stores
/// level files sent by the host and places player name labels on the chosen avatars.
/// </summary>
public class ClientInit : MonoBehaviour {
	
	
	//hält die vorhandenen Level auf den Client vor
	
	private string[] levels;
	
	private string[] levels_server;
	
	//falls irgendwelche Level fehlen, werden alle hier reingeschrieben
	
	private string[] levels_fehlen;
	
	TextDatei td = new TextDatei();
	
	
	public GameObject playerAvatar;
	public GameObject avatareAuswahlen;
    public Shader shader;
	
	//zeigt die Namen der Spieler bei der Avatarselektion an...
	public GameObject spielerNamen;
	
	//benötigt für die Liste aller Namen etc.
	public GameObject[] spielerNamenL = new GameObject[8];
	
	/// <summary>
	/// Zentrale Tabelle, welche sich die Level-Namen merkt
	/// </summary>
	Hashtable table = new Hashtable();
	
	void Awake() {
        // The two avatar models get the assigned shader here, because aktualisiereSpieler later
        // changes the alpha of their material colour.
        foreach (Transform t in avatareAuswahlen.GetComponentsInChildren<Transform>())
        {
            if (t.name == "MicroMale" || t.name == "MicroFemale")
            {
                t.renderer.material.shader = shader;
            }
        }
		// One name label per list slot. aktualisiereSpieler uses entry h with label h, so the
		// player list must never exceed eight entries.
		for(int u=0;u<8;u++) {
			// Labels start at x = 70 until aktualisiereSpieler moves them onto an avatar.
			spielerNamenL[u] = (GameObject)Instantiate(spielerNamen,new Vector3(70,0,0),Quaternion.identity);	
		}
		avatareAuswahlen.SetActive(false);
	}
	
	#region Update Client Methods
	public void completeClientUpdate() {
		this.GetComponent<InputController>().setzeBasic();
		
		updateClient();
	}
	public void updateClient() {
		//Falls der Client Server ist, müssen die Daten auch hier gesetzt / akutalisiert werden:
		
		if(Network.isServer) {
			// The host writes its own entry directly, always as ready "J", keyed by its own IP.
			this.GetComponent<ServerInit>().setzeSpieler(Client_UserHandling.NICK, Client_UserHandling.AVATAR, "J", Network.player.ipAddress);
		}
		
		if(Network.isClient) {
			// Clients send only nick, avatar and ready. The host adds the sender's IP from the
			// message info.
			networkView.RPC("setzeSpielerServer", RPCMode.Server, Client_UserHandling.NICK, Client_UserHandling.AVATAR,Client_UserHandling.READY);
		}
	}

	/// <summary>
	/// Client lädt das Level und wird an den Server neu geschickt für die Spieler Avatar-Daten
	/// </summary>
	[RPC]
	public void ClientLadeLevel(string spielinfo) {
		// Expected format "level:nick,avatar,ip;nick,avatar,ip", as built in
		// ServerInit.starteSpiel. Without a ':' the access to spielinfos[1] throws.
		string[] spielinfos = spielinfo.Split(':');
		
		Client_UserHandling.CURRENT_LEVEL = spielinfos[0];
		Client_UserHandling.MITSPIELER = spielinfos[1];
		Application.LoadLevel("main");
	}
	#endregion
	
	#region Aktualisieren Player
	
	[RPC]
	public void aktualisiereSpieler(string spielerStatus, NetworkMessageInfo info) {
		
		// Format "nick,avatar,ready;..." from ServerInit.aktualisiereSpielerListe, in table order.
		string[] spieler = spielerStatus.Split(';');
		
		//De-Aktiviert alle Transparancen auf den ausgewahlten Avataren...
		
		foreach(Transform t in avatareAuswahlen.GetComponentsInChildren<Transform>()) {
            if (t.name == "MicroMale" || t.name == "MicroFemale")
            {
                Color c = t.renderer.material.color; c.a = 1f;
				t.renderer.material.color = c;
			}
		}
		for(int h=0;h<spieler.Length;h++) {
			string[] single = spieler[h].Split(',');
			
			// A player without an avatar has an empty second field and gets no label. Otherwise
			// GameObject.Find must find an object named like the avatar.
			if(single[1] != string.Empty) {
				GameObject g = GameObject.Find(single[1]);
				
				spielerNamenL[h].transform.position = g.transform.position;
				spielerNamenL[h].transform.Translate(new Vector3(0.2f,-0.3f,0f));
				spielerNamenL[h].transform.FindChild("TextMesh").GetComponent<tk2dTextMesh>().text = single[0];
				// The ready marker shows only for "J".
				spielerNamenL[h].transform.FindChild("Sprite").renderer.enabled = single[2] == "J";
				
				
				//Selektion der Spieler-Avatare
				if(g.transform.localScale.x == 1) {
					Color c = g.GetComponentsInChildren<Transform>()[2].renderer.material.color;c.a = .3f;
					g.GetComponentsInChildren<Transform>()[2].renderer.material.color= c;
				}
				
				
			}	
		}
	}
	
	#endregion
	void Start () {
		
		//Erstelle ein Directory, sofern es dieses noch nicht gibt...
		Directory.CreateDirectory(Application.dataPath+"/../levels/");
		
		//Graben nach allen technisch funktionierenden Levelns und diese in ein Array einlagern
		levels = Directory.GetFiles(Application.dataPath+"/../levels/", "*.txt");
		for(int i=0;i<levels.Length;i++) {
			levels[i] = Path.GetFileName(levels[i]); //Holen des reinen Dateinamens
			// Keyed by bare file name so levelCheck can compare with the host's names.
			// Hashtable.Add throws on a duplicate key.
			table.Add(levels[i],levels[i]); //Einlagerung in ein Table "Text;Text"
		}
	}
	public void JoinServer() {
		// The port must match the one in ServerInit.StartServer.
		Network.Connect(Client_UserHandling.SERVER_IP,25000);
	}
	
	void OnConnectedToServer() {
		playerAvatar.SetActive(true);
	}
	
	
	[RPC]
	public void levelCheck(string levels) {
		//Der Client durchsucht seine Verzeichnisse ob er den vom Server genannten Level-Dateien besitzt.
		//falls nicht können diese hier abgeholt werden - sofern diese bereits von einem Client geliefert
		//wurden auf dem Server
		
		string[] levelnamen = levels.Split(';');
		
		// Missing names are joined with ';'. The result is empty when nothing is missing, and
		// levelFehlen on the host then sends nothing.
		string levelsfehlen = string.Empty;
		for(int i=0;i<levelnamen.Length;i++) {
			//Exisisiert der vom Server genannte Level in dem Array / Table, so braucht dieser nicht abgeholt zu werden
			if(!table.Contains(levelnamen[i])) {
				levelsfehlen += levelnamen[i]+";";
			}
		}
		// On a client, connections[0] is the host. This player is sent along so the host knows
		// where to send the files.
		levelsfehlen = levelsfehlen.TrimEnd(';');
		
		//Mitteilen an den Server, dass dieser Level einliefern soll...
		
		networkView.RPC("levelFehlen", Network.connections[0], levelsfehlen, Network.player);
	}
	
	[RPC]
	public void erhalteLevel(string dateiinhalt, string levelname) {
		// The name comes from the host. The file is dropped when levelPfad returns null.
		string ziel = levelPfad(Application.dataPath+"/../levels/", levelname);
		if(ziel == null) {
			return;
		}
		td.WriteFile(ziel,dateiinhalt);
	}
	
	/// <summary>
	/// Liefert den vollständigen Pfad der Level-Datei, sofern diese im Level-Verzeichnis liegt, sonst null
	/// </summary>
	private static string levelPfad(string basis, string levelname) {
		// Example: "a.txt" resolves to the full levels folder path plus "a.txt" and is returned.
		// "../a.txt" resolves above the folder and gives null.
		if(string.IsNullOrEmpty(levelname)) {
			return null;
		}
		string ordner = Path.GetFullPath(basis);
		// The trailing separator keeps a sibling folder such as "levels2" from passing the prefix
		// test. The length test rejects a name that resolves to the folder itself.
		if(!ordner.EndsWith(Path.DirectorySeparatorChar.ToString())) {
			ordner += Path.DirectorySeparatorChar;
		}
		string ziel = Path.GetFullPath(Path.Combine(ordner, levelname));
		if(!ziel.StartsWith(ordner, StringComparison.Ordinal) || ziel.Length <= ordner.Length) {
			return null;
		}
		return ziel;
	}
}
