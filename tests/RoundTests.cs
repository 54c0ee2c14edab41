/*
 * Loads the single-player round without its Feind-tagged enemies and checks bombs, fire, kicks and
 * pokes, the clock, bomb weather, touch control and movement limits. Fire is read as the positions
 * of live Feuer(Clone) objects on cell centres at height 0.5. The tests make bombs either by
 * pressing for the player or by instantiating the player's bombe prefab on a cell. Timings are run
 * with Engine.Run, so each assertion brackets an event between two run spans.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : TestBase {
	Player player;

	public RoundTests() {
		SinglePlayerInit.SPIEL_ZEIT = 3;
		Client_UserHandling.PLAYMODE_BOMBWEATHER = false;
		Runde();
		player = Find<Player>("Player");
	}

	// The arena without its enemies, which would walk into the bombs here.
	static void Runde() {
		Load("main_single");
		Engine.Step();
		foreach (var feind in GameObject.FindGameObjectsWithTag("Feind")) Object.Destroy(feind);
		// In Unity, Destroy takes effect at the end of the frame, so a step follows before the
		// round is used.
		Engine.Step();
	}

	static Vector3[] Feuer() { return Engine.Live().Where(g => g.name == "Feuer(Clone)").Select(g => g.transform.position).ToArray(); }
	static GameObject[] Bomben() { return Engine.Live().Where(g => g.name == "Bombe(Clone)").ToArray(); }
	/// <summary>
	/// Instantiates the player's bombe prefab on cell (x, z) and steps once so that it starts.
	/// </summary>
	GameObject Bombe(float x, float z) {
		var b = (GameObject)Object.Instantiate(player.bombe, new Vector3(x, 0.5f, z), Quaternion.identity);
		Engine.Step();
		return b;
	}

	[Fact]
	public void BombTicksExplodesInACrossStoppedByWallsAndFreesTheAllowance() {
		var sound = GameObject.Find("Explosion").audio;
		Druecke(player);
		// A second press on the same cell lays no second bomb.
		Druecke(player);
		Assert.Single(Bomben());
		Assert.Equal(1, player.countBombs);
		// The bomb goes off between 2.5 and 3.5 seconds, and its sound plays once.
		Engine.Run(2.5f);
		Assert.Empty(Feuer());
		Engine.Run(1);
		Assert.Empty(Bomben());
		Assert.Equal(0, player.countBombs);
		Assert.Equal(1, sound.shots);
		// Walls left of and below the cell stop the rays; two cells right and up explode, and the bomb's own.
		Assert.Equal(5, Feuer().Length);
		Assert.Contains(new Vector3(-6.5f, 0.5f, -5.5f), Feuer());
		Assert.Contains(new Vector3(-8.5f, 0.5f, -3.5f), Feuer());
		Assert.DoesNotContain(new Vector3(-9.5f, 0.5f, -5.5f), Feuer());
	}

	[Fact]
	public void RayHitsTheFirstCrateAndStopsAndSetsOffABombInReach() {
		// With reach 3, the first bomb at (-4.5, -3.5) burns right to -2.5 but stops before -1.5.
		// The second bomb at (-4.5, -1.5) is two cells up, inside that reach, so it goes off with
		// the first.
		player.weiteBomben = 3;
		player.anzahlBomben = 2;
		player.transform.position = new Vector3(-4.5f, 0.5f, -3.5f);
		Druecke(player);
		player.transform.position = new Vector3(-4.5f, 0.5f, -1.5f);
		Engine.Run(1);
		Druecke(player);
		Engine.Run(2.2f);
		Assert.Contains(new Vector3(-2.5f, 0.5f, -3.5f), Feuer());
		Assert.DoesNotContain(new Vector3(-1.5f, 0.5f, -3.5f), Feuer());
		// The second bomb, two cells up, went off with the first.
		Assert.Empty(Bomben());
		Assert.Contains(new Vector3(-4.5f, 0.5f, 0.5f), Feuer());
		Assert.Equal(0, player.countBombs);
	}

	[Fact]
	public void KickFliesToTheNextCellOrExplodesAtAWallAndPokeSlidesUntilBlocked() {
		var kick = Bombe(0.5f, -2.5f);
		// Yaw 270 sends the bomb toward +x, so within 0.7 it lands on the next cell, 1.5.
		kick.SendMessage("kick_bomb", Quaternion.Euler(0, 270, 0));
		Engine.Run(0.7f);
		Assert.Equal(new Vector3(1.5f, 0.5f, -2.5f), kick.transform.position);

		// A kick from 8.5 toward +x meets the wall at once; the bomb explodes at x 8, half way to
		// the wall.
		var wand = Bombe(8.5f, -2.5f);
		wand.GetComponent<BombScript>().playerScript = player;
		wand.SendMessage("kick_bomb", Quaternion.Euler(0, 270, 0));
		Engine.Run(0.7f);
		Assert.False(wand);
		// It went off where it was, half way to the wall.
		Assert.Contains(new Vector3(8f, 0.5f, -2.5f), Feuer());

		// A left kick's top lies half way between its start and its target.
		var links = Bombe(-4.5f, -1.5f);
		links.SendMessage("kick_bomb", Quaternion.Euler(0, 90, 0));
		Engine.Run(0.3f);
		// At 0.3 the left kick is near its top, about x -5.0, between -4.5 and -5.5.
		Assert.InRange(links.transform.position.x, -5.01f, -4.6f);
		Engine.Run(0.4f);
		Assert.Equal(new Vector3(-5.5f, 0.5f, -1.5f), links.transform.position);

		var poke = Bombe(0.5f, -3.5f);
		// A poke slides on; from 0.5 toward -x it stops on -1.5, two cells on, once it is blocked.
		poke.SendMessage("poke_bomb", Quaternion.Euler(0, 90, 0));
		Engine.Run(1);
		Assert.Equal(new Vector3(-1.5f, 0.5f, -3.5f), poke.transform.position);
	}

	[Fact]
	public void BombSentPastTheZEdgeTurnsBackAsOnePastTheXEdgeDoes() {
		var x = Bombe(9.5f, 0.5f);
		var z = Bombe(0.5f, 6.5f);
		// Both bombs are sent outward from beyond the field's edge, and each ends one cell back
		// inside, at 8.5 and at 5.5.
		x.SendMessage("poke_bomb", Quaternion.Euler(0, 270, 0));
		z.SendMessage("poke_bomb", Quaternion.Euler(0, 180, 0));
		Engine.Run(1);
		Assert.Equal(new Vector3(8.5f, 0.5f, 0.5f), x.transform.position);
		Assert.Equal(new Vector3(0.5f, 0.5f, 5.5f), z.transform.position);
	}

	/// <summary>
	/// Counts the zeitUm messages that reach the camera.
	/// </summary>
	class Zeuge : MonoBehaviour { internal int gerufen; void zeitUm() { gerufen++; } }

	[Fact]
	public void ClockCountsDownThenBlocksFallOrTheCameraIsCalled() {
		var uhr = Find<TimeOver>("TimeOver");
		Engine.Step();
		Assert.Equal("180", uhr.zeitCounter.text);
		// With 2 left, three seconds later the counter reads "0" and the blocks start falling.
		uhr.spielzeit = 2;
		Engine.Run(3);
		Assert.Equal("0", uhr.zeitCounter.text);
		var bombe = Bombe(-8.5f, -6.5f);
		bombe.SendMessage("setzePlayer", player);
		Engine.Run(1.5f);
		var steine = Engine.Live().Where(g => g.name == "Stein(Clone)").ToList();
		Assert.True(steine.Count >= 2);
		// The first block lands on (-9.5, -6.5), and its Puff child is shown.
		Assert.Equal(new Vector3(-9.5f, 0.5f, -6.5f), steine[0].transform.position);
		Assert.True(steine[0].transform.FindChild("Puff").gameObject.activeSelf);
		// The second block landed on the bomb and set it off.
		Assert.False(bombe);
		Assert.Equal(0, player.countBombs);

		Runde();
		var zeuge = Camera.main.gameObject.AddComponent<Zeuge>();
		uhr = Find<TimeOver>("TimeOver");
		// With RufeCamFunktion set, time running out sends this method to the camera once and
		// drops no blocks.
		uhr.RufeCamFunktion = "zeitUm";
		Engine.Step();
		uhr.spielzeit = 0;
		Engine.Run(2.5f);
		Assert.Equal(1, zeuge.gerufen);
		Assert.DoesNotContain(Engine.Live(), g => g.name == "Stein(Clone)");
	}

	[Fact]
	public void BombWeatherDropsThreeSecondBombsOnFreeCells() {
		// Set before Runde so the loaded round sees it, and reset at the end for later tests.
		Client_UserHandling.PLAYMODE_BOMBWEATHER = true;
		Runde();
		Engine.Run(2.2f);
		var bombe = GameObject.Find("BombeWetter(Clone)");
		var pos = bombe.transform.position;
		Assert.Equal(0.5f, Mathf.Abs(pos.x % 1), 3);
		// Only the bomb's own collider is near its cell, so the cell was free.
		Assert.Single(Physics.OverlapSphere(pos, 0.3f));
		Engine.Run(2.4f);
		Assert.False(bombe);
		Assert.Contains(pos, Feuer());
		Client_UserHandling.PLAYMODE_BOMBWEATHER = false;
	}

	[Fact]
	public void HeldTouchMovesAndTurnsThePlayerAndATransporterSendsItToTheOtherPad() {
		// The array is read again after each step, so the steering fills this same array in place.
		var aktion = player.steuerung.aktionArray;
		// A held touch at (136, 216) sets the first action and moves the player toward +z, facing
		// yaw 180; a touch at (64, 144) sets the third action, and an Ended touch clears all five.
		Halte(136, 216);
		Engine.Run(0.5f);
		Assert.Equal(new byte[] { 1, 0, 0, 0, 0 }, aktion);
		Assert.True(player.transform.position.z > -4.5f);
		Assert.True(player.transform.rotation == Quaternion.Euler(0, 180, 0));
		Halte(64, 144);
		Engine.Step();
		Assert.Equal(new byte[] { 0, 0, 1, 0, 0 }, aktion);
		Input.touches = new[] { new Touch { position = new Vector3(64, 144, 0), phase = TouchPhase.Ended } };
		Engine.Step();
		Assert.Equal(new byte[5], aktion);

		// The pad at (-4.5, -5.5) sends the player to (6.5, 4.5) within one second.
		player.transform.position = new Vector3(-4.5f, 0.5f, -5.5f);
		Engine.Run(1);
		Assert.Equal(new Vector3(6.5f, 0.5f, 4.5f), player.transform.position);
	}

	static void Halte(float x, float y) { Input.touches = new[] { new Touch { position = new Vector3(x, y, 0), phase = TouchPhase.Stationary } }; }

	[Fact]
	public void PlayerStopsBeforeWallsCratesAndBombsButWalksOffItsNewBomb() {
		Halte(136, 216);
		Engine.Run(6);
		// Walking up for six seconds ends against the wall near z 5.5.
		Assert.InRange(player.transform.position.z, 5.4f, 5.6f);
		player.transform.position = new Vector3(-2.5f, 0.5f, -5.5f);
		Engine.Run(1);
		Assert.InRange(player.transform.position.z, -4.6f, -4.4f);
		player.transform.position = new Vector3(-6.5f, 0.5f, -5.5f);
		Druecke(player);
		Engine.Run(1);
		// The player leaves its new bomb's cell; walking back down, it stops at -4.5, before that
		// bomb.
		Assert.True(player.transform.position.z > -3);
		Halte(136, 72);
		Engine.Run(1);
		Assert.InRange(player.transform.position.z, -4.6f, -4.4f);
	}

	[Fact]
	public void PlayMySoundPlaysOneShotsOrRestartsAfterAStop() {
		var sound = GameObject.Find("Explosion").audio;
		var spieler = Camera.main.GetComponent<PlayMySound>();
		Engine.Step();
		spieler.playSound("Explosion", true, false);
		spieler.playSound("Explosion", false, true);
		// The first call plays a one-shot; the second stops the sound and plays it again, so each
		// count is 1.
		Assert.Equal((1, 1, 1), (sound.shots, sound.plays, sound.stops));
	}
}
