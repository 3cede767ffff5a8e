/*
 * Gameplay checks on the maps: clock and HUD labels, controls, goat motion and bounds, scoring by
 * name, dynamite and explosions, music, and the camera. A test either loads a map directly with
 * Host.Load or goes through Menu, which opens the main menu first so the Controller exists and the
 * pro and upgrade flags apply. Time moves only through Engine.Run and Engine.Frame. Input comes as
 * key presses or as messages sent to the GameController object. Labels are read through Text and
 * Shown.
 */
using UnityEngine;
using Xunit;
using S = GoatController.GoatState;

public class MapTests
{
	/// <summary>
	/// Each is looked up on every use rather than cached, so a test never holds one from before a
	/// load.
	/// </summary>
	static GameController Game { get { return GameController.SharedController(); } }
	static GoatController Goat { get { return GoatController.SharedController(); } }
	static SoundManager Sound { get { return SoundManager.SharedController(); } }
	static RuntimePlatform Desk = RuntimePlatform.LinuxPlayer, Phone = RuntimePlatform.Android;

	// A map reached from the main menu, so Controller is there.
	static void Menu(RuntimePlatform platform, string map = "Map1Button", string owned = null, bool pro = false)
	{
		Host.Load("MainMenuScene", platform);
		// This is written after Host.Load has reset the engine and before the map loads and reads
		// it.
		if (owned != null)
			PlayerPrefs.SetString(owned, "true");
		Controller.SharedController().isProVersion = pro;
		Host.Tap(map);
		Engine.Run(0.04f);
	}

	static void Send(string message, object arg) { Host.Find("GameController").SendMessage(message, arg); }
	/// <summary>
	/// joystickAxis.y is the push: 0.49 walks and 0.5 runs in ControlsReachTheGoat. joystickValue.x
	/// gives the heading, as Stick(1, 90) ends near a yaw of 90.
	/// </summary>
	static MovingJoystick Stick(float y, float turn = 0) { return new MovingJoystick { joystickAxis = new Vector2(0, y), joystickValue = new Vector2(turn, 2) }; }
	static bool Plays(string clip) { return Goat.model.animation.IsPlaying(clip); }
	/// <summary>
	/// A hidden label reads as "-", so one string comparison tells a hidden label from one with
	/// empty text.
	/// </summary>
	static string Text(UILabel label) { return label.gameObject.activeSelf ? label.text : "-"; }
	static bool Shown(UILabel label) { return label.gameObject.activeSelf; }
	/// <summary>
	/// This is capped at 6000 frames, so a clock that never runs out ends the loop instead of
	/// hanging the test.
	/// </summary>
	static void TimeUp()
	{
		for (int i = 0; i < 6000 && !Shown(Game.msgLabel); i++)
			Engine.Frame();
	}
	/// <summary>
	/// One frame after the press lets the scripts read the key within that frame.
	/// </summary>
	static void Key(KeyCode key) { Input.Press(key); Engine.Frame(); }

	static GameObject Prop(string name, float x, float z, bool script = true)
	{
		// y 0.5 matches the other props. The collider and Rigidbody are what let the contact with
		// the goat register.
		GameObject go = Scenes.Make(name, new Vector3(x, 0.5f, z));
		go.AddComponent<BoxCollider>();
		go.AddComponent<Rigidbody>();
		if (script)
			go.AddComponent<ObjectScript>();
		return go;
	}

	[Fact]
	public void HudAndClock()
	{
		Menu(RuntimePlatform.IPhonePlayer);
		// At 6.9 s the clock still shows the full 01:30 and the loading label is up, so the clock
		// waits for the loading to end.
		Engine.Run(6.9f);
		Assert.Equal("Time: 01:30", Game.timeLabel.text);
		Assert.True(Shown(Game.loadingLabel));
		Prop("Barrel", 10, 11);
		// The loading label is gone 0.2 s later, so on iPhone with Map1 it hides between 6.9 and
		// 7.1 s.
		Engine.Run(0.2f);
		Assert.False(Shown(Game.loadingLabel));
		Assert.Equal("Score: 1", Game.scoreLabel.text);
		Engine.Run(89.7f);
		Assert.Equal("Time: 00:00", Game.timeLabel.text);
		Assert.False(Shown(Game.msgLabel));
		// The console is captured here because the score submission is only seen as a printed
		// line.
		string printed = Host.Output(() => Engine.Run(0.5f));
		Assert.Equal("Time is up, Please Restart", Text(Game.msgLabel));
		Assert.True(Goat.ragdoll.activeSelf);
		Assert.Contains("SubmitScore 1 ", printed);
	}

	[Fact]
	public void ClockStartsFrom90Or150AndLoadingLabelWaitsByMapAndPlatform()
	{
		Host.Load("GamePlayScene1");
		// Without the menu there is no loading wait: the 0.04 s run inside Host.Load already shows
		// 01:29.
		Assert.False(Shown(Game.loadingLabel));
		Assert.Equal("Time: 01:29", Game.timeLabel.text);
		Menu(Desk, pro: true);
		Assert.Equal("Time: 02:29", Game.timeLabel.text);
		Menu(Phone, "Map2Button", "DM");
		// Android, Map2 with DM owned: the label is still up at 8.9 s and gone by 9.1 s, later
		// than on iPhone with Map1.
		Engine.Run(8.9f);
		Assert.Equal("Time: 02:30", Game.timeLabel.text);
		Assert.True(Shown(Game.loadingLabel));
		Engine.Run(0.2f);
		Assert.False(Shown(Game.loadingLabel));
	}

	[Fact]
	public void ControlsReachTheGoat()
	{
		Host.Load("GamePlayScene1");
		// Waiting 1 s first gets past the opening spin, during which controls are refused.
		Engine.Run(1);
		Key(KeyCode.B);
		Assert.Equal("5", Game.countingLabel.text);
		Key(KeyCode.UpArrow);
		Assert.True(Plays("jump"));
		Engine.Run(2);
		Key(KeyCode.RightArrow);
		Assert.True(Plays("attack"));
		Engine.Run(1);
		Send("On_JoystickMove", Stick(0.49f));
		Assert.True(Plays("walk"));
		Send("On_JoystickMove", Stick(0.5f));
		Assert.True(Plays("run"));
		Send("On_JoystickMoveEnd", Stick(0));
		Assert.True(Plays("idle"));
		Send("On_ButtonDown", "AttackButton");
		Assert.True(Plays("attack"));
		Engine.Run(1);
		Send("On_ButtonDown", "JumpButton");
		Assert.True(Plays("jump"));
		Engine.Run(3);
		// About 7 s have passed since B, which is past the first dynamite's end in
		// DynamiteCountsDownExplodesAndPushesNearProps, so the button starts a fresh count.
		Send("On_ButtonDown", "BombButton");
		Assert.Equal("5", Game.countingLabel.text);
	}

	[Fact]
	public void ControlsRefusedDuringSpinLoadingElevatingAndDying()
	{
		for (int i = 0; i < 4; i++) // spin, loading, elevating, dying
		{
			if (i == 0)
				Host.Load("GamePlayScene1");
			else
				Menu(i == 1 ? Phone : Desk);
			// The goat is controlled at 0 s during the spin, 2 s into the phone's loading wait,
			// and 1 s in before the pallet or before running out the clock.
			Engine.Run(new[] { 0, 2, 1, 1 }[i]);
			if (i == 2)
			{
				GameObject pallet = Scenes.Make("Pallet", new Vector3(10, 0.1f, 10));
				pallet.tag = "PalletTag";
				pallet.layer = 13;
				pallet.AddComponent<BoxCollider>().size = new Vector3(2, 0.2f, 2);
				pallet.AddComponent<PalletScript>().movingPallet = true;
				Engine.Run(0.1f);
				Assert.True(Goat.isElevating);
			}
			if (i == 3)
				TimeUp();
			// Whatever the state is, a jump and a full stick push must leave it unchanged.
			S state = Goat.State;
			Send("On_ButtonDown", "JumpButton");
			Send("On_JoystickMove", Stick(1));
			Assert.Equal(state, Goat.State);
		}
		Assert.Equal(S.kGoatStateDying, Goat.State);
	}

	[Fact]
	public void GoatJumpsAttacksAndRunsAlongItsHeading()
	{
		Host.Load("GamePlayScene1");
		Engine.Run(1);
		Key(KeyCode.UpArrow);
		// The jump lasts between 0.46 and 0.5 s before jumpDown. The goat is back to idle within 1
		// s after that.
		Engine.Run(0.46f);
		Assert.True(Plays("jump") && Goat.transform.position.y > 1);
		Engine.Run(0.04f);
		Assert.True(Plays("jumpDown"));
		Assert.Equal(S.kGoatStateJumpingDown, Goat.State);
		Engine.Run(1);
		Assert.Equal(S.kGoatStateIdle, Goat.State);
		Key(KeyCode.RightArrow);
		// The attack likewise lasts between 0.46 and 0.5 s.
		Engine.Run(0.46f);
		Assert.True(Plays("attack"));
		Engine.Run(0.04f);
		Assert.True(Plays("idle"));
		Send("On_JoystickMove", Stick(1, 90));
		Engine.Run(1);
		Transform goat = Goat.transform;
		Assert.InRange(goat.eulerAngles.y, 85, 95);
		// After 1 s the heading is within 5 degrees of 90, and the velocity is within 0.2 of 3
		// units a second along it.
		Assert.InRange(Vector3.Distance(goat.rigidbody.velocity, goat.forward * 3), 0, 0.2f);
		Assert.True(goat.position.x > 11.5f);
	}

	[Fact]
	public void GoatStaysWithinTheMapsBounds()
	{
		string seen = "";
		foreach (string map in new[] { "GamePlayScene1", "GamePlayScene2", "GamePlayScene4" })
		{
			Host.Load(map);
			foreach (float at in new[] { -9f, 900f })
			{
				Goat.transform.position = new Vector3(at, 0.6f, at);
				Engine.Frame();
				seen += Goat.transform.position.x + "," + Goat.transform.position.z + " ";
			}
		}
		// Map1 clamps x to 1.5..497 and z to 5..498. Maps 2 and 4 both clamp x to -1.1..496 and z
		// to 1.39..498.
		Assert.Equal("1.5,5 497,498 -1.1,1.39 496,498 -1.1,1.39 496,498 ", seen);
	}

	[Fact]
	public void RunningIntoCarrotAndBarrelScores()
	{
		Host.Load("GamePlayScene1");
		UILabel bonus = Game.bonusLabel;
		Engine.Run(1);
		Send("On_JoystickMove", Stick(1));
		Engine.Run(1.1f);
		Assert.Equal("Carrot +1", Text(bonus));
		Assert.Null(Host.Find("Carrot"));
		// 01:57 is above the clock's 90 s start, so the carrot added time as well as a point.
		Assert.Equal("Time: 01:57", Game.timeLabel.text);
		// Waits up to 200 frames for the straight run to reach the barrel.
		for (int i = 0; i < 200 && Text(bonus) != "Barrel +1"; i++)
			Engine.Frame();
		Assert.Equal("Score: 2", Game.scoreLabel.text);
		Assert.Equal("wood", Sound.hitSource.clip.name);
		// The bonus text stays up for between 0.96 and 1.0 s.
		Engine.Run(0.96f);
		Assert.Equal("Barrel +1", Text(bonus));
		Engine.Run(0.04f);
		Assert.Equal("-", Text(bonus));
	}

	[Fact]
	public void HitScoresByTheNameTable()
	{
		Host.Load("GamePlayScene1", Phone);
		string seen = "";
		// Lamp and cops score nothing. Barrel_3 counts as a Barrel (+1). Huey gives Helicopter
		// +50. Carrot gives +1.
		foreach (string name in new[] { "Lamp", "Barrel_3", "Huey", "cops", "Carrot" })
		{
			GameObject prop = Prop(name, 10, 11);
			Engine.Frame();
			seen += Game.scoreLabel.text + " " + Text(Game.bonusLabel) + "|";
			// The prop is destroyed and 1.1 s passes so the bonus label clears before the next
			// name is tried.
			Object.Destroy(prop);
			Engine.Run(1.1f);
		}
		Assert.Equal("Score: 0 -|Score: 1 Barrel +1|Score: 51 Helicopter +50|Score: 51 -|Score: 52 Carrot +1|", seen);
		Engine.Run(2);
		Assert.Equal("Time: 01:49", Game.timeLabel.text);
	}

	[Fact]
	public void DynamiteCountsDownExplodesAndPushesNearProps()
	{
		Host.Load("GamePlayScene1");
		Transform barrel = Host.Find("Barrel").transform;
		Key(KeyCode.B);
		string seen = Game.countingLabel.text;
		for (int i = 0; i < 5; i++)
		{
			Engine.Run(1);
			seen += Game.countingLabel.text;
		}
		// The count goes down one digit each second, from 5 to 1.
		Assert.Equal("54321", seen);
		Assert.True(Sound.countDownSource.isPlaying);
		Assert.NotNull(Host.Find("DynamiteEffect"));
		// The blast comes between 0.98 and 1.08 s after the last digit; the barrel at z 20 stays
		// put until then.
		Engine.Run(0.98f);
		Assert.Equal(20, barrel.position.z);
		Engine.Run(0.1f);
		Assert.True(barrel.position.z > 20);
		// The dynamite object goes between 0.38 and 0.42 s later, and the effect is gone within
		// the next second.
		Engine.Run(0.38f);
		Assert.NotNull(Host.Find("Dynamite(Clone)"));
		Engine.Run(0.04f);
		Assert.Null(Host.Find("Dynamite(Clone)"));
		Engine.Run(1f);
		Assert.Null(Host.Find("DynamiteEffect"));
		Key(KeyCode.B);
		Assert.Equal("5", Game.countingLabel.text);
	}

	[Fact]
	public void FreePlayersGetFiveDynamitesARound()
	{
		foreach (string owned in new[] { "DM", null })
		{
			Menu(Desk, owned: owned);
			for (int i = 0; i < 5; i++)
			{
				Key(KeyCode.B);
				// Seven seconds for each throw lets every dynamite finish before the next B.
				Engine.Run(7);
			}
			Key(KeyCode.B);
			// With DM owned the sixth throw counts down; without it, the refusal text shows.
			Assert.Equal(owned == null ? "Sorry, you only get\n 5 per round" : "5", Game.countingLabel.text);
		}
		Engine.Run(1);
		// The refusal text clears within 1 s.
		Assert.Equal("", Game.countingLabel.text);
	}

	[Fact]
	public void ExplosionPushesOnlyScriptedObjectsWithin20()
	{
		Host.Load("GamePlayScene1");
		// The dynamite goes off at the goat near (10, 10). The far crate is about 20.7 away, just
		// past 20. The plane is close but has no ObjectScript.
		GameObject near = Prop("Crate", 20, 20), far = Prop("Crate", 30.7f, 10), plane = Prop("Plane", 10, 5, false);
		far.AddComponent<Animation>();
		plane.AddComponent<hoMove>();
		plane.AddComponent<PlaneScript>();
		Key(KeyCode.B);
		Engine.Run(7);
		Assert.True(Vector3.Distance(near.transform.position, new Vector3(20, 0.5f, 20)) > 1);
		Assert.NotNull(far.GetComponent<BoxCollider>());
		Assert.Equal(new Vector3(10, 0.5f, 5), plane.transform.position);
	}

	[Fact]
	public void GasTankTouchExplodesAndPushesNearProps()
	{
		Menu(Desk);
		Transform barrel = Host.Find("Barrel").transform;
		// This prop has no ObjectScript; the renaming and the explosion below come from touching
		// the goat.
		GameObject tank = Prop("Gas_Tank", 10, 11, false);
		Engine.Frame();
		Assert.Equal("Gas_Tank2", tank.name);
		Assert.True(Game.explosionEffect.activeSelf);
		Assert.Equal(Goat.transform.position, Game.explosionEffect.transform.position);
		Assert.Equal(1, PlayerPrefs.GetInt("2eldaskdas"));
		// The push comes in the same 0.98 to 1.08 s window as the dynamite blast.
		Engine.Run(0.98f);
		Assert.Equal(20, barrel.position.z);
		Engine.Run(0.1f);
		Assert.True(barrel.position.z > 20);
	}

	[Fact]
	public void ExplosiveTouchExplodesGoatAndScores()
	{
		Host.Load("GamePlayScene1");
		GameObject pipe = Prop("Pipe", 10, 11, false);
		pipe.AddComponent<ExplosiveScript>();
		Engine.Frame();
		Assert.Equal(S.kGoatStateExploding, Goat.State);
		Assert.True(Plays("explode"));
		Assert.Equal("Pipe +5", Text(Game.bonusLabel));
		Assert.Equal(pipe.transform.position, Game.explosionEffect.transform.position);
		// The goat is thrown above y 1, and the pipe is destroyed between 0.98 and 1.02 s.
		Engine.Run(0.98f);
		Assert.True(pipe != null);
		Assert.True(Goat.transform.position.y > 1);
		Engine.Run(0.04f);
		Assert.True(pipe == null);
		Engine.Run(0.5f);
		// The goat comes down by about 1.5 s and is dead 0.1 s later.
		Assert.Equal(S.kGoatStateExplodingDown, Goat.State);
		Engine.Run(0.1f);
		Assert.Equal(S.kGoatStateDeath, Goat.State);
		// Its bounces touch the pipe again until 0.96 s; the effect shows 3 s from the last.
		Engine.Run(2.22f);
		Assert.True(Game.explosionEffect.activeSelf);
		Engine.Run(0.1f);
		Assert.False(Game.explosionEffect.activeSelf);
		// After death, a stick push brings the goat back running; z passing 10.2 shows it moved.
		Send("On_JoystickMove", Stick(1));
		Engine.Run(0.1f);
		Assert.Equal(S.kGoatStateRunning, Goat.State);
		Assert.True(Goat.transform.position.z > 10.2f);
	}

	[Fact]
	public void EachLoadPlaysTheNextTrackAndGoatSoundsEvery35s()
	{
		Host.Load("GamePlayScene1");
		string seen = "";
		for (int i = 0; i < 5; i++)
		{
			seen += Sound.backgroundSource.isPlaying ? Sound.backgroundSource.clip.name : "-";
			Application.LoadLevel("GamePlayScene3");
			Engine.Run(0.04f);
		}
		// Four tracks in turn: each load plays the next one, and the fifth wraps back to music0.
		Assert.Equal("music0music1music2music3music0", seen);
		// The goat's sound comes between 34.9 and 35.0 s after the last load.
		Engine.Run(34.9f);
		Assert.False(Sound.effectsSource.isPlaying);
		Engine.Run(0.1f);
		Assert.True(Sound.effectsSource.isPlaying);
	}

	[Fact]
	public void CameraSpinsOrbitsEasesBackAndFollowsRagdoll()
	{
		// A yaw of 2 past a whole step ends the spin too.
		Host.Load("GamePlayScene1");
		Camera.main.transform.localEulerAngles = new Vector3(0, 92, 0);
		Engine.Run(0.74f);
		Assert.False(Camera.main.GetComponent<CameraScript>().startingRotation);
		Menu(Desk);
		Transform cam = Camera.main.transform, back = Goat.ragdollBack.transform;
		CameraScript script = cam.GetComponent<CameraScript>();
		// Reached through the menu, the spin is still on at 0.66 s and over by 0.70 s. The camera
		// then sits within 0.01 of (0, 2, -6) in the goat's space.
		Engine.Run(0.66f);
		Assert.True(script.startingRotation);
		Engine.Run(0.04f);
		Assert.False(script.startingRotation);
		Vector3 behind = new Vector3(0, 2, -6);
		Assert.InRange(Vector3.Distance(cam.localPosition, behind), 0, 0.01f);
		Send("On_JoystickMove", Stick(1, 90));
		Engine.Run(1);
		Send("On_JoystickMoveEnd", Stick(0));
		Input.SetMouseButton(0, true);
		Input.SetAxis("Mouse X", 1);
		Engine.Run(0.2f);
		// Holding mouse button 0 with Mouse X at 1 for 0.2 s swings the camera 2 to 4 units off
		// its place behind the goat.
		Assert.InRange(Vector3.Distance(cam.localPosition, behind), 2, 4);
		Input.SetMouseButton(0, false);
		Engine.Run(3);
		// With the button released, the camera eases back within 0.1 in 3 s.
		Assert.InRange(Vector3.Distance(cam.localPosition, behind), 0, 0.1f);
		TimeUp();
		// When time is up the camera is unparented. It then follows the ragdoll's back at a fixed
		// offset while that back falls.
		Assert.Null(cam.parent);
		Vector3 offset = cam.position - back.position, was = back.position;
		Engine.Run(1);
		Assert.True(back.position.y < was.y - 0.1f);
		Assert.InRange(Vector3.Distance(cam.position - back.position, offset), 0, 0.01f);
	}
}
