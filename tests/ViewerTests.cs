/*
 * Tests for the effect-viewer components, run against a simulated engine in which each test starts
 * by resetting the engine through Cam, Add, Viewer or a direct Engine.Reset. Objects are built
 * with Scenes.Make and time is advanced with Engine.Frame or Engine.Run. Assertions then read
 * transforms, renderers, GUI texts, console output or the loaded level. Viewer builds the full
 * viewer scene that the button and raycast tests share, and both read the pool named "bulletPool"
 * through BulletPool.
 */
using UnityEngine;
using Xunit;

public class ViewerTests
{
	/// <summary>
	/// Resets the engine before building, so it has to be the first helper a test calls; the
	/// MainCamera tag is what Unity's Camera.main looks up.
	/// </summary>
	static GameObject Cam(Vector3 at)
	{
		Engine.Reset();
		GameObject cam = Scenes.Make("Camera", at);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		return cam;
	}

	/// <summary>
	/// The renderer flag lets scene objects such as the stage and walls start hidden.
	/// </summary>
	static GameObject Shown(string name, Vector3 at, bool on = true)
	{
		GameObject go = Scenes.Make(name, at);
		go.AddComponent<MeshRenderer>().enabled = on;
		return go;
	}

	static void Near(Vector3 a, Vector3 b) { Assert.True(Vector3.Distance(a, b) < 1e-3f, a + " " + b); }

	/// <summary>
	/// One frame after the click lets components see it before the test asserts.
	/// </summary>
	static void Click(float x, float y)
	{
		GUI.Click(new Vector2(x, y));
		Engine.Frame();
	}

	static T Add<T>(string name) where T : Component
	{
		Engine.Reset();
		return Scenes.Make(name, Vector3.zero).AddComponent<T>();
	}

	/// <summary>
	/// The visible object gets a pooled particle system with the given duration (default one
	/// second) and is then turned into a prefab, which is what gets returned and pooled.
	/// </summary>
	static GameObject Fx(string name, float duration = 1)
	{
		GameObject fx = Shown(name, Vector3.zero);
		fx.AddComponent<PooledParticleSystem>().particleSystem.duration = duration;
		return Engine.Prefab(fx);
	}

	// The viewer's scene at 1280x720, the last of three effects chosen.
	static particleFxTest Viewer()
	{
		// The camera sits 10 units behind the origin and 1 up; the raycast test's hit points are
		// derived from this position.
		Cam(new Vector3(0, 1, -10));
		Screen.width = 1280;
		Screen.height = 720;
		GameObject fx = Scenes.Make("FxEmissionPosition", Vector3.zero);
		fx.AddComponent<GUIText>();
		particleFxTest test = fx.AddComponent<particleFxTest>();
		test.selectorArr = new[] { Fx("Fx0"), Fx("Fx1"), Fx("Fx2") };
		// With the last of three chosen, the first "next" click wraps round to Fx0.
		test.selected = 2;
		Scenes.Make("Pool", Vector3.zero);
		Shown("male", Vector3.zero);
		Scenes.Make("help", Vector3.zero).AddComponent<GUIText>().enabled = false;
		// Hidden at z 5; the raycast test later gives "wall" a collider there.
		foreach (string name in new[] { "stage", "wall", "wall1" })
			Shown(name, new Vector3(0, 0, 5), false);
		Scenes.Make("UI", Vector3.zero).AddComponent<UIButtons>();
		// One frame lets every component start before the first click.
		Engine.Frame();
		return test;
	}

	/// <summary>
	/// Child 0 holds the preview of the chosen effect and later children hold the bullets.
	/// </summary>
	static Transform BulletPool() { return GameObjectPool.GetPool("bulletPool").transform; }

	[Fact]
	public void BillboardLaubFacesCameraAboutVerticalAndHidesBehindIt()
	{
		Cam(new Vector3(0, 5, 0));
		GameObject board = Shown("Board", new Vector3(3, 2, 10));
		board.AddComponent<BillboardLaub>();
		Engine.Frame();
		// Camera (0,5,0) minus board (3,2,10) with height dropped gives (-3,0,-10), so the board
		// turns only about the vertical axis.
		Near(new Vector3(-3, 0, -10).normalized, board.transform.forward);
		Assert.True(board.renderer.enabled);
		board.transform.position = new Vector3(3, 2, -10);
		Engine.Frame();
		Assert.False(board.renderer.enabled);
	}

	[Fact]
	public void EnableDisableHidesOnlyAfterHalfSecondOffScreen()
	{
		Cam(Vector3.zero);
		GameObject man = Shown("Man", new Vector3(0, 0, 10));
		man.AddComponent<BoxCollider>();
		Renderer body = Shown("Body", Vector3.zero).renderer;
		body.transform.parent = man.transform;
		man.AddComponent<EnableDisable>();
		Engine.Frame();
		man.transform.position = new Vector3(0, 0, -10);
		// Returning after 0.3 s off screen must restart the count, since the following 0.4 s on
		// screen ends with everything shown.
		Engine.Run(0.3f);
		man.transform.position = new Vector3(0, 0, 10);
		Engine.Run(0.4f);
		Assert.True(body.enabled && man.collider.enabled);
		man.transform.position = new Vector3(0, 0, -10);
		// 0.48 s off screen still shows the child renderer while 0.52 s hides it, which brackets
		// the half-second limit; the object's own renderer is never touched.
		Engine.Run(0.48f);
		Assert.True(body.enabled);
		Engine.Run(0.04f);
		Assert.False(body.enabled || man.collider.enabled);
		Assert.True(man.renderer.enabled);
		man.transform.position = new Vector3(0, 0, 10);
		Engine.Frame();
		Assert.True(body.enabled && man.collider.enabled);
	}

	[Fact]
	public void RotateObjectTurnsAxisSpeedDegreesASecond()
	{
		RotateObject turner = Add<RotateObject>("Turner");
		turner.axisSpeed = new Vector3(0, 45, 0);
		Engine.Run(1f);
		Assert.Equal(45, turner.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void SpawnerPlacesAtStartAndWhenBelowUnderY()
	{
		Spawner spawner = Add<Spawner>("Ball");
		spawner.startPosition = new Vector3(1, 10, 1);
		spawner.underY = -5;
		Engine.Frame();
		Near(spawner.startPosition, spawner.transform.position);
		// -4.9 is still above underY of -5, so the ball stays, while -5.1 sends it back to the
		// start.
		spawner.transform.position = new Vector3(2, -4.9f, 2);
		Engine.Frame();
		Near(new Vector3(2, -4.9f, 2), spawner.transform.position);
		spawner.transform.position = new Vector3(2, -5.1f, 2);
		Engine.Frame();
		Near(spawner.startPosition, spawner.transform.position);
	}

	[Fact]
	public void FogSetsFogColourAtStart()
	{
		var colour = new Color(0.1f, 0.2f, 0.3f, 1);
		Add<Fog>("Fog").fogColor = colour;
		Engine.Frame();
		Assert.True(RenderSettings.fogColor == colour);
	}

	[Fact]
	public void LevelJumpLoadsItsLevelOnTriggerAndUnknownLoadsNothing()
	{
		Cam(Vector3.zero);
		Engine.AddScene("Next", () => new GameObject("Arrived"));
		GameObject ball = Scenes.Make("Ball", new Vector3(0, 0, 20));
		ball.AddComponent<BoxCollider>();
		ball.AddComponent<Rigidbody>().useGravity = false;
		foreach (var (level, z) in new[] { ("Nowhere", 7), ("Next", 4) })
		{
			GameObject gate = Scenes.Make(level, new Vector3(0, 0, z));
			gate.AddComponent<BoxCollider>().isTrigger = true;
			gate.AddComponent<LevelJump>().levelName = level;
		}
		Engine.Frame();
		// The ball has no gravity and is moved by its transform, so each gate is entered in a
		// chosen frame: first the unregistered level, which only logs, then "Next".
		ball.transform.position = new Vector3(0, 0, 7);
		Assert.Contains("'Nowhere' couldn't be loaded", Host.Output(Engine.Frame));
		Assert.NotNull(Host.Find("Ball"));
		Assert.Equal("", Application.loadedLevelName);
		ball.transform.position = new Vector3(0, 0, 4);
		Engine.Frame();
		Assert.Equal("Next", Application.loadedLevelName);
		Assert.Null(Host.Find("Ball"));
		Assert.NotNull(Host.Find("Arrived"));
	}

	[Fact]
	public void SceneDisplayAndSwitcherShowsNameAndLoadsPreviousAndNextIndices()
	{
		Engine.Reset();
		for (int i = 0; i < 3; i++)
		{
			string name = "S" + i;
			Engine.AddScene(name, () => new GameObject().AddComponent<SceneDisplayAndSwitcher>().SceneDisplayName = name);
		}
		Application.LoadLevel(1);
		// The short run lets the newly loaded scene's switcher draw its label.
		Engine.Run(0.04f);
		Assert.Contains("Current Scene:\nS1", GUI.texts);
		Click(160, 65);
		Assert.Equal("S2", Application.loadedLevelName);
		Click(60, 65);
		Assert.Equal("S0", Application.loadedLevelName);
	}

	[Fact]
	public void FpsCounterCountsEachSecondAndF1Toggles()
	{
		Cam(Vector3.zero).AddComponent<FpsCounter>();
		Engine.Run(1f);
		// The first reading appears after the first full second and shows 0.00; later readings
		// change each second.
		Assert.Equal(new[] { "FPS : 0.00" }, GUI.texts);
		Engine.Run(0.04f);
		Assert.Equal("FPS : 52.00", GUI.texts[0]);
		Engine.Run(1.02f);
		Assert.Equal("FPS : 51.00", GUI.texts[0]);
		Input.Press(KeyCode.F1);
		Engine.Frame();
		Assert.Empty(GUI.texts);
		Input.Press(KeyCode.F1);
		Engine.Frame();
		Assert.Single(GUI.texts);
	}

	[Fact]
	public void ColorCorrectionEffectSetsRampAndBlitsEachFrame()
	{
		ColorCorrectionEffect effect = Cam(Vector3.zero).AddComponent<ColorCorrectionEffect>();
		effect.textureRamp = new Texture();
		Engine.Frame();
		Texture first = effect.material.GetTexture("_MainTex");
		Assert.Same(effect.textureRamp, effect.material.GetTexture("_RampTex"));
		Engine.Frame();
		Assert.True(first is RenderTexture && effect.material.GetTexture("_MainTex") is RenderTexture);
		// A fresh render texture is bound as the source on every frame.
		Assert.NotSame(first, effect.material.GetTexture("_MainTex"));
	}

	[Fact]
	public void CameraStopScriptAttachesAndFrameRuns()
	{
		GameObject cam = Cam(Vector3.zero);
		cam.AddComponent<CameraStopScript>();
		Assert.Equal("", Host.Output(() => Engine.Run(0.1f)));
		Assert.NotNull(cam.GetComponent<CameraStopScript>());
	}

	[Fact]
	public void UIButtonsStepEffectsRebuildPoolAndToggleObjects()
	{
		particleFxTest test = Viewer();
		// x 840 is "next" and x 473 is "previous": from Fx2 the picks go Fx0, Fx1, back to Fx0,
		// then wrap to Fx2, and each one renames the FXpool object and places a new preview clone
		// at the origin.
		foreach (var (x, name) in new[] { (840, "Fx0"), (840, "Fx1"), (473, "Fx0"), (473, "Fx2") })
		{
			Click(x, 40);
			Assert.Equal(name, test.guiText.text);
			Assert.Equal("POOL " + name, GameObject.FindWithTag("FXpool").name);
			Transform preview = BulletPool().GetChild(0);
			Assert.Equal(name + "(Clone)", preview.name);
			Near(Vector3.zero, preview.position);
		}
		// These three clicks together hide the man and show the help text, the stage and both
		// walls.
		Click(650, 40);
		Click(955, 20);
		Click(990, 20);
		Assert.False(Host.Find("male").renderer.enabled);
		Assert.True(Host.Find("help").guiText.enabled);
		Assert.True(Host.Find("stage").renderer.enabled && Host.Find("wall").renderer.enabled && Host.Find("wall1").renderer.enabled);
	}

	[Fact]
	public void RaycastHit01TakesBulletAtHitOnSpaceOrQuickClickOnly()
	{
		Viewer();
		Scenes.Make("Shooter", Vector3.zero).AddComponent<RaycastHit01>();
		Host.Find("wall").AddComponent<BoxCollider>().size = new Vector3(20, 20, 1);
		// Choosing an effect first fills the bullet pool, so the preview is child 0 and bullets
		// start at child 1.
		Click(840, 40);
		Input.mousePosition = new Vector3(640, 360, 0);
		Input.Press(KeyCode.Space);
		Engine.Frame();
		Transform bullet = BulletPool().GetChild(1);
		// The centre ray goes straight down +z and meets the wall's front face at z 4.5, and the
		// bullet faces back along that face's normal.
		Near(new Vector3(0, 1, 4.5f), bullet.position);
		Near(Vector3.back, bullet.forward);
		Input.mousePosition = new Vector3(960, 360, 0);
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Input.SetMouseButton(0, false);
		Engine.Frame();
		// At x 960 the ray leans half the half-width: with a 60° vertical view at 16:9, 0.5 × tan
		// 30° × 1.778 ≈ 0.513 per unit, times 14.5 units to the wall ≈ 7.44.
		Assert.Equal(7.44, BulletPool().GetChild(2).position.x, 2);
		Input.SetMouseButton(0, true);
		// Holding the button for 0.22 s before release is not a quick click, so no bullet is
		// taken.
		Engine.Run(0.22f);
		Input.SetMouseButton(0, false);
		Engine.Frame();
		// Space at the empty sky takes none.
		Input.mousePosition = new Vector3(1280, 720, 0);
		Input.Press(KeyCode.Space);
		Engine.Frame();
		// The preview and two bullets.
		Assert.Equal(3, BulletPool().childCount);
	}

	[Fact]
	public void GameObjectPoolStartsInSceneAndRecyclesEndedEffects()
	{
		Cam(Vector3.zero);
		GameObjectPool pool = Scenes.Make("Pool", Vector3.zero).AddComponent<GameObjectPool>();
		pool._poolName = "Explosions";
		// A 0.1 s effect ends within the 0.12 s run, so recycling can be seen early.
		pool._prefab = Fx("Boom", 0.1f).transform;
		Scenes.Make("Example", Vector3.zero).AddComponent<GameObjectPoolExample>();
		Engine.Frame();
		Transform first = pool.transform.GetChild(0);
		Engine.Run(0.12f);
		Assert.False(first.renderer.enabled || first.particleSystem.IsAlive(true));
		Engine.Frame();
		// The ended instance is reused in the next frame, shown and playing again.
		Assert.True(first.renderer.enabled && first.particleSystem.IsAlive(true));
		Engine.Run(1f);
		Assert.Equal(7, pool.transform.childCount);
	}
}
