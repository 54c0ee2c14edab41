/*
 * Builds objects with Engine.Build or loads the splash, demo and round scenes, then checks what
 * their behaviours set. The checks cover text looked up by key, the enemy types and flags loaded
 * for the round, scene changes after set delays, and the version text. A last test checks that
 * TextDatei reads and writes lines by one-based number.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : TestBase {
	[Fact]
	public void KeyedTextMeshGetsTheEnglishWordAndAMissingKeyAnEmptyOne() {
		tk2dTextMesh known = null, unknown = null;
		Engine.Build(() => {
			known = new GameObject("a").AddComponent<tk2dTextMesh>();
			unknown = new GameObject("b").AddComponent<tk2dTextMesh>();
			var manager = new GameObject("m").AddComponent<CD_GUILManager>();
			manager.autoFill();
			// Only the text mesh named known gets the key menu_exit; every other entry gets a key
			// that has no text.
			foreach (var h in manager.VisualText) h.key = h.toolkit2DTextMesh == known ? "menu_exit" : "no_such_key";
		});
		Engine.Step();
		Assert.Equal("Exit", known.text);
		Assert.Equal(string.Empty, unknown.text);
	}

	[Fact]
	public void TheRoundsEnemiesAreTheShippedFilesTypesWithTheirFlags() {
		Load("main_single");
		Engine.Run(0.04f);
		// The loader's list holds the six types in file order, and the Feind-tagged objects follow
		// the same order.
		var typen = Find<FeindEigenschaftLaden>("Feinde").liste.Cast<myEnemySettings>().ToList();
		Assert.Equal(new[] { "Held", "Feigling", "Geist", "Teleporter", "Schlaefer", "Kamikaze" }, typen.Select(t => t.name));
		Assert.Equal(typen.Select(t => t.name), GameObject.FindGameObjectsWithTag("Feind").Select(g => g.name));
		Assert.Equal(300, typen[5].punkte);
		var kamikaze = Find<FeindEigenschaften>("Kamikaze");
		Assert.True(kamikaze.KAMIKAZE && kamikaze.GEIST && !kamikaze.HELD && !kamikaze.ERWACHEN);
		Assert.True(kamikaze.feindScript.geist && kamikaze.sucheSpieler.kannSuchen);
		Assert.True(Find<FeindEigenschaften>("Schlaefer").ERWACHEN);
	}

	[Fact]
	public void SplashFadesToTheMenuDemoWaitsFiveSecondsAndVersionShows() {
		Load("splash");
		var logo = GameObject.Find("Logo");
		// The logo's x scale is 0.525 times 1280/720, about 0.933.
		Assert.Equal(0.525f * 1280 / 720, logo.transform.localScale.x, 3);
		Engine.Run(3.9f);
		Assert.Equal("splash", Application.loadedLevelName);
		Assert.False(logo.renderer.enabled);
		Engine.Run(0.4f);
		Assert.Equal("spielwahl", Application.loadedLevelName);

		Load("demo");
		Engine.Run(4.9f);
		Assert.Equal("demo", Application.loadedLevelName);
		Engine.Run(0.2f);
		Assert.Equal("levelUebersicht", Application.loadedLevelName);

		SinglePlayerInit.zeigeWerbung = true;
		tk2dTextMesh text = null;
		Engine.Build(() => new GameObject("v").AddComponent<Version>().ausgabe = text = new GameObject("t").AddComponent<tk2dTextMesh>());
		Engine.Step();
		Assert.Equal("0.2", text.text);
		Assert.False(SinglePlayerInit.zeigeWerbung);
	}

	[Fact]
	public void TextDateiReadsAndWritesLinesByOneBasedNumbers() {
		var td = new TextDatei();
		string file = Path.Combine(data, "t.txt");
		// Reading a file that does not exist yet gives an empty string.
		Assert.Equal(string.Empty, td.ReadFile(file));
		td.WriteFile(file, "a\r\nb");
		td.Append(file, "\r\nc");
		Assert.Equal("c", td.ReadLine(file, 3));
		Assert.Equal(string.Empty, td.ReadLine(file, 4));
		Assert.Equal(string.Empty, td.ReadLine(file, 0));
		td.WriteLine(file, 2, "x", true);
		td.WriteLine(file, 1, "y", false);
		td.WriteLine(file, 6, "z", true);
		Assert.Equal("y\r\na\r\nx\r\nc\r\n\r\nz", td.ReadFile(file));
	}
}
