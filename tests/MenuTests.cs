/*
 * Drives the menu scenes by sending their button methods as messages and stepping once, then
 * checks the loaded level name and the texts and objects that the scene shows. Save slots are
 * followed from the slot texts through to the level_index lines in PlayerPrefs.txt under the data
 * folder. Further tests cover the character choice, the bomb rain, the ad banner per scene, and
 * behaviours that animation events and Start calls run in three scenes.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : TestBase {
	/// <summary>
	/// The step after the message lets a scene load or a Start run before the caller asserts.
	/// </summary>
	static void Klick(string name, string methode) { GameObject.Find(name).SendMessage(methode); Engine.Step(); }
	/// <summary>
	/// Reads the texts of Slot0, Slot1 and Slot2 in that order.
	/// </summary>
	static string[] Slots() { return Enumerable.Range(0, 3).Select(i => Find<tk2dTextMesh>("Slot" + i).text).ToArray(); }

	[Fact]
	public void MenuButtonsLoadTheirScenesAndSaveSlotsAreLoadedStartedAndDeleted() {
		// Each button is tried from a fresh spielwahl scene, since each click leaves that scene.
		foreach (var (knopf, szene) in new[] { ("zeigeCredits", "credits"), ("loadSettings", "game_settings"), ("startMultyPlayer", "PlayerDef"), ("ladeSpielWahl", "spielwahl") }) {
			Load("spielwahl");
			Klick("Controller", knopf);
			Assert.Equal(szene, Application.loadedLevelName);
		}
		Klick("Controller", "startSinglePlayer");
		Assert.Equal("Exit", Find<tk2dTextMesh>("Beenden").text);
		Assert.True(GameObject.Find("SpielStand").animation.isPlaying);
		Assert.Equal(new[] { "Empty slot", "Empty slot", "Empty slot" }, Slots());
		Klick("Controller", "ladeSpielStand_1");
		Assert.Equal("singlePlayer_spielerwahl", Application.loadedLevelName);
		GameObject.Find("Bomberfrau").SendMessage("OnMouseUp");
		Klick("Weiter", "ladeSinglePlayerUebersicht");
		Assert.Equal("levelUebersicht", Application.loadedLevelName);
		// Saving the choice for slot 1 writes level_index1=0, which later shows as "Level 1";
		// deleting the slot writes -1 and shows "Empty slot".
		Assert.Contains("level_index1=0", File.ReadAllLines(Path.Combine(data, "PlayerPrefs.txt")));
		Load("spielwahl");
		// With a save present, the same slot button goes straight to the level overview.
		Klick("Controller", "ladeSpielStand_1");
		Assert.Equal("levelUebersicht", Application.loadedLevelName);
		Load("spielwahl");
		Klick("Controller", "startSinglePlayer");
		Assert.Equal("Level 1", Slots()[1]);
		Klick("Controller", "loesche_1");
		Assert.Equal("Empty slot", Slots()[1]);
		Assert.Contains("level_index1=-1", File.ReadAllLines(Path.Combine(data, "PlayerPrefs.txt")));
		Klick("Controller", "exitGame");
		Assert.True(Application.quit);
	}

	[Fact]
	public void PickedCharacterGrowsPlaysAndShowsTheControllerButAFadedOneCannotBePicked() {
		Load("singlePlayer_spielerwahl");
		var frau = GameObject.Find("Bomberfrau");
		var kind = GameObject.Find("Bomberkind");
		frau.SendMessage("OnMouseUp");
		Assert.Equal("Bomberfrau", SinglePlayerInit.AVATAR);
		Assert.Equal(1.5f, frau.transform.localScale.x);
		Assert.Equal(1, frau.audio.plays);
		Assert.True(GameObject.Find("Weiter"));
		// A ring alpha of 0.3 marks Bomberkind as faded, so the click neither picks it nor scales
		// it.
		kind.transform.FindChild("Ring").renderer.material.color = new Color(1, 1, 1, 0.3f);
		kind.SendMessage("OnMouseUp");
		Assert.Equal("Bomberfrau", SinglePlayerInit.AVATAR);
		Assert.Equal(1, kind.transform.localScale.x);
	}

	[Fact]
	public void BombsRainOnTheCharacterChoiceAndExplodeAfterThreeSeconds() {
		Load("singlePlayer_spielerwahl");
		Engine.Run(1.2f);
		var bombe = GameObject.Find("BombeRegen(Clone)");
		// The falling bomb has landed on the floor height 0.5 within 1.2 seconds.
		Assert.Equal(0.5f, bombe.transform.position.y, 3);
		Engine.Run(3);
		Assert.False(bombe);
		Assert.True(GameObject.Find("Feuer(Clone)"));
		Assert.True(GameObject.Find("Explosion").audio.shots > 0);
	}

	[Fact]
	public void BannerShowsInTheLevelOverviewOnlyAndHidesInTheMenuAndTheRound() {
		// Each tuple gives a scene, the time to run and whether the banner should show; the flag
		// is first set the other way, so only the scene's code can make it match.
		foreach (var (szene, zeit, gezeigt) in new[] { ("levelUebersicht", 0.2f, true), ("spielwahl", 1.1f, false), ("main_single", 10.1f, false) }) {
			Load(szene);
			var werbung = Find<AdmobVNTIS>("Werbung");
			werbung.bannerShown = !gezeigt;
			Engine.Run(zeit);
			Assert.Equal(gezeigt, werbung.bannerShown);
		}
	}

	[Fact]
	public void SceneLifeRunsFromStartsAndAnimationEvents() {
		Load("singlePlayer_spielerwahl");
		Object.Destroy(GameObject.Find("Regen"));
		var lauf = GameObject.Find("Modell").transform;
		var wahl = GameObject.Find("Wahl");
		Engine.Step();
		// One step sets the walker's Speed to 1 and its model's local y to -0.5.
		Assert.Equal((1f, -0.5f), (lauf.GetComponent<Animator>().GetFloat("Speed"), lauf.localPosition.y));
		Assert.True(wahl.animation.isPlaying);
		lauf.SendMessage("doJump", 0f);
		Assert.Equal("Fall", lauf.GetComponent<Animator>().state);
		wahl.SendMessage("eintauchen");
		wahl.SendMessage("doPlay");
		Assert.True(GameObject.Find("Welle") && GameObject.Find("Taucher"));
		Assert.Single(GameObject.FindGameObjectsWithTag("Player"), g => g.GetComponent<Animator>().GetBool("Wave"));
		var maedchen = GameObject.Find("Maedchen");
		maedchen.SendMessage("stop");
		Assert.Equal(0, lauf.GetComponent<Animator>().GetFloat("Speed"));
		maedchen.SendMessage("setzeBombe");
		// The explosion sound comes between 1.9 and 2.1 seconds after setzeBombe.
		Engine.Run(1.9f);
		Assert.Equal(0, GameObject.Find("Explosion").audio.shots);
		Engine.Run(0.2f);
		Assert.Equal(1, GameObject.Find("Explosion").audio.shots);

		Load("main_single");
		var licht = Find<Light>("Licht");
		var geht = GameObject.Find("Player").transform.FindChild("Modell");
		Engine.Run(1.3f);
		Assert.Equal((0.2f, 0f), (geht.GetComponent<Animator>().GetFloat("Speed"), geht.localPosition.y));
		Assert.Equal(0.1f, licht.intensity);
		Assert.True(GameObject.Find("Blitz(Clone)"));
		Engine.Run(4.1f);
		Assert.Equal(0, licht.intensity);
		int fehler = Debug.errors;
		// An AnimTriggers on an object with nothing else attached gets doSome and must log no
		// error.
		new GameObject("ohne").AddComponent<AnimTriggers>().SendMessage("doSome", 1f);
		Assert.Equal(fehler, Debug.errors);

		Load("spielwahl");
		var intro = GameObject.Find("Intro");
		intro.SendMessage("zeigeRun");
		intro.SendMessage("zeigeBombe");
		intro.SendMessage("explostion");
		var run = GameObject.Find("Lauf");
		Assert.True(run.animation.isPlaying && run.GetComponent<iTweenEvent>().played);
		Assert.Equal(-12.79f, run.transform.position.x, 3);
		// Each of the five intro objects exists after the three intro messages.
		Assert.Equal(5, new[] { "IntroBombe", "N", "Knall0", "Knall1", "Knall2" }.Count(n => GameObject.Find(n)));
	}
}
