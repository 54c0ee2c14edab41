using UnityEngine;
using System.Collections;
using System.IO;
using System;

/// <summary>
/// Host side of the lobby: lists local levels, keeps the player table, sends missing level files
/// and starts the round.
/// </summary>
public class ServerInit : MonoBehaviour
{
	
	private bool running = false;
    private const string typeName = "ichBinTotalEinzigartig";
    private const string gameName = "BombermanClone";
	
	//server_controls
	public tk2dTextMesh theip;
	public tk2dTextMesh verbunden;
	public tk2dUITextInput rundenProLevel;
	
	
	//Hält die vorhandenen Level auf den Server vor
	private string[] levels;
	
	//Hält zu Beginn die Level-Namen vom Client_UserHandling ausgewahlt vor, um die entsprechenden Datein vom Client zu laden...
	private string levelNames = string.Empty;
	
	public GameObject playerAvatar;
	
	
	public tk2dUIDropDownMenu SpielModus; //Normal; BObomb roulette
	
	
	public GameObject spielerVerwaltung;
    public tk2dUIDropDownMenu levelauswahl; //levels in levels dir
    public tk2dUIDropDownMenu umgebung; //Schloss, dorf, friedhof
	
	public tk2dUIScrollbar scrollbar;
	public tk2dUIToggleButton bombenWetter;
	public tk2dUIToggleButton bombenGeschenk;
	
	TextDatei td = new TextDatei();

    #region Setze neue Spielvariante
	
	/// <summary>
	/// Acts only on the host. It needs more than one table entry, and starts only when every entry
	/// is ready "J" and has an avatar.
	/// </summary>
	public void starteSpiel() {
        if(Network.isServer) { //falls machtlos...
			Hashtable table = spielerVerwaltung.GetComponent<Server_UserHandling>().userList;
	      	if(  table.Count > 1 &&  true ) { //Spieler größer eins & bereit

                // int.Parse throws on non-numeric text in the rounds field, and the start is
                // abandoned.
                Client_UserHandling.LEVELPRORUNDE = int.Parse(rundenProLevel.Text);
                
                bool check = true;
				//teste, ob alle Spieler bereit sind
				ConnectedPlayer connect;
				foreach(string key in table.Keys) {
					connect = (ConnectedPlayer)table[key];
					check &= connect.ready == "J" && connect.avatar != string.Empty;
				}
			
               //Spielmodus holen:
                Client_UserHandling.PLAY_MODE = SpielModus.ItemList.FindIndex(modus => modus == SpielModus.SelectedItem);
                Client_UserHandling.CURRENT_LEVEL = levelauswahl.SelectedItem;
	    		if(check) { //alle sind bereit...    
				
					//write playflags
					Client_UserHandling.PLAYMODE_BOMBWEATHER = bombenWetter.IsOn;
					Client_UserHandling.PLAYMODE_DROP_BOMB_AFTER_DEATH = bombenGeschenk.IsOn;
			        
					Client_UserHandling.SPIEL_LEVEL = umgebung.SelectedItem;
					// For example, "Dorf" becomes the scene name "main_dorf".
					Client_UserHandling.SPIEL_LEVEL = "main_"+Client_UserHandling.SPIEL_LEVEL.ToLower();
					
					// Sent before ClientLadeLevel so that clients hold the variant before they
					// load "main".
					networkView.RPC("Client_SetzeSpielVariante",RPCMode.All,Client_UserHandling.PLAYMODE_DROP_BOMB_AFTER_DEATH,Client_UserHandling.PLAYMODE_BOMBWEATHER, Client_UserHandling.SPIEL_LEVEL);
					
					// SPIEL_LEVEL 
					string daten = string.Empty;
					// Payload example: "a.txt:p1,MicroMale,ip1;p2,MicroFemale,ip2".
					daten = Client_UserHandling.CURRENT_LEVEL+":";
					foreach(string key in table.Keys) {
						connect = (ConnectedPlayer)table[key];
						daten += connect.nick+","+connect.avatar+","+connect.ip+";";
					}
					daten = daten.TrimEnd(';');
					// Takes only the text between the first and second ':', so nicks and level
					// names must contain no ':'.
					Client_UserHandling.MITSPIELER = daten.Split(':')[1];
					
                    networkView.RPC("ClientLadeLevel", RPCMode.Others, daten);
					LoadLevel.RUNDE = Client_UserHandling.LEVELPRORUNDE;
					// Inverse of the mapping in Start. A scrollbar value of 0.25 gives a drop
					// chance of 75.
					Client_UserHandling.WAHRSCHEINLICHKEIT_DROP = 100-(int)(scrollbar.Value*100);
                	Application.LoadLevel("main");
	    		} 
        	} 
		} 
	}
	
	[RPC]
	public void Client_SetzeSpielVariante(bool bombeTot, bool bombenwetter, string umgebung) {
		Client_UserHandling.PLAYMODE_DROP_BOMB_AFTER_DEATH = bombeTot;
		Client_UserHandling.PLAYMODE_BOMBWEATHER = bombenwetter;
		Client_UserHandling.SPIEL_LEVEL = umgebung;
	}
    #endregion
  	#region Client - Server Set Player

  	public void aktualisiereSpielerListe() {
		Hashtable table = spielerVerwaltung.GetComponent<Server_UserHandling>().userList;
    	string daten = string.Empty;
    	foreach(string key in table.Keys) {
			ConnectedPlayer connect = (ConnectedPlayer)table[key];
        	// Carries the ready flag in the third field, not the IP. The format is read by
        	// ClientInit.aktualisiereSpieler.
        	daten += connect.nick+","+connect.avatar+","+connect.ready+";";
		}
    	daten = daten.TrimEnd(';');
    	networkView.RPC("aktualisiereSpieler", RPCMode.All, daten);
	}
  
  	public void setzeSpieler(string nick, string avatar, string ready, string ip) {
		
		Hashtable table = spielerVerwaltung.GetComponent<Server_UserHandling>().userList;
		
		string IPString = ip;
		// An empty IP falls back to the host's own address.
		if( ip == string.Empty ) {
				IPString = Network.player.ipAddress;
		}
		
		// Precondition: the entry must already exist from addPlayer. A missing key gives null
		// here.
		ConnectedPlayer c = (ConnectedPlayer)table[IPString];
		
		c.avatar = avatar;
        c.nick = nick;
        c.ready = ready;
		// Only the host's own entry is marked as having the level.
		c.levelGeladen = ip == Network.player.ipAddress ? "J" : "N" ; //Server besitzt immer den Level
			
		table[IPString] = c;
		aktualisiereSpielerListe();
	}
	[RPC]
	public void setzeSpielerServer(string nick, string avatar, string ready, NetworkMessageInfo info) {
        // The entry is keyed by the sender's IP, so two clients with the same IP share one entry.
        setzeSpieler(nick, avatar, ready, info.sender.ipAddress);
    }
	
	#endregion
	
	
	void OnServerInitialized() {
		playerAvatar.SetActive(true);
		// The player table survives the switch to the main scene.
		DontDestroyOnLoad(spielerVerwaltung);
		// Host entry: empty nick and avatar, ready and level loaded both "J".
		spielerVerwaltung.GetComponent<Server_UserHandling>().addPlayer(Network.player.ipAddress,string.Empty, string.Empty,"J", "J"); //LevelLoaded = J zusetzen...
	}
	
	void Start () {
		
		
		//Nipmodi erstellen:
        SpielModus.ItemList.Add("Normal");
        SpielModus.ItemList.Add("Bomb-Roulette");
        SpielModus.UpdateList();

        //Umgebung erzeugen:
        umgebung.ItemList.Add("Schloss");
        umgebung.ItemList.Add("Friedhof");
        umgebung.ItemList.Add("Dorf");
        umgebung.UpdateList();
		
		//Update rundenzahl:
		rundenProLevel.Text = Client_UserHandling.LEVELPRORUNDE + string.Empty;
		
		// A drop chance of 75 gives a scrollbar value of 0.25.
		scrollbar.Value = (100-Client_UserHandling.WAHRSCHEINLICHKEIT_DROP)/100f;
		
		//BombenWetter / Bombengeschenk:
		bombenWetter.IsOn = Client_UserHandling.PLAYMODE_BOMBWEATHER;
		bombenGeschenk.IsOn = Client_UserHandling.PLAYMODE_DROP_BOMB_AFTER_DEATH;
		
		levelNames = string.Empty;
		
		//Lade die Levelnamen in das Array:
		levels = Directory.GetFiles(Application.dataPath+"/../levels/", "*.txt");
		for(int i=0;i<levels.Length;i++) {
			levels[i] = Path.GetFileName(levels[i]); //Holen des reinen Dateinamens
			levelauswahl.ItemList.Add(levels[i]);
			
		}
		
		levelauswahl.UpdateList();
		
		// Bare file names joined with ';', for example "a.txt;b.txt", sent to each joining client
		// in levelCheck.
		for(int i=0;i<levels.Length;i++) {
			levelNames += levels[i] + ";";	
		}
		
		levelNames = levelNames.TrimEnd(';');
		
		theip.text = Network.player.ipAddress;
	}
	
	
	void OnPlayerConnected(NetworkPlayer player) {
		// Counts connected clients only, not the host.
		verbunden.text = Network.connections.Length+string.Empty;
		// New clients start as not ready and without the level. An IP already listed shares one entry.
		spielerVerwaltung.GetComponent<Server_UserHandling>().addPlayer(player.ipAddress, string.Empty, string.Empty, "N","N");
        //Prüfung auf Level auf dem Client - ist der Level noch nicht vorhanden, wird er von diesen geholt
        networkView.RPC("levelCheck", player, levelNames);
		aktualisiereSpielerListe();
	}
	
	
	
	[RPC]
	void levelFehlen(string levels, NetworkPlayer player) {
		// An empty string means the client already has every level.
		if(levels != string.Empty) { //falls mindestens einer fehlt...  wird der fehlende level geholt:
		
			//lade alle Dateien und als RPC  jeweils einzeln nochmal auf den Client, da der Client noch nicht verbunden ist und man packete im Moment des OnClientConnected nicht initialisieren lassen möchte (fehlt mir noch die Erfahrung zu...)
			
			string[] lev = levels.Split(';');
			for(int i=0;i<lev.Length;i++) {
				
				// Names come from the client. Any that are empty or resolve outside the levels
				// folder are skipped.
				string pfad = levelPfad(Application.dataPath+"/../levels/", lev[i]);
				if(pfad == null) {
					continue;
				}
				// Each file goes as its own RPC together with its name.
				string dateiinhalt = td.ReadFile(pfad); //speichert den entsprechenden Dateninhalt ab...
				networkView.RPC("erhalteLevel", player ,dateiinhalt,lev[i]);
			}
		}
	} 
	
	/// <summary>
	/// Liefert den vollständigen Pfad der Level-Datei, sofern diese im Level-Verzeichnis liegt, sonst null
	/// </summary>
	private static string levelPfad(string basis, string levelname) {
		if(string.IsNullOrEmpty(levelname)) {
			return null;
		}
		string ordner = Path.GetFullPath(basis);
		if(!ordner.EndsWith(Path.DirectorySeparatorChar.ToString())) {
			ordner += Path.DirectorySeparatorChar;
		}
		string ziel = Path.GetFullPath(Path.Combine(ordner, levelname));
		if(!ziel.StartsWith(ordner, StringComparison.Ordinal) || ziel.Length <= ordner.Length) {
			return null;
		}
		return ziel;
	}
	
	void OnPlayerDisconnected(NetworkPlayer player) {
		spielerVerwaltung.GetComponent<Server_UserHandling>().deletePlayer(player.ipAddress);
		aktualisiereSpielerListe();
		Network.CloseConnection(player,false);
		
		// The count is read 0.5 s after CloseConnection rather than at once.
		StartCoroutine("lateplayerCountUpdate");
	}
	System.Collections.IEnumerator lateplayerCountUpdate() {
		yield return new WaitForSeconds(0.5f);
		verbunden.text = Network.connections.Length+string.Empty;	
	}
    public void StartServer() {
        // Up to 8 clients on port 25000, the port JoinServer uses, with no NAT punchthrough.
        if (!Network.isServer) {
            Network.InitializeServer(8, 25000, false);
			Client_UserHandling.READY = "J";
			//Zu sich selber ready senden:
			
			setzeSpieler(Client_UserHandling.NICK,Client_UserHandling.AVATAR, "J", Network.player.ipAddress);
			
        }
    }
}
