/*
 * Loads the single-player round with SPIEL_ZEIT at 3 and bomb weather off, then drives the named
 * enemies by moving the player, laying bombs and running the engine for fixed spans. Each test
 * checks what the scene shows afterwards: an enemy's gfx object, a path's waypoints, or the live
 * Bombe(Clone) and Beam(Clone) objects. Physics.OverlapSphere with radius 0.3 tests whether a cell
 * centre is free, because colliders are axis-aligned boxes and a 0.3 sphere at a centre touches
 * only boxes that reach into that cell.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : TestBase {
	readonly Player player;

	/// <summary>
	/// These settings are static, so they carry over from one test to the next; each constructor
	/// sets them again before Load.
	/// </summary>
	public EnemyTests() {
		SinglePlayerInit.SPIEL_ZEIT = 3;
		Client_UserHandling.PLAYMODE_BOMBWEATHER = false;
		Load("main_single");
		Engine.Step();
		player = Find<Player>("Player");
	}

	/// <summary>
	/// Puts the player on the cell centre (x, z) at height 0.5 and presses for it, so each call
	/// lays a bomb at that spot as far as the player's allowance allows.
	/// </summary>
	void BombeBei(float x, float z) {
		player.transform.position = new Vector3(x, 0.5f, z);
		Druecke(player);
	}
	static int Beams() { return Engine.Live().Count(g => g.name == "Beam(Clone)"); }

	[Fact]
	public void HeroRunsAtABombAheadAndTakesItButIgnoresOneBehind() {
		var held = Find<FeindEigenschaften>("Held");
		held.transform.position = new Vector3(4.5f, 0.5f, -1.5f);
		player.anzahlBomben = 2;
		// This bomb lies two cells below the hero at z -1.5; after 0.6 the held gfx is still off,
		// so the hero ignores it.
		BombeBei(4.5f, -3.5f);
		var hinten = GameObject.Find("Bombe(Clone)");
		Engine.Run(0.6f);
		Assert.False(held.gfx_held.activeSelf);
		BombeBei(4.5f, 3.5f);
		Engine.Run(0.6f);
		Assert.True(held.gfx_held.activeSelf);
		Engine.Run(1);
		Assert.Equal(1, player.countBombs);
		// The bomb behind still exists, yet only one Bombe(Clone) lives and a single Beam(Clone)
		// appeared, so the missing one is the bomb ahead, which the hero took.
		Assert.True(hinten);
		Assert.Single(Engine.Live(), g => g.name == "Bombe(Clone)");
		Assert.Equal(1, Beams());
		// It walks on once it has stood a second where it took the bomb.
		Engine.Run(1);
		Assert.False(held.gfx_held.activeSelf);
	}

	[Fact]
	public void CowardRunsFromANearPlayerAndTeleporterBeamsToAFreeCell() {
		var feigling = Find<FeindEigenschaften>("Feigling");
		var teleporter = GameObject.Find("Teleporter").transform;
		player.transform.position = feigling.transform.position + new Vector3(0, 0, -2);
		Engine.Step();
		Assert.True(feigling.gfx_feigling.activeSelf);
		player.transform.position = new Vector3(8.5f, 0.5f, -5.5f);
		// After 29 more the gfx is off again and no beam exists yet; the first two beams appear
		// only within the following 34.
		Engine.Run(29);
		Assert.False(feigling.gfx_feigling.activeSelf);
		Assert.Equal(0, Beams());
		Engine.Run(34);
		var beams = Engine.Live().Where(g => g.name == "Beam(Clone)").ToList();
		Assert.Equal(2, beams.Count);
		var ziel = beams[1].transform.position;
		// A cell centre such as 3.5 or -3.5 gives a remainder of 0.5 or -0.5, so Abs is 0.5 only
		// when x lies on a cell centre.
		Assert.Equal(0.5f, Mathf.Abs(ziel.x % 1), 3);
		// The beam's target must hold no collider other than the teleporter's own.
		Assert.DoesNotContain(Physics.OverlapSphere(ziel, 0.3f), c => c.transform != teleporter);
	}

	[Fact]
	public void KamikazeWalksAPathAroundWallsToThePlayerAndFollowsItWhenItMoves() {
		var kamikaze = Find<FeindFGehtZuSpieler>("Kamikaze");
		Engine.Run(2.1f);
		Assert.Equal(new Vector3(-8.5f, 0.5f, -5.5f), kamikaze.Path.Last());
		// Every waypoint must be clear of walls (FixeElemente) and crates (DynamischeElemente).
		Assert.All(kamikaze.Path, p => Assert.DoesNotContain(Physics.OverlapSphere(p, 0.3f), c => c.tag == "FixeElemente" || c.tag == "DynamischeElemente"));
		var start = kamikaze.transform.position;
		int wegpunkte = kamikaze.Path.Count;
		Engine.Run(1);
		// The path shrinks as waypoints are reached, and the body has moved more than one unit
		// from where it stood.
		Assert.True(kamikaze.Path.Count < wegpunkte);
		Assert.True(Vector3.Distance(start, kamikaze.transform.position) > 1);
		Assert.True(kamikaze.transform.GetChild(1).rotation != Quaternion.identity);
		player.transform.position = new Vector3(8.5f, 0.5f, 5.5f);
		Engine.Run(5.2f);
		Assert.Equal(new Vector3(8.5f, 0.5f, 5.5f), kamikaze.Path.Last());
	}

	[Fact]
	public void NoPathToAPlayerShutInByCrates() {
		// The crates sit on (-7.5, -5.5) and (-8.5, -4.5), the two open neighbours of the player's
		// cell (-8.5, -5.5). A plain Collider is the unit box, so each fills exactly one cell.
		foreach (var x in new[] { -7.5f, -8.5f }) {
			var kiste = new GameObject("Kiste") { tag = "DynamischeElemente" };
			kiste.AddComponent<Collider>();
			kiste.transform.position = new Vector3(x, 0.5f, x == -7.5f ? -5.5f : -4.5f);
		}
		Engine.Run(2.1f);
		Assert.Empty(Find<FeindFGehtZuSpieler>("Kamikaze").Path);
	}

	[Fact]
	public void AnEnemyOnATransporterPadIsNotSentOnAndLogsNoError() {
		// The error count before and after the move must match, which shows that nothing was
		// logged.
		int fehler = Debug.errors;
		var feigling = GameObject.Find("Feigling").transform;
		feigling.position = new Vector3(-4.5f, 0.5f, -5.4f);
		Engine.Run(0.1f);
		Assert.Equal(fehler, Debug.errors);
		Assert.True(Vector3.Distance(feigling.position, new Vector3(-4.5f, 0.5f, -5.4f)) < 1);
	}
}
