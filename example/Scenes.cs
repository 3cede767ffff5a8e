// The engine's part: builds the main menu and one map in code, as the loaded scenes would hold them.
// Art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	// The labels of the scene last built, for printing what the screen shows.
	public static List<UILabel> labels = new List<UILabel>();

	public static GameObject Make(string name, Vector3 position, Transform parent = null)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = position;
		return go;
	}

	static UILabel Label(string name, Transform parent = null)
	{
		UILabel label = Make(name, Vector3.zero, parent).AddComponent<UILabel>();
		labels.Add(label);
		return label;
	}

	static GameObject Button(string name, Transform parent = null)
	{
		GameObject go = Make(name, Vector3.zero, parent);
		go.AddComponent<TapHandler>();
		return go;
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	static AudioClip[] Clips(string name, int count)
	{
		var clips = new AudioClip[count];
		for (int i = 0; i < count; i++)
			clips[i] = Clip(name + i);
		return clips;
	}

	static Animation Animated(GameObject go, params string[] clips)
	{
		Animation animation = go.AddComponent<Animation>();
		foreach (string clip in clips)
			animation.AddClip(new AnimationClip { name = clip, length = 0.5f }, clip);
		return animation;
	}

	public static void MainMenu()
	{
		labels.Clear();
		Controller controller = Make("Controller", Vector3.zero).AddComponent<Controller>();
		controller.freeSwarmAchIds = new string[11];
		controller.proSwarmAchIds = new string[11];
		for (int i = 0; i < 11; i++)
		{
			controller.freeSwarmAchIds[i] = "free.achievement" + i;
			controller.proSwarmAchIds[i] = "pro.achievement" + i;
		}
		controller.androidProPackageName = "com.example.goat.pro";
		controller.iosProAppleId = "100000001";

		Make("Loading", Vector3.zero);
		Make("Normal", Vector3.zero);
		Label("ScoreLabel");

		MainMenuScript menu = Make("MainMenu", Vector3.zero).AddComponent<MainMenuScript>();
		foreach (string name in new[] { "Map1Button", "Map2Button", "Map3Button", "Map4Button", "DynamiteUnlimited", "TimeUnlimited" })
			Button(name);
		menu.lockButton = Make("Lock3", Vector3.zero);
		menu.lockButton2 = Make("Lock4", Vector3.zero);
		menu.toggleButton = Button("RiderToggle");
		menu.toggleButton.AddComponent<UIToggle>();
		menu.gameCenterButton = Button("GameCenterButton");
		menu.achievementsButton = Button("AchievementsButton");
		menu.restoreButton = Button("RestoreButton");

		Make("AdManager", Vector3.zero).AddComponent<AdManager>();
	}

	public static void GamePlay()
	{
		labels.Clear();
		GameObject ground = Make("Ground", new Vector3(250, -0.5f, 250));
		ground.tag = "TerrainTag";
		ground.AddComponent<BoxCollider>().size = new Vector3(500, 1, 500);

		GameController game = Make("GameController", Vector3.zero).AddComponent<GameController>();
		game.scoreLabel = Label("ScoreLabel");
		game.scoreLabel.text = "Score: 0";
		game.timeLabel = Label("TimeLabel");
		game.msgLabel = Label("MsgLabel");
		game.bonusLabel = Label("BonusLabel");
		game.cheerLabel = Label("CheerLabel");
		game.cheerLabel.text = "New High Score!";
		game.loadingLabel = Label("LoadingLabel");
		game.countingLabel = Label("CountingLabel");
		game.explosionEffect = Make("Explosion", Vector3.zero);
		game.explosionEffect.AddComponent<ParticleSystem>();

		GameObject bomb = Make("Dynamite", Vector3.zero);
		bomb.AddComponent<BoxCollider>().isTrigger = true;
		bomb.AddComponent<GoatBombScript>().effect = Make("DynamiteEffect", Vector3.zero, bomb.transform);
		game.goatBomb = Engine.Prefab(bomb);

		GameObject train = Make("TrainGroup", new Vector3(100, 1, 400));
		for (int i = 0; i < 2; i++)
		{
			GameObject car = Make("Train" + i, new Vector3(i * 4, 0, 0), train.transform);
			car.tag = "Train";
			car.AddComponent<Rigidbody>();
			car.AddComponent<BoxCollider>().size = new Vector3(3.9f, 2, 2);
			car.AddComponent<VehicleScript>();
		}
		game.trainGroup = Engine.Prefab(train);

		GameObject sound = Make("SoundManager", Vector3.zero);
		SoundManager sounds = sound.AddComponent<SoundManager>();
		sounds.backgroundSource = sound.AddComponent<AudioSource>();
		sounds.musicSource = sound.AddComponent<AudioSource>();
		sounds.effectsSource = sound.AddComponent<AudioSource>();
		sounds.hitSource = sound.AddComponent<AudioSource>();
		sounds.countDownSource = sound.AddComponent<AudioSource>();
		sounds.effects2Source = sound.AddComponent<AudioSource>();
		sounds.backgroundMusics = Clips("music", 4);
		sounds.goatSounds = Clips("goat", 3);
		sounds.explosionSounds = Clips("explosion", 2);
		sounds.audienceSounds = Clips("audience", 2);
		sounds.woodCollisionClip = Clip("wood");
		sounds.metalCollisionClip = Clip("metal");
		sounds.cheerSound = Clip("cheer");
		sounds.timeIncrementSound = Clip("time");
		sounds.waterClip = Clip("water");

		// The goat's pivot is below its middle, so its centre of mass is above the pivot.
		GameObject goat = Make("Goat", new Vector3(10, 0.5f, 10));
		goat.tag = "Player";
		goat.AddComponent<Rigidbody>().mass = 20;
		CapsuleCollider capsule = goat.AddComponent<CapsuleCollider>();
		capsule.radius = 0.5f;
		capsule.height = 1.2f;
		capsule.center = new Vector3(0, 0.1f, 0);
		GoatController goatController = goat.AddComponent<GoatController>();
		goatController.model = Make("Model", Vector3.zero, goat.transform);
		Animated(goatController.model, "jumpDown", "idle", "run", "turnLeft", "turnRight", "explode", "death", "angry", "walk", "jump", "attack");
		goatController.ragdoll = Make("Ragdoll", Vector3.zero, goat.transform);
		goatController.ragdollBack = Make("RagdollBack", Vector3.zero, goatController.ragdoll.transform);
		goatController.ragdollBack.AddComponent<Rigidbody>();
		goatController.ragdollBack.AddComponent<BoxCollider>().size = new Vector3(1, 0.6f, 1.2f);
		goatController.ragdoll.SetActive(false);
		goatController.rider = Make("Rider", new Vector3(0, 0.8f, 0), goat.transform);
		Animated(goatController.rider, "ride");
		goatController.riderRagdoll = Make("RiderRagdoll", Vector3.zero, goat.transform);
		goatController.riderRagdoll.SetActive(false);
		goatController.lightEffect = Make("LightEffect", Vector3.zero, goat.transform);
		goatController.frownEffect = Make("FrownEffect", Vector3.zero, goat.transform);
		goatController.smileEffect = Make("SmileEffect", Vector3.zero, goat.transform);
		goatController.effects = new GameObject[9];
		for (int i = 0; i < 9; i++)
			goatController.effects[i] = Make("Effect" + i, Vector3.zero, goat.transform);

		// The camera rides with the goat and follows its model; its opening spin of 36 steps of 2.5
		// degrees ends behind it.
		GameObject cam = Make("Main Camera", new Vector3(-6, 2, 0), goat.transform);
		cam.tag = "MainCamera";
		cam.transform.localEulerAngles = new Vector3(0, 90.5f, 0);
		cam.AddComponent<Camera>();
		CameraScript follow = cam.AddComponent<CameraScript>();
		follow.target = goatController.model.transform;
		follow.speed = 3;

		foreach (string name in new[] { "Carrot", "Barrel" })
		{
			GameObject prop = Make(name, new Vector3(10, 0.5f, name == "Carrot" ? 14 : 20));
			prop.AddComponent<BoxCollider>();
			prop.AddComponent<Rigidbody>().mass = 50;
			prop.AddComponent<ObjectScript>();
		}
		Button("HomeButton");
		Button("RestartButton");
	}
}
