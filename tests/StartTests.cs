/*
 * Drives the game through the Play, Host and Input helpers and checks the results with xunit.
 * StartTests loads the first scene, waits 2.1 s, then feeds mouse frames to pick a ship or miss.
 * It also checks that the main camera in Genesis is the player's. SkyTests deletes a cache
 * directory, loads Genesis into it twice, and compares the freshly generated sky with the one read
 * back from the cache. A last test checks the colours a bare CoherentPanel paints.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests {
	[Fact]
	public void theMenuOpensAndAClickedShipStartsGenesisWithIt() {
		Play.load(GameScenes.first);
		// Both menu tests wait 2.1 s before any input and expect the menu scene by then.
		Host.Run(2.1f);
		Assert.Equal("GameMenu", Application.loadedLevelName);
		Assert.True(GameManager.instance);

		// The Hawk spins on the right of the menu.
		Input.SetFrame(mouse: Camera.main.WorldToScreenPoint(new Vector3(10, 0, 0)));
		Host.Frame();
		Input.SetFrame(mouseClick: true);
		Host.Frame();
		Assert.Equal("Genesis", Application.loadedLevelName);
		Assert.Equal("Hawk", GameManager.instance.chosenShip);
		// Play.until polls until Alpha 1 exists, and only then is its shipType compared with the
		// asset loaded under the chosen name.
		Assert.True(Play.until(() => Play.craft("Alpha 1")));
		Assert.Same(Resources.Load("Hawk"), GameScenes.alpha.shipType);
	}

	[Fact]
	public void inGenesisTheMainCameraIsThePlayers() {
		Play.load("Genesis");
		Assert.True(Play.until(() => Player.instance));
		Assert.Same(Player.instance.playerCamera.component, Camera.main);
	}

	[Fact]
	public void aClickBesideTheShipsChoosesNothing() {
		Play.load(GameScenes.first);
		Host.Run(2.1f);
		// This screen point is expected to hit no ship, so the scene stays and chosenShip remains
		// the empty string.
		Input.SetFrame(mouse: new Vector3(512, 700, 0), mouseClick: true);
		Host.Run(0.1f);
		Assert.Equal("GameMenu", Application.loadedLevelName);
		Assert.Equal("", GameManager.instance.chosenShip);
	}
}

public class SkyTests {
	[Fact]
	public void caelusPreparesTheSkyOnTheFarLayerAndASecondLoadReadsTheCache() {
		string dir = Path.Combine(Play.cache, "sky");
		// Removing the directory makes the first load generate every texture instead of reading
		// it.
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
		Play.load("Genesis", dir);
		Venue venue = Venue.venues["Palentis System"];
		Assert.True(Play.until(() => venue.prepared, 60));
		Caelus caelus = venue.GetComponentInChildren<Caelus>();

		Assert.Equal(LightType.Directional, caelus.GetComponentInChildren<Star>().GetComponent<Light>().type);
		Assert.Equal(6, caelus.GetComponentsInChildren<StarPanel>().Count(p => !p.dirty));
		Assert.Equal(3, caelus.GetComponentsInChildren<MiniNebula>().Length);
		PlanetPanel planet = caelus.GetComponentInChildren<PlanetPanel>();
		// Caelus waits for the star and nebula panels only; the planet finishes later.
		Assert.True(Play.until(() => !planet.dirty, 60));
		Assert.Equal(1f, planet.progress());
		// Every child transform of Caelus is checked, not just the renderers.
		Assert.All(caelus.GetComponentsInChildren<Transform>(), t => Assert.Equal(venue.complex.far, t.gameObject.layer));
		// Each prepared sky sets the ambient light from its nebula panels; the last one stays.
		Assert.True(Play.until(() => Venue.venues.Values.All(v => v.prepared)));
		Color ambient = RenderSettings.ambientLight;
		// Which venue prepared last isn't fixed, so the ambient colour must match any one venue's
		// sum. Each sum starts at Color.black and adds a fifth of each panel's ambientContrib, so
		// three panels with 0.5 red each add 0.3 red.
		Assert.Contains(ambient, Venue.venues.Values.Select(v => v.GetComponentsInChildren<NebulaPanel>().Aggregate(Color.black, (sum, n) => sum + n.ambientContrib * 0.2f)));
		Assert.Equal(10, Directory.GetFiles(Path.Combine(dir, "procedural"), "Palentis*.png").Length);

		// The second load reuses the same directory, so the planet reports progress 0 and the
		// ambient colour comes out unchanged.
		Play.load("Genesis", dir);
		venue = Venue.venues["Palentis System"];
		Assert.True(Play.until(() => Venue.venues.Values.All(v => v.prepared), 60));
		Assert.Equal(0f, venue.GetComponentInChildren<PlanetPanel>().progress());
		Assert.Equal(ambient, RenderSettings.ambientLight);
	}

	[Fact]
	public void aCoherentPanelPaintsDeepOceanShallowOceanAndLighter() {
		Play.load(GameScenes.first);
		CoherentPanel panel = new GameObject("panel").AddComponent<CoherentPanel>();
		panel.gameObject.AddComponent<MeshRenderer>();
		Host.Run(0.04f);
		Color[] pix = ((Texture2D)panel.renderer.material.mainTexture).GetPixels();
		// Deep ocean is checked as one exact colour, while the two r bounds below split shallow
		// ocean (up to 0.4) from lighter ground.
		Assert.Contains(new Color(0f, 0f, 0.79607844f), pix);
		Assert.Contains(pix, c => c.r > 0f && c.r <= 0.4f);
		Assert.Contains(pix, c => c.r > 0.4f);
	}
}
