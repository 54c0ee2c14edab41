using System.Linq;
using UnityEngine;

/// <summary>
/// Builds each scene that the game loads by name, in its plainest form (the scene files are not part of the code).
/// </summary>
public static class Scenes {
	public static void Register() {
		Engine.scenes["splash"] = Splash;
		Engine.scenes["demo"] = () => O("Demo").AddComponent<demo_wait>();
		Engine.scenes["main"] = Runde;
		Engine.scenes["main_single"] = Runde;
		Engine.scenes["spielwahl"] = Spielwahl;
		Engine.scenes["PlayerDef"] = Lobby;
		Engine.scenes["singlePlayer_spielerwahl"] = Spielerwahl;
		Engine.scenes["levelUebersicht"] = () => { Werbung(); O("Controller").AddComponent<InputControl>(); };
	}

	// An object at a local position under a parent.
	static GameObject O(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged") {
		var g = new GameObject(name) { tag = tag };
		if (parent) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static GameObject Box(string name, float x, float z, string tag) {
		var g = O(name, null, x, 0.5f, z, tag);
		g.AddComponent<Collider>();
		return g;
	}

	static GameObject Bombe(string name, GameObject feuer) {
		var b = Engine.Prefab(O(name, null, 0, 0, 0, "DynamischeElemente"));
		b.AddComponent<Collider>();
		b.AddComponent<AudioSource>();
		b.AddComponent<NetworkView>();
		b.AddComponent<BombScript>().exploPrefab = feuer;
		return b;
	}

	static void Werbung() {
		var w = O("Werbung");
		w.AddComponent<ZeigeWerbung>().wergbung = w.AddComponent<AdmobVNTIS>();
	}

	/// <summary>
	/// A round: the arena's cells are x -10..10 and z -7..7 (centres at .5), walls on the edge cells. The touch
	/// buttons sit before a UI camera; on the 1280x720 screen: up 136 216, down 136 72, left 64 144, right 208 144.
	/// </summary>
	static void Runde() {
		var grid = Kamera(10);
		var laden = GameObject.Find("Main Camera").AddComponent<LoadLevel>();
		laden.grid = grid;
		for (int x = -10; x < 10; x++)
			for (int z = -7; z < 7; z++)
				if (x == -10 || x == 9 || z == -7 || z == 6) Box("Wand", x + 0.5f, z + 0.5f, "FixeElemente");
		foreach (var (x, z) in new[] { (-2.5f, -3.5f), (0.5f, 0.5f), (3.5f, 2.5f), (5.5f, -2.5f) }) Box("Kiste", x, z, "DynamischeElemente");
		var feuer = Engine.Prefab(O("Feuer"));

		var uhr = O("TimeOver", null, 0, 5, 0).AddComponent<TimeOver>();
		uhr.gameObject.AddComponent<NetworkView>();
		uhr.grid = grid;
		uhr.zeitCounter = O("Zeit", uhr.gameObject).AddComponent<tk2dTextMesh>();
		uhr.DropObj = Engine.Prefab(O("Stein", null, 0, 0, 0, "FixeElemente"));
		uhr.DropObj.AddComponent<Collider>();
		uhr.DropObj.AddComponent<SteinInPosition>();
		uhr.DropObj.AddComponent<Rigidbody>();
		O("Puff", uhr.DropObj).SetActive(false);
		uhr.DropBomb = Bombe("BombeWetter", feuer);
		laden.timeOver = uhr;

		var spieler = O("Player", null, -8.5f, 0.5f, -5.5f, "Player");
		O("Koerper", spieler).AddComponent<Collider>();
		spieler.AddComponent<Rigidbody>();
		var modell = O("Modell", spieler);
		modell.AddComponent<Animator>();
		modell.AddComponent<AnimTriggers>().walkOnStart = true;
		var player = spieler.AddComponent<Player>();
		player.grid = grid;
		player.bombe = Bombe("Bombe", feuer);
		player.steuerung = O("Steuerung").AddComponent<VirtualController>();
		var ui = O("UICamera", null, 100, 0, -10).AddComponent<Camera>();
		string[] tasten = { "Hoch", "Runter", "Links", "Rechts" };
		float[] tx = { 93, 93, 92, 94 }, ty = { -2, -4, -3, -3 };
		for (int i = 0; i < 4; i++) {
			var taste = O(tasten[i], null, tx[i], ty[i], 0);
			taste.AddComponent<BoxCollider>();
			var move = taste.AddComponent<VirtualControllerMove>();
			move.sendeGobj = player.steuerung.gameObject;
			move.value = i;
			move.mycam = ui;
		}

		foreach (var (name, x, z) in new[] { ("Portal1", -4.5f, -5.5f), ("Portal2", 6.5f, 4.5f) }) {
			var pad = O(name, null, x, 0, z, "Transporter");
			var tor = O("Tor", pad);
			tor.AddComponent<Collider>();
			var effekt = O("Effekt", pad);
			effekt.SetActive(false);
			tor.AddComponent<Transporter>().animation = effekt;
		}

		// The enemies, one of each type that the loader reads from enemySettings, stand under one parent, as
		// Transporter reads a colliding object's parent.
		var beam = Engine.Prefab(O("Beam"));
		var feinde = O("Feinde");
		feinde.AddComponent<FeindEigenschaftLaden>();
		Vector3[] orte = { new Vector3(4.5f, 0.5f, -5.5f), new Vector3(-6.5f, 0.5f, 3.5f), new Vector3(-1.5f, 0.5f, -1.5f),
			new Vector3(1.5f, 0.5f, 4.5f), new Vector3(-8.5f, 0.5f, 5.5f), new Vector3(7.5f, 0.5f, -0.5f) };
		feinde.AddComponent<FeindeSetzen>().setze = liste => {
			for (int i = 0; i < liste.Count; i++) {
				var typ = (myEnemySettings)liste[i];
				var ort = orte[i % orte.Length];
				var feind = O(typ.name, feinde, ort.x, ort.y, ort.z, "Feind");
				feind.AddComponent<Collider>();
				feind.AddComponent<Rigidbody>();
				O("Modell", feind);
				O("Schatten", feind);
				// Its path finder first: FeindScript looks it up when it wakes.
				feind.AddComponent<FeindFGehtZuSpieler>().player = spieler.transform;
				feind.AddComponent<FeindScript>().grid = grid;
				var art = feind.AddComponent<FeindEigenschaften>();
				art.gfx_held = O("gfx_held", feind);
				art.gfx_feigling = O("gfx_feigling", feind);
				art.gfx_held.SetActive(false);
				art.gfx_feigling.SetActive(false);
				art.animation_beam = beam;
				art.HELD = typ.held;
				art.FEIGLING = typ.feigling;
				art.GEIST = typ.geist;
				art.TELEPORTIEREN = typ.teleportieren;
				art.ERWACHEN = typ.erwachen;
				art.KAMIKAZE = typ.kamikaze;
			}
		};

		var wald = O("Wald").AddComponent<WaldBlitz>();
		wald.blitz = Engine.Prefab(O("Blitz"));
		wald.licht = O("Licht").AddComponent<Light>();
		wald.licht.intensity = 0.55f;
		wald.audioblitz = wald.gameObject.AddComponent<AudioSource>();
		Werbung();
		Netz();
	}

	// Who leaves: the host drops a leaving client's objects; a client whose host goes returns to the lobby.
	static void Netz() {
		var netz = O("Netz");
		netz.AddComponent<Client_Closed>();
		netz.AddComponent<ServerClosed>();
	}

	static T Feld<T>(string name, GameObject parent = null) where T : Component, new() { return O(name, parent).AddComponent<T>(); }

	/// <summary>The multiplayer lobby: nick, address, the host's settings, the avatars and the ready checkbox.</summary>
	static void Lobby() {
		var controller = O("Controller");
		var eingabe = controller.AddComponent<InputController>();
		eingabe.ip = Feld<tk2dUITextInput>("IP");
		eingabe.nick = Feld<tk2dUITextInput>("Nick");
		var client = controller.AddComponent<ClientInit>();
		var server = controller.AddComponent<ServerInit>();
		controller.AddComponent<NetworkView>();
		var avatare = O("Avatare");
		client.playerAvatar = server.playerAvatar = client.avatareAuswahlen = avatare;
		client.shader = new Shader();
		client.spielerNamen = Engine.Prefab(O("Name"));
		Feld<tk2dTextMesh>("TextMesh", client.spielerNamen);
		O("Sprite", client.spielerNamen).AddComponent<Renderer>();
		foreach (var (name, x) in new[] { ("MicroMale", -2f), ("MicroFemale", 2f) }) {
			var avatar = O(name, avatare, x);
			avatar.AddComponent<Renderer>();
			avatar.AddComponent<WahleSpieler>().controller = controller;
			O("Koerper", avatar);
			// The ring that fades when the avatar is taken: ClientInit clears the fade on what is named like an avatar.
			O(name, avatar).AddComponent<Renderer>();
		}
		server.theip = Feld<tk2dTextMesh>("Adresse");
		server.verbunden = Feld<tk2dTextMesh>("Verbunden");
		server.rundenProLevel = Feld<tk2dUITextInput>("Runden");
		server.SpielModus = Feld<tk2dUIDropDownMenu>("Modus");
		server.levelauswahl = Feld<tk2dUIDropDownMenu>("Level");
		server.umgebung = Feld<tk2dUIDropDownMenu>("Umgebung");
		server.scrollbar = Feld<tk2dUIScrollbar>("Wahrscheinlichkeit");
		server.bombenWetter = Feld<tk2dUIToggleButton>("BombenWetter");
		server.bombenGeschenk = Feld<tk2dUIToggleButton>("BombenGeschenk");
		server.spielerVerwaltung = Feld<Server_UserHandling>("spielerVerwaltung").gameObject;
		var bereit = Feld<tk2dUIToggleButton>("CheckboxControl");
		bereit.sendMessageTarget = controller;
		bereit.SendMessageOnToggleMethodName = "clientBereit";
		Netz();
	}

	// The camera that the bombs' sound comes from, and the grid, from -breite to breite in x.
	static GFGrid Kamera(float breite) {
		var cam = O("Main Camera", null, 0, 15, 0, "MainCamera");
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		cam.AddComponent<Camera>();
		cam.AddComponent<PlayMySound>();
		cam.AddComponent<NetworkView>();
		O("Explosion", cam).AddComponent<AudioSource>().clip = new AudioClip();
		var grid = O("Grid").AddComponent<GFGrid>();
		grid.size = new Vector3(breite, 1, 7);
		return grid;
	}

	/// <summary>The main menu: the Controller's buttons, the save slots (SpielStand), version, ads, texts, intro.</summary>
	static void Spielwahl() {
		var stand = O("SpielStand");
		stand.AddComponent<Animation>();
		var slots = stand.AddComponent<SpielStand>();
		for (int i = 0; i < 3; i++) slots.slots[i] = Feld<tk2dTextMesh>("Slot" + i, stand);
		stand.SetActive(false);
		O("Controller").AddComponent<InputControl>().spielStand = stand;
		var version = O("Version");
		version.AddComponent<Version>().ausgabe = version.AddComponent<tk2dTextMesh>();
		Werbung();
		string[] tasten = { "Einzelspieler", "Mehrspieler", "Credits", "Einstellungen", "Beenden" };
		string[] keys = { "menu_single", "menu_multi", "menu_credits", "menu_settings", "menu_exit" };
		O("GUI").AddComponent<CD_GUILManager>().VisualText = tasten.Select((t, i) =>
			new TextMeshHandler { toolkit2DTextMesh = Feld<tk2dTextMesh>(t), key = keys[i], active = true }).ToArray();
		var intro = O("Intro").AddComponent<NameIntro>();
		intro.bomb = O("IntroBombe", intro.gameObject);
		intro.n = O("N", intro.gameObject);
		intro.run = O("Lauf", intro.gameObject);
		intro.run.AddComponent<Animation>();
		intro.run.AddComponent<iTweenEvent>();
		intro.explosion = new[] { O("Knall0", intro.gameObject), O("Knall1", intro.gameObject), O("Knall2", intro.gameObject) };
		foreach (var g in intro.explosion.Concat(new[] { intro.bomb, intro.n })) g.SetActive(false);
	}

	/// <summary>The single player's character choice, with bomb rain and its animated extras.</summary>
	static void Spielerwahl() {
		var grid = Kamera(11);
		var weiter = O("Weiter");
		weiter.AddComponent<InputControl>();
		weiter.SetActive(false);
		var auswahl = O("Auswahl");
		foreach (var (name, x) in new[] { ("Bomberman", -3f), ("Bomberfrau", 0f), ("Bomberkind", 3f) }) {
			var figur = O(name, auswahl, x, 0, 0, "Player");
			figur.AddComponent<Animator>();
			figur.AddComponent<AudioSource>();
			O("Koerper", figur);
			O("Ring", figur).AddComponent<Renderer>();
			var wahl = figur.AddComponent<WahleSpieler>();
			wahl.singlePlayer = true;
			wahl.controller = weiter;
		}
		auswahl.AddComponent<SpielerWahlIde>();
		var regen = O("Regen", null, 0, 5, 0);
		var uhr = regen.AddComponent<TimeOver>();
		uhr.grid = grid;
		uhr.DropBomb = Bombe("BombeRegen", Engine.Prefab(O("Feuer")));
		regen.AddComponent<BombenRegen>();
		var maedchen = O("Maedchen", null, -6, 0.5f, -3).AddComponent<madchenlauft>();
		maedchen.Bombe = Bombe("Bombe", Engine.Prefab(O("Feuer")));
		var modell = O("Modell", maedchen.gameObject);
		modell.AddComponent<Animator>();
		modell.AddComponent<AnimTriggers>().runOnStart = true;
		var wahl2 = O("Wahl").AddComponent<Wahl>();
		wahl2.gameObject.AddComponent<Animation>();
		wahl2.manim = O("Taucher");
		wahl2.manim2 = O("Welle");
		wahl2.manim.SetActive(false);
		wahl2.manim2.SetActive(false);
	}

	static void Splash() {
		var logo = O("Logo");
		logo.AddComponent<SpriteRenderer>();
		logo.AddComponent<SplashLogoResize>();
	}
}

/// <summary>The host's part in a round: once the FeindEigenschaftLaden beside it has read the enemy types, the scene's enemies are made from them.</summary>
class FeindeSetzen : MonoBehaviour {
	internal System.Action<System.Collections.ArrayList> setze;
	void Start() { setze(GetComponent<FeindEigenschaftLaden>().liste); }
}
